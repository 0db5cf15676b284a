/*
 * Drives timeline popup view models and handles their time-shift command. InitializeTimelineUI
 * binds the RunTimeShift command to a handler before adding the view model to the injected
 * manager. The handler recovers the sender and forwards both the view model and the command to a
 * virtual hook, whose body is empty here. Disposal removes the view model from the manager after
 * base disposal.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class TimelineUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<TimelineUIViewModel> _TimelineUIViewModelManager;
		
        public TimelineUIControllerBase()
		{
		}
		
		/// <summary>
		/// Injected under the key "TimelineUI"; while it is null, Initialize and disposal throw.
		/// </summary>
		[uFrame.IOC.Inject("TimelineUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<TimelineUIViewModel> TimelineUIViewModelManager
		{
			get
			{
				return _TimelineUIViewModelManager;
			}
			set
			{
				_TimelineUIViewModelManager = value;
			}
		}
		
		public IEnumerable<TimelineUIViewModel> TimelineUIViewModels
		{
			get
			{
				return TimelineUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializeTimelineUI(((TimelineUIViewModel)(viewModel)));
		}
		
		public virtual TimelineUIViewModel CreateTimelineUI()
		{
			return ((TimelineUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new TimelineUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeTimelineUI(TimelineUIViewModel viewModel)
		{
			// Bound before registration, so every view model in the manager routes RunTimeShift to
			// this controller.
			viewModel.RunTimeShift.Action = RunTimeShiftHandler;
			TimelineUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			TimelineUIViewModelManager.Remove(viewModel);
		}
		
		public virtual void RunTimeShiftHandler(RunTimeShiftCommand command)
		{
			// The `as` cast hands null to the hook when the sender is not a TimelineUIViewModel;
			// the command is passed along so its data stays available.
			RunTimeShift(command.Sender as TimelineUIViewModel, command);
		}
		
		/// <summary>
		/// Its body is empty here, so a time-shift command has no effect unless a subclass
		/// overrides this.
		/// </summary>
		public virtual void RunTimeShift(TimelineUIViewModel viewModel, RunTimeShiftCommand arg)
		{
		}
	}
}
