/*
 * Manages the lifecycle of quest journal item info view models in a container-supplied manager.
 * Initialize casts each view model and adds it to the manager; DisposingViewModel takes it out
 * again after the base has run. The class derives straight from the MVVM Controller. It also
 * receives the CloudServiceUI view model under a named injection, and derived controllers can use
 * it.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class QuestJournalItemInfoControllerBase : uFrame.MVVM.Controller
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<QuestJournalItemInfoViewModel> _QuestJournalItemInfoViewModelManager;
		
		private CloudServiceUIViewModel _CloudServiceUI;
		
        public QuestJournalItemInfoControllerBase()
		{
		}
		
		/// <summary>
		/// Injected under "QuestJournalItemInfo"; a missing injection makes every member that uses
		/// the manager throw.
		/// </summary>
		[uFrame.IOC.Inject("QuestJournalItemInfo")]
		public uFrame.MVVM.ViewModels.IViewModelManager<QuestJournalItemInfoViewModel> QuestJournalItemInfoViewModelManager
		{
			get
			{
				return _QuestJournalItemInfoViewModelManager;
			}
			set
			{
				_QuestJournalItemInfoViewModelManager = value;
			}
		}
		
		/// <summary>
		/// Shares the container's "CloudServiceUI" view model by name; it is null until the
		/// container assigns it.
		/// </summary>
		[uFrame.IOC.Inject("CloudServiceUI")]
		public CloudServiceUIViewModel CloudServiceUI
		{
			get
			{
				return _CloudServiceUI;
			}
			set
			{
				_CloudServiceUI = value;
			}
		}
		
		public IEnumerable<QuestJournalItemInfoViewModel> QuestJournalItemInfoViewModels
		{
			get
			{
				return QuestJournalItemInfoViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializeQuestJournalItemInfo(((QuestJournalItemInfoViewModel)(viewModel)));
		}
		
		public virtual QuestJournalItemInfoViewModel CreateQuestJournalItemInfo()
		{
			// Every call passes a new GUID string, so two created view models never share an
			// identifier.
			return ((QuestJournalItemInfoViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new QuestJournalItemInfoViewModel(EventAggregator);
		}
		
		public virtual void InitializeQuestJournalItemInfo(QuestJournalItemInfoViewModel viewModel)
		{
			// This add is the only way a view model enters QuestJournalItemInfoViewModels.
			QuestJournalItemInfoViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			QuestJournalItemInfoViewModelManager.Remove(viewModel);
		}
	}
}
