/*
 * Connects a popup view to an AchievementUIViewModel. InitializeViewModel copies the serialized
 * _ShouldRefreshUI value into the model, and Bind can subscribe ShouldRefreshUIChanged to that
 * property. The Execute methods send load, reset, restore, unlock and lock commands through the
 * model's signals. Every member reaches the model through the AchievementUI cast, so
 * ViewModelObject must hold an AchievementUIViewModel. The parameterless overloads build a new
 * command, while the overloads that take a command reuse it and overwrite its Sender.
 */
using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia;namespace Welravia
{
    public class AchievementUIViewBase : BasePopupUIView
    {
        /// <summary>
        /// Starting value for the model's ShouldRefreshUI. The shown code copies it only once, in
        /// InitializeViewModel.
        /// </summary>
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField]
        public bool _ShouldRefreshUI;

        /// <summary>
        /// Passed as the last argument to BindProperty in Bind. It is read only when
        /// _BindShouldRefreshUI is true.
        /// </summary>
        [uFrame.MVVM.Attributes.UFGroup("ShouldRefreshUI")]
        [UnityEngine.SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_ShouldRefreshUIonlyWhenChanged")]
        [UnityEngine.HideInInspector]
        protected bool _ShouldRefreshUIOnlyWhenChanged;

        /// <summary>
        /// When false, Bind makes no subscription, so this class never calls
        /// ShouldRefreshUIChanged.
        /// </summary>
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("ShouldRefreshUI")]
        public bool _BindShouldRefreshUI = true;

        public AchievementUIViewBase()
        {
        }

        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof(AchievementUIViewModel);
            }
        }
        
        
        public AchievementUIViewModel AchievementUI
        {
            get
            {
                
                // This is a direct cast. A null ViewModelObject yields null, and an object of
                // another view model type throws InvalidCastException.
                return (AchievementUIViewModel)this.ViewModelObject;
            }
        }
        
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            // The cast is unconditional, so a model of any other type throws here before
            // ShouldRefreshUI is set.
            AchievementUIViewModel viewModel = ((AchievementUIViewModel)(model));
            viewModel.ShouldRefreshUI = _ShouldRefreshUI;
        }
        
        public override void Bind()
        {
            base.Bind();
            if (_BindShouldRefreshUI)
            {
                // Registers ShouldRefreshUIChanged as the handler for ShouldRefreshUIProperty.
                // Override that method to react to the value.
                uFrame.MVVM.Bindings.ViewBindings.BindProperty(this, AchievementUI.ShouldRefreshUIProperty, this.ShouldRefreshUIChanged, _ShouldRefreshUIOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty hook for subclasses. It receives the property's bool value from the binding.
        /// </summary>
        public virtual void ShouldRefreshUIChanged(bool arg1)
        {
        }

        public virtual void ExecuteLoadAchievementItems()
        {
            uFrame.MVVM.ViewModels.Signal<Welravia.LoadAchievementItemsCommand> signal = AchievementUI.LoadAchievementItems;
            Welravia.LoadAchievementItemsCommand cmd = new Welravia.LoadAchievementItemsCommand();
            cmd.Sender = AchievementUI;
            // Sender is set before OnNext, so the command already names this view model when
            // subscribers receive it.
            signal.OnNext(cmd);
        }
        
        public virtual void ExecuteResetAchievementItems()
        {
            uFrame.MVVM.ViewModels.Signal<Welravia.ResetAchievementItemsCommand> signal = AchievementUI.ResetAchievementItems;
            Welravia.ResetAchievementItemsCommand cmd = new Welravia.ResetAchievementItemsCommand();
            cmd.Sender = AchievementUI;
            signal.OnNext(cmd);
        }
        
        public virtual void ExecuteRestoreAchievementItem()
        {
            uFrame.MVVM.ViewModels.Signal<Welravia.RestoreAchievementItemCommand> signal = AchievementUI.RestoreAchievementItem;
            Welravia.RestoreAchievementItemCommand cmd = new Welravia.RestoreAchievementItemCommand();
            cmd.Sender = AchievementUI;
            signal.OnNext(cmd);
        }

        public virtual void ExecuteLoadAchievementItems(LoadAchievementItemsCommand command)
        {
            // Any Sender the caller set is replaced with this view's model.
            command.Sender = AchievementUI;
            AchievementUI.LoadAchievementItems.OnNext(command);
        }
        
        public virtual void ExecuteResetAchievementItems(ResetAchievementItemsCommand command)
        {
            command.Sender = AchievementUI;
            AchievementUI.ResetAchievementItems.OnNext(command);
        }
        
        /// <summary>
        /// Unlock and lock have only command-taking overloads here, so callers must build those
        /// commands themselves.
        /// </summary>
        public virtual void ExecuteUnlockWelraviaAchievement(UnlockWelraviaAchievementCommand command)
        {
            command.Sender = AchievementUI;
            AchievementUI.UnlockWelraviaAchievement.OnNext(command);
        }
        
        public virtual void ExecuteLockWelraviaAchievement(LockWelraviaAchievementCommand command)
        {
            command.Sender = AchievementUI;
            AchievementUI.LockWelraviaAchievement.OnNext(command);
        }
        
        public virtual void ExecuteRestoreAchievementItem(RestoreAchievementItemCommand command)
        {
            command.Sender = AchievementUI;
            AchievementUI.RestoreAchievementItem.OnNext(command);
        }
    }
}
