/*
 * HUD view whose declared view model type is GameHUDUIViewModel. It adds no property bindings of
 * its own and exposes ShowDirectly as a command that it pushes onto the view model's ShowDirectly
 * stream.
 */
namespace Welravia {
    using System;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using uFrame.MVVM.Attributes;
    using UniRx;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Services;
    using UnityEngine.UI;
    using uFrame.MVVM.Services;
    using Welravia;
    
    public class TeatimeHUDViewBase : BaseUIView {
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(GameHUDUIViewModel);
            }
        }
        
        public GameHUDUIViewModel GameHUDUI {
            get {
                return ((GameHUDUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        /// <summary>
        /// Initialize the view's data bindings.
        /// </summary>
        public override void Bind() {
            base.Bind();
        }
        
        /// <summary>
        /// Convenience overload that builds a fresh command with Sender already set, for callers
        /// that have no command object.
        /// </summary>
        public virtual void ExecuteShowDirectly() {
            this.GameHUDUI.ShowDirectly.OnNext(new ShowDirectlyCommand() {
                        Sender = this.GameHUDUI});
        }
        
        /// <param name="command">The binding command that invokes this command.</param>
        public virtual void ExecuteShowDirectly(ShowDirectlyCommand command) {
            // Sender is overwritten even if the caller set it, so subscribers to ShowDirectly
            // always see this view's view model as the sender.
            command.Sender = GameHUDUI;
            GameHUDUI.ShowDirectly.OnNext(command);
        }
    }
}
