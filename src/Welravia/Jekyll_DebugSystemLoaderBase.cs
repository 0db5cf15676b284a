/*
 * Registers the debug UI layer with the dependency container. For each of eleven debug UI
 * view-model types, it registers a new ViewModelManager and the matching controller. Each
 * controller comes from a property that returns an injected or assigned instance, or creates one
 * through Container.CreateInstance the first time it is read. Load reads each property right after
 * registering its manager, so a controller created on that read is built after its own manager and
 * all earlier managers are in the container. Load must run before anything resolves these
 * controllers or managers from the container.
 */
using System.ComponentModel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;

namespace Welravia
{
    public class Jekyll_DebugSystemLoaderBase : SystemLoader
    {
        /// <summary>
        /// Backing fields for the controller properties; each stays null until it is injected,
        /// assigned, or created on the first read.
        /// </summary>
        private BaseConvenienceDebugUIController _BaseConvenienceDebugUIController;
        private ConvenienceDebugUIController _ConvenienceDebugUIController;
        private DebugUIRootController _DebugUIRootController;
        private BaseDebugUIController _BaseDebugUIController;
        private DashBoardDebugUIController _DashBoardDebugUIController;
        private DataDebugUIController _DataDebugUIController;
        private DialogueDebugUIController _DialogueDebugUIController;
        private HudDebugUIController _HudDebugUIController;
        private LevelSelectionDebugUIController _LevelSelectionDebugUIController;
        private LuaConsoleDebugUIController _LuaConsoleDebugUIController;
        private SequenceConsoleDebugUIController _SequenceConsoleDebugUIController;

        /// <summary>
        /// The getter creates the controller through the container only when nothing was injected
        /// or assigned, then caches it so later reads return the same instance. Assigning null
        /// makes the next read create a new one.
        /// </summary>
        [Inject]
        public virtual BaseConvenienceDebugUIController BaseConvenienceDebugUIController
        {
            get
            {
                if (_BaseConvenienceDebugUIController == null)
                {
                    // The as-cast yields null instead of throwing if the container returns another
                    // type, and a null field is tried again on the next read.
                    _BaseConvenienceDebugUIController = Container.CreateInstance(typeof(BaseConvenienceDebugUIController), null) as BaseConvenienceDebugUIController;
                }
                return _BaseConvenienceDebugUIController;
            }
            // Assigning here after Load has run does not change the controller already registered
            // with the container.
            set
            {
                _BaseConvenienceDebugUIController = value;
            }
        }
        /// <summary>
        /// Same lazy pattern; this property caches its own instance, separate from the base
        /// convenience controller above.
        /// </summary>
        [Inject]
        public virtual ConvenienceDebugUIController ConvenienceDebugUIController
        {
            get
            {
                if (_ConvenienceDebugUIController == null)
                {
                    // ConvenienceDebugUIControllerBase receives its IViewModelManager by
                    // injection; Load registers the ConvenienceDebugUIViewModel manager on the
                    // line before it first reads this property.
                    _ConvenienceDebugUIController = Container.CreateInstance(typeof(ConvenienceDebugUIController), null) as ConvenienceDebugUIController;
                }
                return _ConvenienceDebugUIController;
            }
            set
            {
                _ConvenienceDebugUIController = value;
            }
        }
        /// <summary>
        /// Root controller of the debug UI, created lazily in the same way.
        /// </summary>
        [Inject]
        public virtual DebugUIRootController DebugUIRootController
        {
            get
            {
                if (_DebugUIRootController == null)
                {
                    _DebugUIRootController = Container.CreateInstance(typeof(DebugUIRootController), null) as DebugUIRootController;
                }
                return _DebugUIRootController;
            }
            set
            {
                _DebugUIRootController = value;
            }
        }
        /// <summary>
        /// Base debug UI controller; its field is separate from the base convenience controller's.
        /// </summary>
        [Inject]
        public virtual BaseDebugUIController BaseDebugUIController
        {
            get
            {
                if (_BaseDebugUIController == null)
                {
                    _BaseDebugUIController = Container.CreateInstance(typeof(BaseDebugUIController), null) as BaseDebugUIController;
                }
                return _BaseDebugUIController;
            }
            set
            {
                _BaseDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the DashBoardDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual DashBoardDebugUIController DashBoardDebugUIController
        {
            get
            {
                if (_DashBoardDebugUIController == null)
                {
                    _DashBoardDebugUIController = Container.CreateInstance(typeof(DashBoardDebugUIController), null) as DashBoardDebugUIController;
                }
                return _DashBoardDebugUIController;
            }
            set
            {
                _DashBoardDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the DataDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual DataDebugUIController DataDebugUIController
        {
            get
            {
                if (_DataDebugUIController == null)
                {
                    _DataDebugUIController = Container.CreateInstance(typeof(DataDebugUIController), null) as DataDebugUIController;
                }
                return _DataDebugUIController;
            }
            set
            {
                _DataDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the DialogueDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual DialogueDebugUIController DialogueDebugUIController
        {
            get
            {
                if (_DialogueDebugUIController == null)
                {
                    _DialogueDebugUIController = Container.CreateInstance(typeof(DialogueDebugUIController), null) as DialogueDebugUIController;
                }
                return _DialogueDebugUIController;
            }
            set
            {
                _DialogueDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the HudDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual HudDebugUIController HudDebugUIController
        {
            get
            {
                if (_HudDebugUIController == null)
                {
                    _HudDebugUIController = Container.CreateInstance(typeof(HudDebugUIController), null) as HudDebugUIController;
                }
                return _HudDebugUIController;
            }
            set
            {
                _HudDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the LevelSelectionDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual LevelSelectionDebugUIController LevelSelectionDebugUIController
        {
            get
            {
                if (_LevelSelectionDebugUIController == null)
                {
                    _LevelSelectionDebugUIController = Container.CreateInstance(typeof(LevelSelectionDebugUIController), null) as LevelSelectionDebugUIController;
                }
                return _LevelSelectionDebugUIController;
            }
            set
            {
                _LevelSelectionDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the LuaConsoleDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual LuaConsoleDebugUIController LuaConsoleDebugUIController
        {
            get
            {
                if (_LuaConsoleDebugUIController == null)
                {
                    _LuaConsoleDebugUIController = Container.CreateInstance(typeof(LuaConsoleDebugUIController), null) as LuaConsoleDebugUIController;
                }
                return _LuaConsoleDebugUIController;
            }
            set
            {
                _LuaConsoleDebugUIController = value;
            }
        }
        /// <summary>
        /// Load reads this right after registering the SequenceConsoleDebugUIViewModel manager.
        /// </summary>
        [Inject]
        public virtual SequenceConsoleDebugUIController SequenceConsoleDebugUIController
        {
            get
            {
                if (_SequenceConsoleDebugUIController == null)
                {
                    _SequenceConsoleDebugUIController = Container.CreateInstance(typeof(SequenceConsoleDebugUIController), null) as SequenceConsoleDebugUIController;
                }
                return _SequenceConsoleDebugUIController;
            }
            set
            {
                _SequenceConsoleDebugUIController = value;
            }
        }
        /// <summary>
        /// Pairs each manager registration with its controller registration in a fixed order; every
        /// call creates new, empty ViewModelManager instances.
        /// </summary>
        public override void Load()
        {
            // The manager is registered before the controller property is read, so a controller
            // created on that read is built after its manager is already in the container.
            Container.RegisterViewModelManager<BaseConvenienceDebugUIViewModel>(new ViewModelManager<BaseConvenienceDebugUIViewModel>());
            // Reading the property here is what creates the controller when nothing was injected.
            Container.RegisterController<BaseConvenienceDebugUIController>(BaseConvenienceDebugUIController);
            Container.RegisterViewModelManager<ConvenienceDebugUIViewModel>(new ViewModelManager<ConvenienceDebugUIViewModel>());
            Container.RegisterController<ConvenienceDebugUIController>(ConvenienceDebugUIController);
            Container.RegisterViewModelManager<DebugUIRootViewModel>(new ViewModelManager<DebugUIRootViewModel>());
            Container.RegisterController<DebugUIRootController>(DebugUIRootController);
            Container.RegisterViewModelManager<BaseDebugUIViewModel>(new ViewModelManager<BaseDebugUIViewModel>());
            Container.RegisterController<BaseDebugUIController>(BaseDebugUIController);
            Container.RegisterViewModelManager<DashBoardDebugUIViewModel>(new ViewModelManager<DashBoardDebugUIViewModel>());
            Container.RegisterController<DashBoardDebugUIController>(DashBoardDebugUIController);
            Container.RegisterViewModelManager<DataDebugUIViewModel>(new ViewModelManager<DataDebugUIViewModel>());
            Container.RegisterController<DataDebugUIController>(DataDebugUIController);
            Container.RegisterViewModelManager<DialogueDebugUIViewModel>(new ViewModelManager<DialogueDebugUIViewModel>());
            Container.RegisterController<DialogueDebugUIController>(DialogueDebugUIController);
            Container.RegisterViewModelManager<HudDebugUIViewModel>(new ViewModelManager<HudDebugUIViewModel>());
            Container.RegisterController<HudDebugUIController>(HudDebugUIController);
            Container.RegisterViewModelManager<LevelSelectionDebugUIViewModel>(new ViewModelManager<LevelSelectionDebugUIViewModel>());
            Container.RegisterController<LevelSelectionDebugUIController>(LevelSelectionDebugUIController);
            Container.RegisterViewModelManager<LuaConsoleDebugUIViewModel>(new ViewModelManager<LuaConsoleDebugUIViewModel>());
            Container.RegisterController<LuaConsoleDebugUIController>(LuaConsoleDebugUIController);
            Container.RegisterViewModelManager<SequenceConsoleDebugUIViewModel>(new ViewModelManager<SequenceConsoleDebugUIViewModel>());
            // Last pair; a new debug UI type needs its own field, lazy property, and
            // manager-then-controller pair here, in the same order.
            Container.RegisterController<SequenceConsoleDebugUIController>(SequenceConsoleDebugUIController);
        }
    }
}
