/*
 * Unity popup view for the letter-reading minigame, bound to ReadLetterMinigameUIViewModel. When
 * the view model is initialized, the cursor view assigned in the inspector is resolved to its view
 * model and stored as the Cursor property. Later, Bind attaches the view model's
 * KeywordBarCollection to child views under a chosen parent transform. Subclasses shape that
 * collection binding by overriding the create, added and removed hooks.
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
    
    public class ReadLetterMinigameUIViewBase : BasePopupUIView {
        /// <summary>
        /// Inspector reference to the cursor's view; InitializeViewModel passes on only its view
        /// model.
        /// </summary>
        [UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        public uFrame.MVVM.Views.ViewBase _Cursor;
        
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_KeywordBarCollectionparent")]
        [UFGroup("KeywordBarCollection")]
        protected UnityEngine.Transform _KeywordBarCollectionParent;
        
        /// <summary>
        /// Passed as the last argument of BindToViewCollection in Bind, together with
        /// _KeywordBarCollectionParent as the transform the collection is bound under.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_KeywordBarCollectionviewFirst")]
        [UFGroup("KeywordBarCollection")]
        protected bool _KeywordBarCollectionViewFirst;
        
        /// <summary>
        /// When cleared, Bind skips the KeywordBarCollection binding entirely, so the create, added
        /// and removed hooks are never wired up.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UFToggleGroup("KeywordBarCollection")]
        public bool _BindKeywordBarCollection = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(ReadLetterMinigameUIViewModel);
            }
        }
        
        public ReadLetterMinigameUIViewModel ReadLetterMinigameUI {
            get {
                return ((ReadLetterMinigameUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            ReadLetterMinigameUIViewModel c = ((ReadLetterMinigameUIViewModel)(model));
            // An unassigned cursor view leaves Cursor null, and the as-cast also yields null if
            // the fetched view model is not a LetterCursorViewModel.
            c.Cursor = (this._Cursor == null) ? null : (ViewService.FetchViewModel(this._Cursor) as LetterCursorViewModel);
        }
        
        /// <summary>
        /// Initialize the view's data bindings.
        /// </summary>
        public override void Bind() {
            base.Bind();
            if (_BindKeywordBarCollection) {
                ViewBindings.BindToViewCollection(this, ReadLetterMinigameUI.KeywordBarCollection, KeywordBarCollectionCreateView, KeywordBarCollectionAdded, KeywordBarCollectionRemoved, _KeywordBarCollectionParent, _KeywordBarCollectionViewFirst);
            }
        }
        
        /// <summary>
        /// Default factory for each keyword bar item: it instantiates a view for the given view
        /// model, and subclasses override it to build the item view differently.
        /// </summary>
        public virtual uFrame.MVVM.Views.ViewBase KeywordBarCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            return this.InstantiateView(viewModel);
        }
        
        /// <summary>
        /// Empty hooks for subclasses, handed to the collection binding as its added and removed
        /// callbacks.
        /// </summary>
        public virtual void KeywordBarCollectionAdded(uFrame.MVVM.Views.ViewBase view) {
        }
        
        public virtual void KeywordBarCollectionRemoved(uFrame.MVVM.Views.ViewBase view) {
        }
    }
}
