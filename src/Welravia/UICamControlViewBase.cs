using System;

using UniRx;
using UnityEngine;

using uFrame.MVVM.Attributes;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.Views;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.Kernel.Serialization;

// ReSharper disable once CheckNamespace
namespace Welravia
{
    /// <summary>
    /// Base view typed to FieldCamControlViewModel. It binds no properties of its own.
    /// </summary>
    public class UICamControlViewBase : ViewBase
    {
        #region Members

        #region View Model Properties
        #endregion

        #endregion
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }

        /// <summary>
        /// Gets FieldCamControlViewModel
        /// </summary>
        public FieldCamControlViewModel FieldCamControl
        {
            get
            {
                // The cast throws if a model of another type is bound.
                return (FieldCamControlViewModel)ViewModelObject;
            }
        }

        /// <summary>
        /// Gets model type for FieldCamControlViewModel
        /// </summary>
        public override Type ViewModelType
        {
            get
            {
                // Must agree with the cast in FieldCamControl.
                return typeof(FieldCamControlViewModel);
            }
        }
    
        /// <summary>
        /// Initialize FieldCamControlViewModel's private variables with default values
        /// </summary>
        /// <param name="model">A new instance of FieldCamControlViewModel</param>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        /// <summary>
        /// Bind method called after this view gets initialized view's private variables with default values
        /// </summary>
        public override void Bind()
        {
            base.Bind();
        }

    
    



        #region Collection Changed Handlers
        #endregion
    }
}
