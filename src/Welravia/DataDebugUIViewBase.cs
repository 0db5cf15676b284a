/*
 * Base view for the data debug panel on BaseUIView. ViewModelType reports DataDebugUIViewModel,
 * DataDebugUI casts ViewModelObject to that type, and identifier, initialization and binding are
 * all left to the parent.
 */
namespace Welravia {
    using System;
    using UnityEngine;
    using uFrame.MVVM.Attributes;
    using UniRx;
    using uFrame.MVVM.Bindings;
    using UnityEngine.UI;
    using Welravia;
    
    public class DataDebugUIViewBase : BaseUIView {
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(DataDebugUIViewModel);
            }
        }
        
        public DataDebugUIViewModel DataDebugUI {
            get {
                // Throws an invalid cast exception if another view model type is bound.
                return ((DataDebugUIViewModel)(ViewModelObject));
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
