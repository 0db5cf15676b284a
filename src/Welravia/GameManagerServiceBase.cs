/*
 * A uFrame system service that, in Setup, subscribes three virtual handlers: one for adding an
 * action to the normal status, one for changing game status and one for returning to the previous
 * status. Each handler is empty here, so a published command does nothing unless a subclass
 * overrides it.
 */
using System;
using uFrame.IOC;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia {
    public class GameManagerServiceBase : uFrame.Kernel.SystemServiceMonoBehavior  {
        public GameManagerServiceBase() {
        }
        public override void Setup() {
            base.Setup();
            this.OnEvent<AddActionToNormalStatusActionCommand>().Subscribe(this.AddActionToNormalStatusActionCommandHandler);
            this.OnEvent<GameStatusChangeCommand>().Subscribe(this.GameStatusChangeCommandHandler);
            this.OnEvent<GameStatusChangeToPrevStatusCommand>().Subscribe(this.GameStatusChangeToPrevStatusCommandHandler);
        }
        public virtual void AddActionToNormalStatusActionCommandHandler(AddActionToNormalStatusActionCommand data) {
        }
        public virtual void GameStatusChangeCommandHandler(GameStatusChangeCommand data) {
        }
        public virtual void GameStatusChangeToPrevStatusCommandHandler(GameStatusChangeToPrevStatusCommand data) {
        }
    }
}
