/*
 * Drives the quest journal view models and routes their four commands to this controller.
 * InitializeQuestJournal points each command's Action at a handler and then registers the view
 * model in the injected manager; disposal unregisters it. Each handler recovers the sending view
 * model from the command and calls a matching virtual hook. Every hook has an empty body here, so
 * a command only has an effect when a subclass overrides its hook. Unlocking is the one hook that
 * also receives the command object.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class QuestJournalControllerBase : BaseUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<QuestJournalViewModel> _QuestJournalViewModelManager;
		
        public QuestJournalControllerBase()
		{
		}
		
		/// <summary>
		/// Set by the container under "QuestJournal"; every member that uses the manager needs this
		/// injection to have happened first.
		/// </summary>
		[uFrame.IOC.Inject("QuestJournal")]
		public uFrame.MVVM.ViewModels.IViewModelManager<QuestJournalViewModel> QuestJournalViewModelManager
		{
			get
			{
				return _QuestJournalViewModelManager;
			}
			set
			{
				_QuestJournalViewModelManager = value;
			}
		}
		
		public IEnumerable<QuestJournalViewModel> QuestJournalViewModels
		{
			get
			{
				return QuestJournalViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// A view model of another type makes this cast throw, and then none of its commands
			// gets wired.
			InitializeQuestJournal(((QuestJournalViewModel)(viewModel)));
		}
		
		public virtual QuestJournalViewModel CreateQuestJournal()
		{
			return ((QuestJournalViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new QuestJournalViewModel(EventAggregator);
		}
		
		public virtual void InitializeQuestJournal(QuestJournalViewModel viewModel)
		{
			// Binding happens before registration, so a view model listed by the manager already
			// has all four commands routed to the handlers below.
			viewModel.Reload.Action = ReloadHandler;
			viewModel.LoadQuestJournalItems.Action = LoadQuestJournalItemsHandler;
			viewModel.SetQuestJournalItemSaveData.Action = SetQuestJournalItemSaveDataHandler;
			viewModel.UnlockQuestJournalItemInfo.Action = UnlockQuestJournalItemInfoHandler;
			QuestJournalViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			QuestJournalViewModelManager.Remove(viewModel);
		}
		
		/// <summary>
		/// The Reload, LoadQuestJournalItems and SetQuestJournalItemSaveData hooks get only the
		/// view model and do nothing unless a subclass overrides them.
		/// </summary>
		public virtual void Reload(QuestJournalViewModel viewModel)
		{
		}
		
		public virtual void LoadQuestJournalItems(QuestJournalViewModel viewModel)
		{
		}
		
		public virtual void SetQuestJournalItemSaveData(QuestJournalViewModel viewModel)
		{
		}
		
		public virtual void ReloadHandler(ReloadCommand command)
		{
			// The `as` cast yields null for a sender that is not a QuestJournalViewModel, and the
			// hook then receives null instead of failing here.
			Reload(command.Sender as QuestJournalViewModel);
		}
		
		public virtual void LoadQuestJournalItemsHandler(LoadQuestJournalItemsCommand command)
		{
			LoadQuestJournalItems(command.Sender as QuestJournalViewModel);
		}
		
		public virtual void SetQuestJournalItemSaveDataHandler(SetQuestJournalItemSaveDataCommand command)
		{
			SetQuestJournalItemSaveData(command.Sender as QuestJournalViewModel);
		}
		
		public virtual void UnlockQuestJournalItemInfoHandler(UnlockQuestJournalItemInfoCommand command)
		{
			// Unlike the other handlers, this one also forwards the command itself, so the hook
			// can read the command's own data along with the sender.
			UnlockQuestJournalItemInfo(command.Sender as QuestJournalViewModel, command);
		}
		
		public virtual void UnlockQuestJournalItemInfo(QuestJournalViewModel viewModel, UnlockQuestJournalItemInfoCommand arg)
		{
		}
	}
}
