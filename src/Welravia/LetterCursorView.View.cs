/*
 * Base view for a letter cursor bound to a LetterCursorViewModel. On initialization it copies its
 * one serialized flag into the model's IsUframeBindingFinished, and Bind adds no subscriptions
 * beyond the base class.
 */
using System;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class LetterCursorViewBase : uFrame.MVVM.Views.ViewBase
    {
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public bool _IsUframeBindingFinished;
        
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
                return typeof(LetterCursorViewModel);
            }
        }
        
        public LetterCursorViewModel LetterCursor
        {
            get
            {
                return ((LetterCursorViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// Base setup runs before the flag is copied, so after this method the model holds the
        /// serialized value.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            LetterCursorViewModel _modelCasted = ((LetterCursorViewModel)(model));
            _modelCasted.IsUframeBindingFinished = this._IsUframeBindingFinished;
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
}
