/*
 * Base HUD view typed to a GameHUDUIViewModel. It adds no serialized values or bindings of its own
 * and exposes ExecuteShowDirectly, which pushes a ShowDirectly command into that model. The
 * command is either built new or supplied by the caller, with its Sender reset to the model.
 */
using System;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class PromotionHUDViewBase : BaseUIView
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
                return typeof(GameHUDUIViewModel);
            }
        }
        
        public GameHUDUIViewModel GameHUDUI
        {
            get
            {
                return ((GameHUDUIViewModel)(this.ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
        }
        
        public virtual void ExecuteShowDirectly()
        {
            this.GameHUDUI.ShowDirectly.OnNext(new ShowDirectlyCommand() {
                        Sender = this.GameHUDUI});
        }
        
        /// <summary>
        /// The caller's Sender is overwritten, so the pushed command always names this view's
        /// model.
        /// </summary>
        public virtual void ExecuteShowDirectly(ShowDirectlyCommand command)
        {
            command.Sender = this.GameHUDUI;
            this.GameHUDUI.ShowDirectly.OnNext(command);
        }
    }
}
