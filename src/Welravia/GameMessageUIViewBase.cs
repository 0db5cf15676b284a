/*
 * Ties the game message UI view to GameMessageUIViewModel. ViewModelType names that type, and
 * GameMessageUI casts the bound ViewModelObject to it, which throws InvalidCastException if a view
 * model of another type is bound. The identifier, view model initialization and Bind all come
 * unchanged from BaseGameMessageUIView.
 */
namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    
    
    public class GameMessageUIViewBase : BaseGameMessageUIView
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
                return typeof(GameMessageUIViewModel);
            }
        }
        
        public GameMessageUIViewModel GameMessageUI
        {
            get
            {
                return ((GameMessageUIViewModel)(ViewModelObject));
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
