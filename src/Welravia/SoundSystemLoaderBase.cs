/*
 * A SystemLoader subclass whose Load override is empty and registers nothing.
 */
using Welravia;
namespace Welravia {


    public class SoundSystemLoaderBase  : uFrame.Kernel.SystemLoader {
        
        public SoundSystemLoaderBase() {
        }

        public override void Load() {
        }

    }
}
