/*
 * Manages OperaPromotionUIViewModel instances for the controller. CreateOperaPromotionUI obtains a
 * new one from Create under a freshly generated GUID, and CreateEmpty builds the object with the
 * EventAggregator. Initialize casts it and passes it to InitializeOperaPromotionUI, which adds it
 * to the injected manager. DisposingViewModel removes it once the base disposal step has run.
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

    public class OperaPromotionUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.OperaPromotionUIViewModel> _OperaPromotionUIViewModelManager;

        /// <summary>
        /// Injected under "OperaPromotionUI". Before injection it is null, and the enumeration
        /// property, Add and Remove throw NullReferenceException.
        /// </summary>
        [uFrame.IOC.Inject(@"OperaPromotionUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.OperaPromotionUIViewModel> OperaPromotionUIViewModelManager
        {
            get
            {
                return _OperaPromotionUIViewModelManager;
            }
            set
            {
                _OperaPromotionUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.OperaPromotionUIViewModel> OperaPromotionUIViewModels
        {
            get
            {
                return this.OperaPromotionUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The base initialization happens first. The cast then throws InvalidCastException for
            // any other view model type.
            this.InitializeOperaPromotionUI(((Welravia.OperaPromotionUIViewModel)(viewModel)));
        }

        public virtual Welravia.OperaPromotionUIViewModel CreateOperaPromotionUI()
        {
            // A fresh GUID per call gives every instance a distinct identifier. The cast fails if
            // Create produces a different type.
            return ((Welravia.OperaPromotionUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.OperaPromotionUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeOperaPromotionUI(Welravia.OperaPromotionUIViewModel viewModel)
        {
            this.OperaPromotionUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.OperaPromotionUIViewModelManager.Remove(viewModel);
        }
    }
}
