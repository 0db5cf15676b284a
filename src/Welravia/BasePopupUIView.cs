/*
 * Ties a popup's visibility to game state: activation publishes a switch to the Popup status with
 * this popup's type and pushes a UI depth entry, and deactivation publishes a return to the
 * previous status and pops that entry.
 */
namespace Welravia
{
    using UnityEngine.UI;
    using UnityEngine.Events;
    using DG.Tweening;
using uFrame.MVVM.Views;
using uFrame.MVVM.Bindings;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;


    public class BasePopupUIView : BasePopupUIViewBase {
        
        protected UnityEngine.Events.UnityAction _uiDepthChangedAction;
        
        protected override void Awake() {
            base.Awake();
            // Built once here, so every push hands over the same delegate, which closes this
            // popup.
            this._uiDepthChangedAction = new UnityAction(this.ExecuteClose);
        }
        
        
        protected override void OnActive() {
            base.OnActive();
            this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Popup ,NextPopupType = BasePopupUI.PopupType});
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, _uiDepthChangedAction));
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            this.Publish(new GameStatusChangeToPrevStatusCommand() { PrevPopupType = BasePopupUI.PopupType });
            // The pop carries no action; only the push passes the close callback.
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }
    }
}
