/*
 * Registers quest journal item view models in an injected manager when they are initialized and
 * removes them when they are disposed. The class derives directly from the MVVM Controller, not
 * from a UI base controller. Alongside the manager it also receives the CloudServiceUI view model
 * from the container. Create and CreateEmpty together produce new items, each under a fresh GUID
 * identifier.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class QuestJournalItemControllerBase : uFrame.MVVM.Controller
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<QuestJournalItemViewModel> _QuestJournalItemViewModelManager;
		
		private CloudServiceUIViewModel _CloudServiceUI;
		
        public QuestJournalItemControllerBase()
		{
		}
		
		/// <summary>
		/// Injected under the key "QuestJournalItem"; it is null before injection, and every access
		/// through it then throws.
		/// </summary>
		[uFrame.IOC.Inject("QuestJournalItem")]
		public uFrame.MVVM.ViewModels.IViewModelManager<QuestJournalItemViewModel> QuestJournalItemViewModelManager
		{
			get
			{
				return _QuestJournalItemViewModelManager;
			}
			set
			{
				_QuestJournalItemViewModelManager = value;
			}
		}
		
		/// <summary>
		/// The container resolves this by the name "CloudServiceUI", and derived controllers can
		/// read it; it stays null until injection.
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
		
		public IEnumerable<QuestJournalItemViewModel> QuestJournalItemViewModels
		{
			get
			{
				return QuestJournalItemViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// Base initialization runs first; the cast then throws for any view model that is not
			// a QuestJournalItemViewModel.
			InitializeQuestJournalItem(((QuestJournalItemViewModel)(viewModel)));
		}
		
		public virtual QuestJournalItemViewModel CreateQuestJournalItem()
		{
			return ((QuestJournalItemViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new QuestJournalItemViewModel(EventAggregator);
		}
		
		public virtual void InitializeQuestJournalItem(QuestJournalItemViewModel viewModel)
		{
			QuestJournalItemViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Base disposal runs before removal, so the view model is still listed while the base
			// handles it.
			QuestJournalItemViewModelManager.Remove(viewModel);
		}
	}
}
