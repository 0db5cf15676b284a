/*
 * View base derived from BaseStoryReviewUIView and bound to StoryReviewUIViewModel. Apart from
 * ViewModelType and the typed StoryReviewUI accessor, each member only calls its base.
 */
namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    
    
    public class StoryReviewUIViewBase : BaseStoryReviewUIView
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
                return typeof(StoryReviewUIViewModel);
            }
        }
        
        public StoryReviewUIViewModel StoryReviewUI
        {
            get
            {
                // This is an explicit cast of ViewModelObject: null stays null, and a model of
                // another type throws InvalidCastException.
                return ((StoryReviewUIViewModel)(ViewModelObject));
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
