/*
 * Keeps a registry of IllustGalleryUIViewModel instances in an injected manager. The flow is:
 * CreateIllustGalleryUI asks Create for a new view model under a GUID identifier, Initialize runs
 * the base step and then InitializeIllustGalleryUI adds it, and DisposingViewModel drops it after
 * the base disposal. CreateEmpty gives each fresh instance the controller's EventAggregator.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.IOC;
    using Welravia;

    public class IllustGalleryUIControllerBase : BaseIllustGalleryUIController
    {
        
        /// <summary>
        /// Backing field for the manager the container injects under "IllustGalleryUI". It stays
        /// null until injection.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.IllustGalleryUIViewModel> _IllustGalleryUIViewModelManager;

        [uFrame.IOC.Inject(@"IllustGalleryUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.IllustGalleryUIViewModel> IllustGalleryUIViewModelManager
        {
            get
            {
                return _IllustGalleryUIViewModelManager;
            }
            set
            {
                _IllustGalleryUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.IllustGalleryUIViewModel> IllustGalleryUIViewModels
        {
            get
            {
                return this.IllustGalleryUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The downcast assumes only IllustGalleryUIViewModel instances reach this controller;
            // any other type throws InvalidCastException.
            this.InitializeIllustGalleryUI(((Welravia.IllustGalleryUIViewModel)(viewModel)));
        }

        public virtual Welravia.IllustGalleryUIViewModel CreateIllustGalleryUI()
        {
            return ((Welravia.IllustGalleryUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.IllustGalleryUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeIllustGalleryUI(Welravia.IllustGalleryUIViewModel viewModel)
        {
            this.IllustGalleryUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Because base.DisposingViewModel runs first, IllustGalleryUIViewModels still includes
            // the view model during that call.
            this.IllustGalleryUIViewModelManager.Remove(viewModel);
        }
    }
}
