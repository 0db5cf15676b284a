/*
 * A uFrame system service whose Setup only calls the base Setup and subscribes to no events of its
 * own.
 */
using uFrame.IOC;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia {
    public class BaseDialogueScriptServiceBase : uFrame.Kernel.SystemServiceMonoBehavior  {
        public BaseDialogueScriptServiceBase() {
        }
        public override void Setup() {
            base.Setup();
        }
    }
}
