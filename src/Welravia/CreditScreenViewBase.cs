/*
 * Credit screen view that names CreditScreenViewModel as its view model type and gives a typed
 * accessor for it, with everything else passed to SubMainMenuScreenView; CreditScreenView adds the
 * close button and show logic on top.
 */
namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    
    
    public class CreditScreenViewBase : SubMainMenuScreenView
    {
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        /// <summary>
        /// Tells the framework which view model type this view works with.
        /// </summary>
        public override System.Type ViewModelType
        {
            get
            {
                return typeof(CreditScreenViewModel);
            }
        }
        
        public CreditScreenViewModel CreditScreen
        {
            get
            {
                // The cast throws if the bound model is another type and gives null when nothing
                // is bound.
                return ((CreditScreenViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
}
