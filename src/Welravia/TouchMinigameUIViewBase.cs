/*
 * Popup view for the touch minigame, bound to TouchMinigameUIViewModel. The inspector's
 * _MinigameNumber seeds the view model when it is initialized. If enabled, Bind then subscribes
 * MinigameNumberChanged to the view model's MinigameNumberProperty so subclasses can react to the
 * number.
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
    
    public class TouchMinigameUIViewBase : BasePopupUIView {
        [UnityEngine.SerializeField()]
        [UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public int _MinigameNumber;
        
        /// <summary>
        /// Forwarded to BindProperty in Bind as its only-when-changed option for the MinigameNumber
        /// binding.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_MinigameNumberonlyWhenChanged")]
        [UFGroup("MinigameNumber")]
        protected bool _MinigameNumberOnlyWhenChanged;
        
        /// <summary>
        /// Defaults to true; when cleared, MinigameNumberChanged is never wired to the property.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UFToggleGroup("MinigameNumber")]
        public bool _BindMinigameNumber = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(TouchMinigameUIViewModel);
            }
        }
        
        public TouchMinigameUIViewModel TouchMinigameUI {
            get {
                return ((TouchMinigameUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            TouchMinigameUIViewModel c = ((TouchMinigameUIViewModel)(model));
            // The initial value comes from the inspector field: a view with _MinigameNumber set to
            // 3 starts its view model at 3.
            c.MinigameNumber = this._MinigameNumber;
        }
        
        /// <summary>
        /// Initialize the view's data bindings.
        /// </summary>
        public override void Bind() {
            base.Bind();
            if (_BindMinigameNumber) {
                ViewBindings.BindProperty(this, TouchMinigameUI.MinigameNumberProperty, MinigameNumberChanged, _MinigameNumberOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty here; subclasses override it to update the UI and receive the new value as arg1.
        /// </summary>
        public virtual void MinigameNumberChanged(int arg1) {
        }
    }
}
