/*
 * Base for the Lua-bridging service; Setup only calls SystemServiceMonoBehavior's Setup.
 */
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using UniRx;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;

namespace Welravia
{
    public class DialogueScriptServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}
