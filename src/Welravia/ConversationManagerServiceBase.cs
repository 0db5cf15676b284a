/*
 * A uFrame system service whose Setup routes each published FindValidConversationCommand to a
 * virtual handler; that handler is empty here, so the command has no effect unless a subclass
 * overrides it.
 */
using System;
using uFrame.IOC;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia {
    public class ConversationManagerServiceBase : uFrame.Kernel.SystemServiceMonoBehavior  {
        public ConversationManagerServiceBase() {
        }
        public override void Setup() {
            base.Setup();
            this.OnEvent<FindValidConversationCommand>().Subscribe(this.FindValidConversationCommandHandler);
        }
        public virtual void FindValidConversationCommandHandler(FindValidConversationCommand data) {
        }
    }
}
