/*
 * Controls the cloud service popup. For each CloudServiceUIViewModel it binds four commands to
 * handlers and registers the view model with an injected manager. Handlers recover the view model
 * from the command's Sender and call overridable hooks that are empty here. Synchronise is the
 * only path that carries extra data: the command's Argument, passed as a SyncMode. Disposal
 * removes the view model from the manager after the popup base class has run its own disposal.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;

namespace Welravia
{
    public class CloudServiceUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<CloudServiceUIViewModel> _CloudServiceUIViewModelManager;

        public CloudServiceUIControllerBase()
        {
        }

        /// <summary>
        /// Injected under the name CloudServiceUI. That is the same name the item controllers use
        /// when they inject a single CloudServiceUIViewModel.
        /// </summary>
        [uFrame.IOC.Inject("CloudServiceUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<CloudServiceUIViewModel> CloudServiceUIViewModelManager
        {
            get
            {
                return _CloudServiceUIViewModelManager;
            }
            set
            {
                _CloudServiceUIViewModelManager = value;
            }
        }

        public IEnumerable<CloudServiceUIViewModel> CloudServiceUIViewModels
        {
            get
            {
                return CloudServiceUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeCloudServiceUI(viewModel as CloudServiceUIViewModel);
        }

        public virtual CloudServiceUIViewModel CreateCloudServiceUI()
        {
            return Create(Guid.NewGuid().ToString()) as CloudServiceUIViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new CloudServiceUIViewModel(EventAggregator);
        }

        /// <summary>
        /// Each Action assignment makes executing that command call the handler below. The view
        /// model is added to the manager only after all four commands are wired.
        /// </summary>
        public virtual void InitializeCloudServiceUI(CloudServiceUIViewModel viewModel)
        {
            // Commands
            viewModel.Synchronise.Action = SynchroniseHandler; 	    

            viewModel.DeleteInCloud.Action = DeleteInCloudHandler; 	    

            viewModel.BackupToCloud.Action = BackupToCloudHandler; 	    

            viewModel.RestoreFromCloud.Action = RestoreFromCloudHandler;
            // add item to collection
            CloudServiceUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Base disposal first, then removal, so CloudServiceUIViewModels no longer includes the
        /// disposed view model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            CloudServiceUIViewModelManager.Remove(viewModel);
        }

        public virtual void DeleteInCloud(CloudServiceUIViewModel viewModel)
        {
            // Use this to implement the DeleteInCloud
        }

        public virtual void BackupToCloud(CloudServiceUIViewModel viewModel)
        {
            // Use this to implement the BackupToCloud
        }

        public virtual void RestoreFromCloud(CloudServiceUIViewModel viewModel)
        {
            // Use this to implement the RestoreFromCloud
        }

        /// <summary>
        /// Passes command.Argument rather than the command, so the hook receives the SyncMode value
        /// directly.
        /// </summary>
        public virtual void SynchroniseHandler(SynchroniseCommand command)
        {
            Synchronise(command.Sender as CloudServiceUIViewModel, command.Argument);
        }

        /// <summary>
        /// Sender must be a CloudServiceUIViewModel, or the hook receives null. The backup and
        /// restore handlers below follow the same pattern.
        /// </summary>
        public virtual void DeleteInCloudHandler(DeleteInCloudCommand command)
        {
            DeleteInCloud(command.Sender as CloudServiceUIViewModel);
        }

        public virtual void BackupToCloudHandler(BackupToCloudCommand command)
        {
            BackupToCloud(command.Sender as CloudServiceUIViewModel);
        }

        public virtual void RestoreFromCloudHandler(RestoreFromCloudCommand command)
        {
            RestoreFromCloud(command.Sender as CloudServiceUIViewModel);
        }

        /// <summary>
        /// Empty hook for synchronising. It receives the sending view model and the mode taken from
        /// the command.
        /// </summary>
        public virtual void Synchronise(CloudServiceUIViewModel viewModel, SyncMode arg)
        {
        }
    }
}
