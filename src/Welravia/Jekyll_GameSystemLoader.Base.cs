/*
 * Registers seven controllers and their view-model managers in the dependency container when Load
 * runs. Each controller sits in a field that injection may fill. If nothing was injected, reading
 * the property creates one through Container.CreateInstance and keeps it, so later reads return
 * the same object. Load pairs each view-model type with a new ViewModelManager, then registers the
 * controller read from its property, which is where any lazy creation takes place.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;


namespace  Welravia
{
    public partial class Jekyll_GameSystemLoaderBase : SystemLoader
    {
        private BaseObjectController _BaseObjectController;
        private BaseCharacterController _BaseCharacterController;
        private BasePlayerController _BasePlayerController;
        private BaseNPCController _BaseNPCController;
        private BaseItemController _BaseItemController;
        private BaseEventTileController _BaseEventTileController;
        private BasePortalController _BasePortalController;

        public Jekyll_GameSystemLoaderBase() : base()
        {
        }
        /// <summary>
        /// Filled when the container supplies a value; otherwise the getter creates one and caches
        /// it. Setting the property to null makes the next read create a fresh instance.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseObjectController BaseObjectController
        {
            get
            {
                if (this._BaseObjectController == null)
                {
                    this._BaseObjectController = this.Container.CreateInstance(typeof(BaseObjectController)) as BaseObjectController;
                }
                return _BaseObjectController;
            }
            set { _BaseObjectController = value; }
        }
        /// <summary>
        /// Uses the same lazy pattern as BaseObjectController. The five properties after it follow
        /// the same pattern.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseCharacterController BaseCharacterController
        {
            get
            {
                if (this._BaseCharacterController == null)
                {
                    this._BaseCharacterController = this.Container.CreateInstance(typeof(BaseCharacterController)) as BaseCharacterController;
                }
                return _BaseCharacterController;
            }
            set { _BaseCharacterController = value; }
        }
        [uFrame.IOC.Inject]
        public virtual BasePlayerController BasePlayerController
        {
            get
            {
                if (this._BasePlayerController == null)
                {
                    this._BasePlayerController = this.Container.CreateInstance(typeof(BasePlayerController)) as BasePlayerController;
                }
                return _BasePlayerController;
            }
            set { _BasePlayerController = value; }
        }
        [uFrame.IOC.Inject]
        public virtual BaseNPCController BaseNPCController
        {
            get
            {
                if (this._BaseNPCController == null)
                {
                    this._BaseNPCController = this.Container.CreateInstance(typeof(BaseNPCController)) as BaseNPCController;
                }
                return _BaseNPCController;
            }
            set { _BaseNPCController = value; }
        }
        [uFrame.IOC.Inject]
        public virtual BaseItemController BaseItemController
        {
            get
            {
                if (this._BaseItemController == null)
                {
                    this._BaseItemController = this.Container.CreateInstance(typeof(BaseItemController)) as BaseItemController;
                }
                return _BaseItemController;
            }
            set { _BaseItemController = value; }
        }
        [uFrame.IOC.Inject]
        public virtual BaseEventTileController BaseEventTileController
        {
            get
            {
                if (this._BaseEventTileController == null)
                {
                    this._BaseEventTileController = this.Container.CreateInstance(typeof(BaseEventTileController)) as BaseEventTileController;
                }
                return _BaseEventTileController;
            }
            set { _BaseEventTileController = value; }
        }
        [uFrame.IOC.Inject]
        public virtual BasePortalController BasePortalController
        {
            get
            {
                if (this._BasePortalController == null)
                {
                    this._BasePortalController = this.Container.CreateInstance(typeof(BasePortalController)) as BasePortalController;
                }
                return _BasePortalController;
            }
            set { _BasePortalController = value; }
        }

        /// <summary>
        /// Each step registers a fresh ViewModelManager for one view-model type and then the
        /// matching controller. The order is Object, Character, Player, NPC, Item, EventTile,
        /// Portal. Reading each controller property here creates any controller that was not
        /// injected beforehand.
        /// </summary>
        public override void Load()
        {
            this.Container.RegisterViewModelManager<Welravia.BaseObjectViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseObjectViewModel>());
            this.Container.RegisterController<Welravia.BaseObjectController>(this.BaseObjectController);
            this.Container.RegisterViewModelManager<Welravia.BaseCharacterViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseCharacterViewModel>());
            this.Container.RegisterController<Welravia.BaseCharacterController>(this.BaseCharacterController);
            this.Container.RegisterViewModelManager<Welravia.BasePlayerViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BasePlayerViewModel>());
            this.Container.RegisterController<Welravia.BasePlayerController>(this.BasePlayerController);
            this.Container.RegisterViewModelManager<Welravia.BaseNPCViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseNPCViewModel>());
            this.Container.RegisterController<Welravia.BaseNPCController>(this.BaseNPCController);
            this.Container.RegisterViewModelManager<Welravia.BaseItemViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseItemViewModel>());
            this.Container.RegisterController<Welravia.BaseItemController>(this.BaseItemController);
            this.Container.RegisterViewModelManager<Welravia.BaseEventTileViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseEventTileViewModel>());
            this.Container.RegisterController<Welravia.BaseEventTileController>(this.BaseEventTileController);
            this.Container.RegisterViewModelManager<Welravia.BasePortalViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BasePortalViewModel>());
            this.Container.RegisterController<Welravia.BasePortalController>(this.BasePortalController);
        }
    }
    public partial class Jekyll_GameSystemLoader : Jekyll_GameSystemLoaderBase
    {
    	public Jekyll_GameSystemLoader() : base()
    	{
    	}
    
    	/// <summary>
    	/// Adds nothing of its own; it only runs the base registrations.
    	/// </summary>
    	public override void Load()
    	{
    		base.Load();
    	}
    }
}
