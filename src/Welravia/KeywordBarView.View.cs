/*
 * Base view for a keyword bar. It pushes inspector-set values into a KeywordBarViewModel and sends
 * changes of that model's MinigameNumber and CursiveLetter properties to handlers that subclasses
 * can override. When a model is initialized, InitializeViewModel copies the three serialized
 * fields into it. Bind then subscribes MinigameNumberChanged and CursiveLetterChanged, each only
 * when its _Bind toggle is set.
 */
using System;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class KeywordBarViewBase : uFrame.MVVM.Views.ViewBase
    {
        
        /// <summary>
        /// Serialized but hidden from the default inspector. uFrame's group attribute lists it with
        /// the other starting values that InitializeViewModel writes into the model.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public bool _IsUFrameBindingFinished;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public UnityEngine.GameObject _CursiveLetter;
        
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public int _MinigameNumber;
        
        /// <summary>
        /// Passed as the last argument of the MinigameNumber binding in Bind. FormerlySerializedAs
        /// lets values saved under the older lowercase-suffix field name still load into this
        /// field.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_MinigameNumberonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("MinigameNumber")]
        [UnityEngine.SerializeField()]
        protected bool _MinigameNumberOnlyWhenChanged;
        
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_CursiveLetteronlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("CursiveLetter")]
        [UnityEngine.SerializeField()]
        protected bool _CursiveLetterOnlyWhenChanged;
        
        /// <summary>
        /// When cleared, Bind skips subscribing MinigameNumberChanged, so that handler never runs
        /// for this view.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("MinigameNumber")]
        public bool _BindMinigameNumber = true;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("CursiveLetter")]
        public bool _BindCursiveLetter = true;
        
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
                return typeof(KeywordBarViewModel);
            }
        }
        
        /// <summary>
        /// Typed access to the bound model. The cast throws InvalidCastException if ViewModelObject
        /// holds another type, and it yields null when no model is set, so Bind would then fail
        /// when it reads the property.
        /// </summary>
        public KeywordBarViewModel KeywordBar
        {
            get
            {
                return ((KeywordBarViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// Base initialization runs first. The method then overwrites the model's three properties
        /// with this view's serialized values, so the inspector settings become the model's
        /// starting state.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            KeywordBarViewModel _modelCasted = ((KeywordBarViewModel)(model));
            _modelCasted.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
            _modelCasted.CursiveLetter = this._CursiveLetter;
            _modelCasted.MinigameNumber = this._MinigameNumber;
        }
        
        public override void Bind()
        {
            base.Bind();
            if ((this._BindMinigameNumber == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(this, this.KeywordBar.MinigameNumberProperty, new System.Action<System.Int32>(this.MinigameNumberChanged), this._MinigameNumberOnlyWhenChanged);
            }
            if ((this._BindCursiveLetter == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<UnityEngine.GameObject>(this, this.KeywordBar.CursiveLetterProperty, new System.Action<UnityEngine.GameObject>(this.CursiveLetterChanged), this._CursiveLetterOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty hook that receives each new MinigameNumber value from the binding. Subclasses
        /// override it to react.
        /// </summary>
        public virtual void MinigameNumberChanged(int arg1)
        {
        }
        
        public virtual void CursiveLetterChanged(UnityEngine.GameObject arg1)
        {
        }
    }
}
