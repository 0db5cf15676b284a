/*
 * Handles the lifecycle of LetterCursorViewModel instances for the controller. New instances come
 * from CreateLetterCursor, which keys them with a new GUID, and from CreateEmpty, which passes in
 * the controller's EventAggregator. Initialize runs the base step, casts the view model, and
 * registers it with the injected manager. DisposingViewModel unregisters it after the base
 * disposal. A CloudServiceUIViewModel is injected alongside the manager and exposed through
 * CloudServiceUI.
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

    public class LetterCursorControllerBase : Controller
    {
        
        /// <summary>
        /// Container-supplied under "LetterCursor". Enumeration, Add and Remove all go through it,
        /// so it must be injected before any view model is initialized.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.LetterCursorViewModel> _LetterCursorViewModelManager;
        
        /// <summary>
        /// Set from the container entry named "CloudServiceUI".
        /// </summary>
        private Welravia.CloudServiceUIViewModel _CloudServiceUI;

        [uFrame.IOC.Inject(@"LetterCursor")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.LetterCursorViewModel> LetterCursorViewModelManager
        {
            get
            {
                return _LetterCursorViewModelManager;
            }
            set
            {
                _LetterCursorViewModelManager = value;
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

        public System.Collections.Generic.IEnumerable<Welravia.LetterCursorViewModel> LetterCursorViewModels
        {
            get
            {
                return this.LetterCursorViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The explicit cast fails with InvalidCastException for any view model that is not a
            // LetterCursorViewModel.
            this.InitializeLetterCursor(((Welravia.LetterCursorViewModel)(viewModel)));
        }

        public virtual Welravia.LetterCursorViewModel CreateLetterCursor()
        {
            // The result is cast, so a Create that yields another view model type throws here.
            return ((Welravia.LetterCursorViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.LetterCursorViewModel(this.EventAggregator);
        }

        public virtual void InitializeLetterCursor(Welravia.LetterCursorViewModel viewModel)
        {
            this.LetterCursorViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Unregistering happens after base.DisposingViewModel, not before it.
            this.LetterCursorViewModelManager.Remove(viewModel);
        }
    }
}
