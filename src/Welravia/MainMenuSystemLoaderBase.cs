/*
 * Registers the main-menu view-model managers, controllers and root view model in the dependency
 * container when the system loads. Each controller property builds its instance through
 * Container.CreateInstance on first read and caches it in a backing field, unless a value was
 * assigned first. Load goes through the five view-model types in turn, registering a fresh manager
 * for each and then the matching controller. It finally registers the root view model under the
 * name "MainMenuRoot", which the controllers' named injections rely on.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
namespace Welravia
{
    /// <summary>
    /// Base implementation of Controllers, ViewModels, Services, and dependencies wires all of that up on request.  
    /// </summary>
    public class MainMenuSystemLoaderBase : uFrame.Kernel.SystemLoader
    {
        /// <summary>
        /// Backing fields stay null until the matching property is first read or set; the getters
        /// fill them on demand.
        /// </summary>
        private MainMenuRootViewModel _MainMenuRoot;
        private MainMenuRootController _MainMenuRootController;
        private CreditScreenController _CreditScreenController;
        private MenuScreenController _MenuScreenController;
        private SubMainMenuScreenController _SubMainMenuScreenController;
        private BaseUIController _BaseUIController;
        
        [uFrame.IOC.Inject("MainMenuRoot")]
        public virtual MainMenuRootViewModel MainMenuRoot
        {
            get
            {
                // The root is created only once; later reads return the cached instance, so every
                // consumer shares one root.
                if ((this._MainMenuRoot == null))
                {
                    // CreateViewModel receives the same "MainMenuRoot" name that Load uses for
                    // registration.
                    this._MainMenuRoot = this.CreateViewModel<MainMenuRootViewModel>("MainMenuRoot");
                }
                return this._MainMenuRoot;
            }
        }

        [uFrame.IOC.Inject()]
        public virtual MainMenuRootController MainMenuRootController
        {
            get
            {
                if (_MainMenuRootController == null)
                {
                    // The as-cast yields null if the container returns another type, and a null
                    // field leads to another creation attempt on the next read.
                    _MainMenuRootController = this.Container.CreateInstance(typeof(Welravia.MainMenuRootController)) as Welravia.MainMenuRootController;
                }
                return this._MainMenuRootController;
            }
            set
            {
                this._MainMenuRootController = value;
            }
        }

        [uFrame.IOC.Inject()]
        public virtual CreditScreenController CreditScreenController
        {
            get
            {
                if (_CreditScreenController == null)
                {
                    _CreditScreenController = this.Container.CreateInstance(typeof(Welravia.CreditScreenController)) as Welravia.CreditScreenController;
                }
                return this._CreditScreenController;
            }
            set
            {
                this._CreditScreenController = value;
            }
        }

        [uFrame.IOC.Inject()]
        public virtual MenuScreenController MenuScreenController
        {
            get
            {
                if (_MenuScreenController == null)
                {
                    _MenuScreenController = this.Container.CreateInstance(typeof(Welravia.MenuScreenController)) as Welravia.MenuScreenController;
                }
                return this._MenuScreenController;
            }
            set
            {
                this._MenuScreenController = value;
            }
        }

        [uFrame.IOC.Inject()]
        public virtual SubMainMenuScreenController SubMainMenuScreenController
        {
            get
            {
                if (_SubMainMenuScreenController == null)
                {
                    _SubMainMenuScreenController = this.Container.CreateInstance(typeof(Welravia.SubMainMenuScreenController)) as Welravia.SubMainMenuScreenController;
                }
                return this._SubMainMenuScreenController;
            }
            set
            {
                this._SubMainMenuScreenController = value;
            }
        }

        [uFrame.IOC.Inject()]
        public virtual BaseUIController BaseUIController
        {
            get
            {
                if (_BaseUIController == null)
                {
                    _BaseUIController = this.Container.CreateInstance(typeof(BaseUIController)) as BaseUIController;
                }
                return this._BaseUIController;
            }
            set
            {
                this._BaseUIController = value;
            }
        }

        /// <summary>
        /// Each controller property is read right after its manager is registered, so the lazy
        /// getter creates the controller at that point, with that manager already in the container.
        /// </summary>
        public override void Load()
        {
            
            this.Container.RegisterViewModelManager<MainMenuRootViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<Welravia.MainMenuRootViewModel>());
            // RegisterController receives the cached instance the property returns, so later reads
            // of the property and lookups in the container give the same controller.
            this.Container.RegisterController<Welravia.MainMenuRootController>(this.MainMenuRootController);
            this.Container.RegisterViewModelManager<CreditScreenViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<Welravia.CreditScreenViewModel>());
            this.Container.RegisterController<Welravia.CreditScreenController>(this.CreditScreenController);
            this.Container.RegisterViewModelManager<MenuScreenViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<Welravia.MenuScreenViewModel>());
            this.Container.RegisterController<Welravia.MenuScreenController>(this.MenuScreenController);
            this.Container.RegisterViewModelManager<SubMainMenuScreenViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<Welravia.SubMainMenuScreenViewModel>());
            this.Container.RegisterController<Welravia.SubMainMenuScreenController>(this.SubMainMenuScreenController);
            this.Container.RegisterViewModelManager<BaseUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<Welravia.BaseUIViewModel>());
            this.Container.RegisterController<BaseUIController>(this.BaseUIController);
            // The root registration comes last; reading MainMenuRoot here is what first creates
            // the shared root if nothing read it earlier.
            this.Container.RegisterViewModel<MainMenuRootViewModel>(this.MainMenuRoot, "MainMenuRoot");
        }
    }
}
