/*
 * UI service whose setup adds nothing beyond the base.
 */
using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    public class GameUIServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}
