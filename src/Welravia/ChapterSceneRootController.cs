/*
 * Relies wholly on its base, which tracks created view models in an injected manager.
 */
namespace Welravia { 
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.IOC;
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    
    
    public class ChapterSceneRootController : ChapterSceneRootControllerBase {
    }
}
