/*
 * Registers three controllers, and a view model manager for each one's view model type, with the
 * dependency container. Each controller property fills itself lazily: if nothing assigned a value,
 * the first read builds one through Container.CreateInstance and caches it. Load registers each
 * new ViewModelManager just before the controller that serves the same view model type.
 */
using UniRx;
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SceneTransitionSystemLoaderBase : SystemLoader
    {
        private BaseLevelManagerController _BaseLevelManagerController;
        private BaseLoadingSceneRootController _BaseLoadingSceneRootController;
        private ChapterSceneRootController _ChapterSceneRootController;
        
        /// <summary>
        /// Marked for injection so the container can supply a controller instead of the lazily
        /// built one.
        /// </summary>
        [uFrame.IOC.Inject()]
        public virtual BaseLevelManagerController BaseLevelManagerController {
            get {
                // Creation happens once; later reads, and values set by injection or the setter,
                // return the cached instance.
                if ((this._BaseLevelManagerController == null)) {
                    this._BaseLevelManagerController = this.Container.CreateInstance(typeof(BaseLevelManagerController)) as BaseLevelManagerController;
                }
                return this._BaseLevelManagerController;
            }
            set {
                // Assigning null lets the next read build a fresh instance.
                this._BaseLevelManagerController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual BaseLoadingSceneRootController BaseLoadingSceneRootController {
            get {
                if ((this._BaseLoadingSceneRootController == null)) {
                    this._BaseLoadingSceneRootController = this.Container.CreateInstance(typeof(BaseLoadingSceneRootController)) as BaseLoadingSceneRootController;
                }
                return this._BaseLoadingSceneRootController;
            }
            set {
                this._BaseLoadingSceneRootController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual ChapterSceneRootController ChapterSceneRootController {
            get {
                if ((this._ChapterSceneRootController == null)) {
                    this._ChapterSceneRootController = this.Container.CreateInstance(typeof(ChapterSceneRootController)) as ChapterSceneRootController;
                }
                return this._ChapterSceneRootController;
            }
            set {
                this._ChapterSceneRootController = value;
            }
        }
        
        /// <summary>
        /// Load: Called before system is started and after all systems are initialized.
        /// </summary>
        public override void Load() {
            // Each controller getter runs on the following line, so a lazily built controller is
            // created after its manager is registered.
            this.Container.RegisterViewModelManager<BaseLevelManagerViewModel>(new ViewModelManager<BaseLevelManagerViewModel>());
            this.Container.RegisterController<BaseLevelManagerController>(this.BaseLevelManagerController);
            this.Container.RegisterViewModelManager<BaseLoadingSceneRootViewModel>(new ViewModelManager<BaseLoadingSceneRootViewModel>());
            this.Container.RegisterController<BaseLoadingSceneRootController>(this.BaseLoadingSceneRootController);
            this.Container.RegisterViewModelManager<ChapterSceneRootViewModel>(new ViewModelManager<ChapterSceneRootViewModel>());
            this.Container.RegisterController<ChapterSceneRootController>(this.ChapterSceneRootController);
        }
    }
}
