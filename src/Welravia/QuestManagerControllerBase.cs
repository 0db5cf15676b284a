/*
 * Base controller for quest manager view models. It wires five commands to handlers and tracks
 * instances in an injected view-model manager. Initialize leads to InitializeQuestManager, which
 * assigns the Refresh, Reset, Complete, Setup and Cancel actions and then registers the view
 * model. Each handler casts the Sender and calls an empty virtual hook. Refresh and Setup also
 * forward the command's EventDetailInfo. ConversationManagerController creates instances through
 * CreateQuestManager and calls the setup and reset commands on them.
 */
using System;

namespace Welravia {
    public class QuestManagerControllerBase : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<QuestManagerViewModel> _QuestManagerViewModelManager;

        private GameManagerViewModel _GameManager;

        private ConversationManagerViewModel _ConversationManager;

        public QuestManagerControllerBase() {
        }

        /// <summary>
        /// Key "QuestManager" supplies the registry of live quest view models.
        /// </summary>
        [uFrame.IOC.Inject("QuestManager")]
        public uFrame.MVVM.ViewModels.IViewModelManager<QuestManagerViewModel> QuestManagerViewModelManager {
            get {
                return this._QuestManagerViewModelManager;
            }
            set {
                this._QuestManagerViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager {
            get {
                return this._GameManager;
            }
            set {
                this._GameManager = value;
            }
        }

        /// <summary>
        /// Shared injected conversation view model, under the same key used by the other
        /// controllers.
        /// </summary>
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager {
            get {
                return this._ConversationManager;
            }
            set {
                this._ConversationManager = value;
            }
        }

        /// <summary>
        /// Lists quest view models that have been initialized and not yet disposed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<QuestManagerViewModel> QuestManagerViewModels {
            get {
                return this.QuestManagerViewModelManager.ViewModels;
            }
        }

        public override void Setup() {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The direct cast throws if the view model is not a QuestManagerViewModel.
            this.InitializeQuestManager(((QuestManagerViewModel)(viewModel)));
        }

        public virtual QuestManagerViewModel CreateQuestManager() {
            // A fresh GUID string gives every created quest manager a distinct identifier.
            return ((QuestManagerViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // The new view model gets the controller's EventAggregator.
            return new QuestManagerViewModel(this.EventAggregator);
        }

        public virtual void InitializeQuestManager(QuestManagerViewModel viewModel) {
            // All five command actions are bound before the view model is added to the manager.
            viewModel.RefreshQuest.Action = this.RefreshQuestHandler;
            viewModel.ResetQuest.Action = this.ResetQuestHandler;
            viewModel.CompleteQuest.Action = this.CompleteQuestHandler;
            viewModel.SetupQuest.Action = this.SetupQuestHandler;
            viewModel.CancelQuest.Action = this.CancelQuestHandler;
            this.QuestManagerViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Unregisters the view model so QuestManagerViewModels stops returning it.
            this.QuestManagerViewModelManager.Remove(viewModel);
        }

        /// <summary>
        /// Empty hooks for the commands that carry no argument.
        /// </summary>
        public virtual void ResetQuest(QuestManagerViewModel viewModel) {
        }

        public virtual void CompleteQuest(QuestManagerViewModel viewModel) {
        }

        public virtual void CancelQuest(QuestManagerViewModel viewModel) {
        }

        public virtual void RefreshQuestHandler(RefreshQuestCommand command) {
            // A Sender of another type reaches the hook as null through "as". Argument is the
            // quest's EventDetailInfo.
            this.RefreshQuest(command.Sender as QuestManagerViewModel, command.Argument);
        }

        public virtual void ResetQuestHandler(ResetQuestCommand command) {
            this.ResetQuest(command.Sender as QuestManagerViewModel);
        }

        public virtual void CompleteQuestHandler(CompleteQuestCommand command) {
            this.CompleteQuest(command.Sender as QuestManagerViewModel);
        }

        public virtual void SetupQuestHandler(SetupQuestCommand command) {
            // Receives the EventDetailInfo that SetupConversationData forwards for Quest
            // conversations.
            this.SetupQuest(command.Sender as QuestManagerViewModel, command.Argument);
        }

        public virtual void CancelQuestHandler(CancelQuestCommand command) {
            this.CancelQuest(command.Sender as QuestManagerViewModel);
        }

        /// <summary>
        /// Empty hooks that receive the view model and its event details.
        /// </summary>
        public virtual void RefreshQuest(QuestManagerViewModel viewModel, EventDetailInfo arg) {
        }

        public virtual void SetupQuest(QuestManagerViewModel viewModel, EventDetailInfo arg) {
        }
    }
}
