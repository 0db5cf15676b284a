/*
 * Popup view for the timeline, bound to TimelineUIViewModel. When the view model is initialized,
 * the inspector fields seed its current quest name and its chapter and quest lookups. The view
 * forwards RunTimeShift commands to the view model, and Bind adds no bindings beyond the base
 * class.
 */
namespace Welravia {
    using System;
    using System.Collections.Generic;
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
    
    public class TimelineUIViewBase : BasePopupUIView {
        [UnityEngine.SerializeField()]
        [UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public string _CurPlayerIndicatorQuestMainName;
        
        /// <summary>
        /// String-keyed lookups of chapter and quest nodes, handed to the view model in
        /// InitializeViewModel.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public System.Collections.Generic.Dictionary<string, ChapterNode> _ChapterNodeDict;
        
        [UnityEngine.HideInInspector()]
        [UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public System.Collections.Generic.Dictionary<string, QuestNode> _QuestNodeDict;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(TimelineUIViewModel);
            }
        }
        
        public TimelineUIViewModel TimelineUI {
            get {
                return ((TimelineUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            TimelineUIViewModel c = ((TimelineUIViewModel)(model));
            // The three inspector values reach the view model only here at initialization; later
            // edits to these fields are not pushed to it by this class.
            c.CurPlayerIndicatorQuestMainName = this._CurPlayerIndicatorQuestMainName;
            c.ChapterNodeDict = this._ChapterNodeDict;
            c.QuestNodeDict = this._QuestNodeDict;
        }
        
        /// <summary>
        /// Initialize the view's data bindings.
        /// </summary>
        public override void Bind() {
            base.Bind();
        }
        
        /// <param name="command">The binding command that invokes this command.</param>
        public virtual void ExecuteRunTimeShift(RunTimeShiftCommand command) {
            // Stamps the view model as Sender before publishing, so whatever the caller put there
            // is replaced and subscribers can rely on it.
            command.Sender = TimelineUI;
            TimelineUI.RunTimeShift.OnNext(command);
        }
    }
}
