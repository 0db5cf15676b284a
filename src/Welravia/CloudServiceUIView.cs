/*
 * Drives a popup view through a CloudServiceUIViewModel. InitializeViewModel seeds SyncResult and
 * SyncMode from serialized fields. The Execute methods send delete, backup, restore and
 * synchronise commands through the model's signals. Unlike the other views shown,
 * DefaultIdentifier returns the fixed string "CloudServiceUI" rather than the base value. Bind
 * adds no property bindings.
 */
using System;
using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia;using UnityEngine.Purchasing;


namespace Welravia
{
	public class CloudServiceUIViewBase : BasePopupUIView
	{
		/// <summary>
		/// Copied into the model's SyncResult during InitializeViewModel.
		/// </summary>
		[uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
		[UnityEngine.HideInInspector]
		[UnityEngine.SerializeField]
		public SyncResult _SyncResult;

		/// <summary>
		/// Copied into the model's SyncMode during InitializeViewModel.
		/// ExecuteSynchronise(SyncMode) takes its mode from its own argument, not from this field.
		/// </summary>
		[UnityEngine.HideInInspector]
		[uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
		[UnityEngine.SerializeField]
		public SyncMode _SyncMode;

		public CloudServiceUIViewBase()
		{
		}

		public override string DefaultIdentifier
		{
			get
			{
				// Every instance reports this same identifier instead of deferring to the base
				// class.
				return "CloudServiceUI";
			}
		}

		public override System.Type ViewModelType
		{
			get
			{
				return typeof(CloudServiceUIViewModel);
			}
		}
		
		
		public CloudServiceUIViewModel CloudServiceUI
		{
			get
			{
				
				return (CloudServiceUIViewModel)this.ViewModelObject;
			}
		}
		
		
		protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
		{
			base.InitializeViewModel(model);
			CloudServiceUIViewModel viewModel = ((CloudServiceUIViewModel)(model));
			viewModel.SyncResult = _SyncResult;
			viewModel.SyncMode = _SyncMode;
		}
		
		public override void Bind()
		{
			base.Bind();
		}

		public virtual void ExecuteDeleteInCloud()
		{
			uFrame.MVVM.ViewModels.Signal<Welravia.DeleteInCloudCommand> signal = CloudServiceUI.DeleteInCloud;
			Welravia.DeleteInCloudCommand cmd = new Welravia.DeleteInCloudCommand();
			cmd.Sender = CloudServiceUI;
			signal.OnNext(cmd);
		}
		
		public virtual void ExecuteBackupToCloud()
		{
			uFrame.MVVM.ViewModels.Signal<Welravia.BackupToCloudCommand> signal = CloudServiceUI.BackupToCloud;
			Welravia.BackupToCloudCommand cmd = new Welravia.BackupToCloudCommand();
			cmd.Sender = CloudServiceUI;
			signal.OnNext(cmd);
		}
		
		public virtual void ExecuteRestoreFromCloud()
		{
			uFrame.MVVM.ViewModels.Signal<Welravia.RestoreFromCloudCommand> signal = CloudServiceUI.RestoreFromCloud;
			Welravia.RestoreFromCloudCommand cmd = new Welravia.RestoreFromCloudCommand();
			cmd.Sender = CloudServiceUI;
			signal.OnNext(cmd);
		}

		/// <summary>
		/// Overwrites Sender but keeps whatever Argument the caller placed on the command.
		/// </summary>
		public virtual void ExecuteSynchronise(SynchroniseCommand command)
		{
			command.Sender = CloudServiceUI;
			CloudServiceUI.Synchronise.OnNext(command);
		}
		
		public virtual void ExecuteDeleteInCloud(DeleteInCloudCommand command)
		{
			command.Sender = CloudServiceUI;
			CloudServiceUI.DeleteInCloud.OnNext(command);
		}
		
		public virtual void ExecuteBackupToCloud(BackupToCloudCommand command)
		{
			command.Sender = CloudServiceUI;
			CloudServiceUI.BackupToCloud.OnNext(command);
		}
		
		public virtual void ExecuteRestoreFromCloud(RestoreFromCloudCommand command)
		{
			command.Sender = CloudServiceUI;
			CloudServiceUI.RestoreFromCloud.OnNext(command);
		}
		
		/// <summary>
		/// Synchronise is the only command here that carries data, and the mode is stored in
		/// Argument before the signal fires. For example, ExecuteSynchronise(m) sends a
		/// SynchroniseCommand with Sender = CloudServiceUI and Argument = m.
		/// </summary>
		public virtual void ExecuteSynchronise(SyncMode arg)
		{
			uFrame.MVVM.ViewModels.Signal<Welravia.SynchroniseCommand> signal = CloudServiceUI.Synchronise;
			Welravia.SynchroniseCommand cmd = new Welravia.SynchroniseCommand();
			cmd.Sender = CloudServiceUI;
			cmd.Argument = arg;
			signal.OnNext(cmd);
		}
	}
}
