using System;
using uFrame.MVVM.Attributes;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    // uFrame Component
    // Element Type: View
    public class BasePortalViewBase : BaseObjectView
    {
        
        [UnityEngine.SerializeField()]
		private BasePortalTriggerBoxVC _BasePortalTriggerBoxVC;

        [UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        public PortalType _Type;

        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [UFGroup("View Model Properties")]
        public bool _IsUnlocked;

        [UnityEngine.SerializeField()]
        [UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public string _LevelParameter;

        /// <summary>
        /// Keeps values saved under the older, differently cased field name when existing scenes
        /// and prefabs are loaded. Removing it drops those values.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UFGroup("IsUnlocked")]
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_IsUnlockedonlyWhenChanged")]
        protected bool _IsUnlockedOnlyWhenChanged;

        /// <summary>
        /// This provides the default identifier for this view, which will be used by the container
        /// to retrieve the correct view model
        /// </summary>
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }

        /// <summary>
        /// Gets the view model type of this view.
        /// </summary>
        public override Type ViewModelType
        {
            get
            {
                return typeof(BasePortalViewModel);
            }
        }

        /// <summary>
        /// Use this to cast to the correct type
        /// THIS PROPERTY GETS THE VIEW MODEL FROM THE VIEW HOLDER
        /// Although ViewModelObject resolves as a ViewModel instance the View Model property
        /// will resolve with the exact ViewModel type.
        /// </summary>
		public BasePortalViewModel BasePortal
        {
            get
            {
                // A null ViewModelObject gives null; a model of another type throws.
                return ((BasePortalViewModel)(ViewModelObject));
            }
        }

        [UnityEngine.HideInInspector()]
        [UFToggleGroup("IsUnlocked")]
        public bool _BindIsUnlocked = true;

        /// <summary>
        /// Gets the BasePortalTriggerBoxVC component of this object, adding it when it is missing.
        /// </summary>
        public virtual BasePortalTriggerBoxVC BasePortalTriggerBoxVC
        {
            get
            {
                // The first result is cached in the serialized field, so later reads skip the
                // lookup.
                return _BasePortalTriggerBoxVC ?? (_BasePortalTriggerBoxVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<BasePortalTriggerBoxVC>(gameObject));
            }
        }
        
        /// <summary>
        /// This method initializes the view model, for times when you have more information you wish to specify.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            // The model must be a BasePortalViewModel, matching ViewModelType, or this cast
            // throws.
            var view = ((BasePortalViewModel)(model));
            // The inspector-set values become the model's initial state.
            view.Type = this._Type;
            view.IsUnlocked = this._IsUnlocked;
            view.LevelParameter = this._LevelParameter;
        }

        public override void Bind()
        {
            base.Bind();
            // When the toggle is off, this view never invokes IsUnlockedChanged from the model.
            // The final argument forwards the serialized setting from the IsUnlocked group.
            if (_BindIsUnlocked)
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<System.Boolean>(this, this.BasePortal.IsUnlockedProperty, this.IsUnlockedChanged, this._IsUnlockedOnlyWhenChanged);
            }
        }

        /// <summary>
        /// VALUE CHANGED CALLBACK
        /// Called when the IsUnlocked, wrapped by IsUnlockedProperty, has been changed
        /// </summary>
        public virtual void IsUnlockedChanged(System.Boolean arg1)
        {

        }

        /// <summary>
        /// Executes the SetupNextLevel command on the view model
        /// </summary>
        public virtual void ExecuteSetupNextLevel()
        {
            this.BasePortal.SetupNextLevel.OnNext(new SetupNextLevelCommand()
            {
                Sender = this.BasePortal,
            });
        }

        /// <summary>
        /// Executes the SetupNextLevel command on the view model
        /// </summary>
        public virtual void ExecuteSetupNextLevel(SetupNextLevelCommand command)
        {
            // Any Sender the caller already set is overwritten, so the command always names this
            // view's model.
            command.Sender = this.BasePortal;
            this.BasePortal.SetupNextLevel.OnNext(command);
        }
    }
}
