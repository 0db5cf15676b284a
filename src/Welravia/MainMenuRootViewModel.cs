/*
 * Main menu root view model with two observable properties, a flag and the Type of the current
 * screen, plus one signal that carries a requested screen Type. Bind creates the signal and both
 * property wrappers, so all three are null until Bind runs, and the plain-value accessors would
 * throw a NullReferenceException before that. Read and Write persist only the flag; the current
 * screen type is not saved. FillCommands and FillProperties report the signal and both properties
 * to the framework. The concrete subclass adds only a constructor.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class MainMenuRootViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        private uFrame.MVVM.ViewModels.P<bool> _IsFirstMainMenuSinceLoginProperty;
        
        private uFrame.MVVM.ViewModels.P<System.Type> _CurrentScreenTypeProperty;
        
        /// <summary>
        /// Emits RequestMainMenuScreenCommand values whose Argument is the requested screen Type;
        /// stays null until Bind assigns it.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<RequestMainMenuScreenCommand> _RequestMainMenuScreen;
        
        public MainMenuRootViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<bool> IsFirstMainMenuSinceLoginProperty
        {
            get
            {
                return _IsFirstMainMenuSinceLoginProperty;
            }
            set
            {
                _IsFirstMainMenuSinceLoginProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<System.Type> CurrentScreenTypeProperty
        {
            get
            {
                return _CurrentScreenTypeProperty;
            }
            set
            {
                _CurrentScreenTypeProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes the Value of the wrapper rather than a field of its own, so the wrapper
        /// must already exist from Bind.
        /// </summary>
        public virtual bool IsFirstMainMenuSinceLogin
        {
            get
            {
                return this.IsFirstMainMenuSinceLoginProperty.Value;
            }
            set
            {
                this.IsFirstMainMenuSinceLoginProperty.Value = value;
            }
        }
        
        public virtual System.Type CurrentScreenType
        {
            get
            {
                return this.CurrentScreenTypeProperty.Value;
            }
            set
            {
                this.CurrentScreenTypeProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<RequestMainMenuScreenCommand> RequestMainMenuScreen
        {
            get
            {
                return _RequestMainMenuScreen;
            }
            set
            {
                _RequestMainMenuScreen = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // Each wrapper is created with this view model as its owner, and any earlier instance
            // is replaced.
            this.RequestMainMenuScreen = new uFrame.MVVM.ViewModels.Signal<RequestMainMenuScreenCommand>(this);
            // The name passed here is also the key that Read and Write use for the flag.
            this._IsFirstMainMenuSinceLoginProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsFirstMainMenuSinceLogin");
            this._CurrentScreenTypeProperty = new uFrame.MVVM.ViewModels.P<System.Type>(this, "CurrentScreenType");
        }

        /// <summary>
        /// Wraps the argument in a new command and pushes it through the signal. For example,
        /// passing typeof(MenuScreenViewModel) emits a command whose Argument is that type. This
        /// needs Bind to have run first.
        /// </summary>
        public virtual void ExecuteRequestMainMenuScreen(System.Type argument)
        {
            this.RequestMainMenuScreen.OnNext(new RequestMainMenuScreenCommand
            {
                    Argument = argument});
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Assigns through the IsFirstMainMenuSinceLogin setter, so Bind must run before Read
            // or the null wrapper throws.
            this.IsFirstMainMenuSinceLogin = stream.DeserializeBool("IsFirstMainMenuSinceLogin");
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Uses the same key as Read, so a written stream reads back into the same flag.
            stream.SerializeBool("IsFirstMainMenuSinceLogin", this.IsFirstMainMenuSinceLogin);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // The ParameterType matches the System.Type argument of ExecuteRequestMainMenuScreen.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("RequestMainMenuScreen", this.RequestMainMenuScreen)
                    {
                            ParameterType = typeof(System.Type)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The four flags are passed as false for both properties.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsFirstMainMenuSinceLoginProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._CurrentScreenTypeProperty, false, false, false, false));
        }
    }
    
    /// <summary>
    /// Concrete type that only forwards the event aggregator to the base.
    /// </summary>
    public class MainMenuRootViewModel : MainMenuRootViewModelBase
    {
        
        public MainMenuRootViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
