/*
 * Registers LondonJournalItemViewModel instances in an injected manager and removes them when they
 * are disposed. CreateLondonJournalItem requests a new view model keyed by a fresh GUID.
 * CreateEmpty constructs it with the controller's EventAggregator, and Initialize casts it before
 * InitializeLondonJournalItem adds it to the manager. Besides the manager, the container also
 * provides a CloudServiceUIViewModel, which the class exposes as CloudServiceUI.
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

    public class LondonJournalItemControllerBase : Controller
    {
        
        /// <summary>
        /// Filled from the container entry "LondonJournalItem". It is null before injection, and
        /// Add, Remove and the enumeration property then throw NullReferenceException.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.LondonJournalItemViewModel> _LondonJournalItemViewModelManager;
        
        /// <summary>
        /// A single injected view model resolved by the name "CloudServiceUI".
        /// </summary>
        private Welravia.CloudServiceUIViewModel _CloudServiceUI;

        [uFrame.IOC.Inject(@"LondonJournalItem")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.LondonJournalItemViewModel> LondonJournalItemViewModelManager
        {
            get
            {
                return _LondonJournalItemViewModelManager;
            }
            set
            {
                _LondonJournalItemViewModelManager = value;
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

        public System.Collections.Generic.IEnumerable<Welravia.LondonJournalItemViewModel> LondonJournalItemViewModels
        {
            get
            {
                return this.LondonJournalItemViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // Base initialization runs first. Then the downcast throws for any view model that is
            // not a LondonJournalItemViewModel.
            this.InitializeLondonJournalItem(((Welravia.LondonJournalItemViewModel)(viewModel)));
        }

        public virtual Welravia.LondonJournalItemViewModel CreateLondonJournalItem()
        {
            return ((Welravia.LondonJournalItemViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.LondonJournalItemViewModel(this.EventAggregator);
        }

        public virtual void InitializeLondonJournalItem(Welravia.LondonJournalItemViewModel viewModel)
        {
            // No commands are wired for this view model type; registering it in the manager is the
            // whole of its initialization.
            this.LondonJournalItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The base disposal runs while the item is still registered, and the item is removed
            // afterwards.
            this.LondonJournalItemViewModelManager.Remove(viewModel);
        }
    }
}
