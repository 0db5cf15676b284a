/*
 * Loads the UI system by running the base loader's registrations unchanged.
 */
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;

namespace Welravia
{
    public class UISystemLoader : UISystemLoaderBase
    {
        public override void Load()
        {
            base.Load();
        }
    }
}
