/*
 * Subclass of SoundSystemLoaderBase whose Load only calls the base Load, which performs no work.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.IOC;

namespace Welravia
{
    public class SoundSystemLoader : SoundSystemLoaderBase
    {
        public SoundSystemLoader()
        {
        }

        public override void Load()
        {
            base.Load();
        }
    }
}
