/*
 * Popup view base that ties itself to MakeDrugMinigameUIViewModel and otherwise defers to
 * BasePopupUIView. ViewModelType names that view-model type, and the MakeDrugMinigameUI accessor
 * casts ViewModelObject to it. InitializeViewModel and Bind only call the base.
 */
namespace Welravia {
    using System;
    using UnityEngine;
    using uFrame.MVVM.Attributes;
    using UniRx;
    using uFrame.MVVM.Bindings;
    using UnityEngine.UI;
    using Welravia;
    
    public class MakeDrugMinigameUIViewBase : BasePopupUIView {
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(MakeDrugMinigameUIViewModel);
            }
        }
        
        public MakeDrugMinigameUIViewModel MakeDrugMinigameUI {
            get {
                // The explicit cast throws InvalidCastException if a view model of another type is
                // bound; a null ViewModelObject yields null.
                return ((MakeDrugMinigameUIViewModel)(ViewModelObject));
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
    }
}
