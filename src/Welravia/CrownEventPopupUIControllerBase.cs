/*
 * Registers CrownEventPopupUIViewModel instances for a popup controller derived from
 * BasePopupUIController. Initialize adds each view model to an injected, named manager and
 * DisposingViewModel removes it, with the base class's step running first in both cases. No
 * commands are bound.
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
    public class CrownEventPopupUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<CrownEventPopupUIViewModel> _CrownEventPopupUIViewModelManager;

        public CrownEventPopupUIControllerBase()
        {
        }

        /// <summary>
        /// The container fills this under the name CrownEventPopupUI. It must be set before any
        /// view model is initialized or disposed.
        /// </summary>
        [uFrame.IOC.Inject("CrownEventPopupUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<CrownEventPopupUIViewModel> CrownEventPopupUIViewModelManager
        {
            get
            {
                return _CrownEventPopupUIViewModelManager;
            }
            set
            {
                _CrownEventPopupUIViewModelManager = value;
            }
        }

        public IEnumerable<CrownEventPopupUIViewModel> CrownEventPopupUIViewModels
        {
            get
            {
                return CrownEventPopupUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Base initialization first. A view model of another type reaches
        /// InitializeCrownEventPopupUI as null.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeCrownEventPopupUI(viewModel as CrownEventPopupUIViewModel);
        }

        /// <summary>
        /// Each call supplies a new GUID string as the identifier. The as-cast gives null if Create
        /// returns another type.
        /// </summary>
        public virtual CrownEventPopupUIViewModel CreateCrownEventPopupUI()
        {
            return Create(Guid.NewGuid().ToString()) as CrownEventPopupUIViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new CrownEventPopupUIViewModel(EventAggregator);
        }

        /// <summary>
        /// With no commands defined, initialization consists only of registration with the manager.
        /// </summary>
        public virtual void InitializeCrownEventPopupUI(CrownEventPopupUIViewModel viewModel)
        {

            // add item to collection
            CrownEventPopupUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Undoes the registration after base disposal, keeping CrownEventPopupUIViewModels limited
        /// to live view models.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            CrownEventPopupUIViewModelManager.Remove(viewModel);
        }
    }
}
