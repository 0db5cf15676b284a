/*
 * Popup view base bound to PauseUIViewModel. ViewModelType names that type, and the PauseUI
 * accessor casts ViewModelObject to it. InitializeViewModel and Bind only call BasePopupUIView.
 */
namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    
    
    public class PauseUIViewBase : BasePopupUIView
    {
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType
        {
            get
            {
                return typeof(PauseUIViewModel);
            }
        }
        
        public PauseUIViewModel PauseUI
        {
            get
            {
                // The explicit cast throws if a view model of another type is bound.
                return ((PauseUIViewModel)(ViewModelObject));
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
