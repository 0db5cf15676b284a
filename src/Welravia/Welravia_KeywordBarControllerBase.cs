/*
 * Follows the KeywordBarViewModel lifecycle: Initialize casts the incoming view model and
 * registers it with the injected manager through InitializeKeywordBar, and DisposingViewModel
 * unregisters it after the base step. CreateKeywordBar asks Create for an instance keyed by a new
 * GUID string. CreateEmpty binds that instance to the controller's EventAggregator. The controller
 * also receives a CloudServiceUIViewModel by injection and exposes it as CloudServiceUI.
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

    public class KeywordBarControllerBase : Controller
    {
        
        /// <summary>
        /// Injected under "KeywordBar". It is null until the container sets it, and member access
        /// on it then throws.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.KeywordBarViewModel> _KeywordBarViewModelManager;
        
        /// <summary>
        /// Holds the view model injected under the name "CloudServiceUI", which is a single
        /// instance rather than a manager.
        /// </summary>
        private Welravia.CloudServiceUIViewModel _CloudServiceUI;

        [uFrame.IOC.Inject(@"KeywordBar")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.KeywordBarViewModel> KeywordBarViewModelManager
        {
            get
            {
                return _KeywordBarViewModelManager;
            }
            set
            {
                _KeywordBarViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject(@"CloudServiceUI")]
        public Welravia.CloudServiceUIViewModel CloudServiceUI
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

        public System.Collections.Generic.IEnumerable<Welravia.KeywordBarViewModel> KeywordBarViewModels
        {
            get
            {
                return this.KeywordBarViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // Throws InvalidCastException if the view model is not a KeywordBarViewModel.
            this.InitializeKeywordBar(((Welravia.KeywordBarViewModel)(viewModel)));
        }

        public virtual Welravia.KeywordBarViewModel CreateKeywordBar()
        {
            // A new GUID is generated on every call, so two calls never share an identifier.
            return ((Welravia.KeywordBarViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.KeywordBarViewModel(this.EventAggregator);
        }

        public virtual void InitializeKeywordBar(Welravia.KeywordBarViewModel viewModel)
        {
            this.KeywordBarViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The view model stays in KeywordBarViewModels until the base disposal step returns.
            this.KeywordBarViewModelManager.Remove(viewModel);
        }
    }
}
