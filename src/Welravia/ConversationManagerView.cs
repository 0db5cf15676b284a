/*
 * Extends the ConversationManager view base without adding behavior; both overrides only defer to
 * the base class.
 */
using GameDataEditor;
using UnityEngine;

using UniRx;

namespace Welravia
{
    public class ConversationManagerView : ConversationManagerViewBase
    {
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
        }

        public override void Bind()       
        {
            base.Bind();
        }
    }
}
