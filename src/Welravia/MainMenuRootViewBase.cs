/*
 * Binds the main menu root view to MainMenuRootViewModel under the fixed identifier
 * "MainMenuRoot", where the other view bases here keep the inherited one. MainMenuRoot casts
 * ViewModelObject to that type, throwing InvalidCastException for any other type. Initialization
 * and Bind defer to ViewBase, and MainMenuRootView builds on this Bind.
 */
namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    
    
    public class MainMenuRootViewBase : ViewBase
    {
        
        public override string DefaultIdentifier
        {
            get
            {
                return "MainMenuRoot";
            }
        }
        
        public override System.Type ViewModelType
        {
            get
            {
                return typeof(MainMenuRootViewModel);
            }
        }
        
        public MainMenuRootViewModel MainMenuRoot
        {
            get
            {
                return ((MainMenuRootViewModel)(ViewModelObject));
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
