/*
 * Concrete debug system loader; Load leaves all container registration to its base.
 */
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;

namespace Welravia
{
    public class Jekyll_DebugSystemLoader : Jekyll_DebugSystemLoaderBase
    {
        public override void Load()
        {
            base.Load();
        }
    }
}
