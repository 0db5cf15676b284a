/*
 * Records sharing UI view models in an injected manager while they are live, on top of the general
 * UI controller base. Initialize performs base setup, casts the view model and adds it to the
 * manager. DisposingViewModel removes it after the base disposal. Each created view model gets a
 * GUID identifier.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class SharingUIControllerBase : BaseUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<SharingUIViewModel> _SharingUIViewModelManager;
		
        public SharingUIControllerBase()
		{
		}
		
		/// <summary>
		/// Injected under the key "SharingUI"; every member that uses the manager depends on this
		/// injection.
		/// </summary>
		[uFrame.IOC.Inject("SharingUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<SharingUIViewModel> SharingUIViewModelManager
		{
			get
			{
				return _SharingUIViewModelManager;
			}
			set
			{
				_SharingUIViewModelManager = value;
			}
		}
		
		public IEnumerable<SharingUIViewModel> SharingUIViewModels
		{
			get
			{
				return SharingUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// A view model of another type makes this cast throw before it can be registered.
			InitializeSharingUI(((SharingUIViewModel)(viewModel)));
		}
		
		public virtual SharingUIViewModel CreateSharingUI()
		{
			return ((SharingUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			// Built with this controller's EventAggregator; it stays unregistered until Initialize
			// adds it.
			return new SharingUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeSharingUI(SharingUIViewModel viewModel)
		{
			SharingUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Runs after base disposal, so SharingUIViewModels stops listing the disposed view
			// model.
			SharingUIViewModelManager.Remove(viewModel);
		}
	}
}
