using uFrame.Kernel;
using UniRx;

namespace Welravia {
    
    
    /// <summary>
    /// 
    ///             This class provides a way for you to overwrite functionality in the generated BaseIllustGalleryUIViewBase class without
    ///             having it overwritten.  This class will only be generated the first time the BaseIllustGalleryUIViewBase file is 
    ///             generated and will never be overwritten after that so you place your code changes here.
    ///             
    ///                 - Create methods with the same name and signature as a generated method to replace the generated functionality.  The existing generated code will not be called at all.
    ///                 - Create virtual methods with the same name and signature as a generated method to extend the generated functionality.  Make sure to include a call to base.[methodName](params) within your method body.
    ///          
    /// </summary>
    public class BaseIllustGalleryUIView : BaseIllustGalleryUIViewBase {
        
        protected override void SubscribeEvent() {
            // Calling the base first keeps the generated subscriptions; dropping it would silently
            // stop those handlers.
            base.SubscribeEvent();
            // DisposeWith ties this subscription to the view, so the handler is released together
            // with it and stops receiving commands afterwards.
            this.OnEvent<UnlockAllPurchasedIllustsCommand>().Subscribe(ExecuteUnlockAllPurchasedIllusts).DisposeWith(this);
        }
    }
}
