/*
 * Shared state for objects in the world: five reactive properties (name, localized name, a
 * binding-finished flag, status, type) and three command signals (setup with a GameObject,
 * refresh, set status). Bind builds all eight, and every accessor and Execute method uses them, so
 * Bind comes first. The Execute methods only push commands into signals, and subscribers do the
 * handling. Read and Write carry all five values under matching keys, storing both enums as ints.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class BaseObjectViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Backing field for the object's name. Like every P field here, it stays null until Bind.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<string> _NameProperty;
        
        private uFrame.MVVM.ViewModels.P<string> _LocalizedNameProperty;
        
        /// <summary>
        /// This flag is only stored, serialized and published here. Nothing in this class sets it.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<bool> _IsUFrameBindingFinishedProperty;
        
        private uFrame.MVVM.ViewModels.P<ObjectStatus> _ObjectStatusProperty;
        
        private uFrame.MVVM.ViewModels.P<ObjectType> _ObjectTypeProperty;
        
        /// <summary>
        /// Carries SetupObjectCommand instances, each holding a GameObject argument, to
        /// subscribers.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<SetupObjectCommand> _SetupObject;
        
        private uFrame.MVVM.ViewModels.Signal<RefreshCommand> _Refresh;
        
        private uFrame.MVVM.ViewModels.Signal<SetObjectStatusCommand> _SetObjectStatus;
        
        public BaseObjectViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<string> NameProperty
        {
            get
            {
                return _NameProperty;
            }
            set
            {
                _NameProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<string> LocalizedNameProperty
        {
            get
            {
                return _LocalizedNameProperty;
            }
            set
            {
                _LocalizedNameProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<bool> IsUFrameBindingFinishedProperty
        {
            get
            {
                return _IsUFrameBindingFinishedProperty;
            }
            set
            {
                _IsUFrameBindingFinishedProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<ObjectStatus> ObjectStatusProperty
        {
            get
            {
                return _ObjectStatusProperty;
            }
            set
            {
                _ObjectStatusProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<ObjectType> ObjectTypeProperty
        {
            get
            {
                return _ObjectTypeProperty;
            }
            set
            {
                _ObjectTypeProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes NameProperty.Value, so it throws NullReferenceException before Bind.
        /// After Bind it goes through the property's Value setter, which subscribers observe.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return this.NameProperty.Value;
            }
            set
            {
                this.NameProperty.Value = value;
            }
        }
        
        public virtual string LocalizedName
        {
            get
            {
                return this.LocalizedNameProperty.Value;
            }
            set
            {
                this.LocalizedNameProperty.Value = value;
            }
        }
        
        public virtual bool IsUFrameBindingFinished
        {
            get
            {
                return this.IsUFrameBindingFinishedProperty.Value;
            }
            set
            {
                this.IsUFrameBindingFinishedProperty.Value = value;
            }
        }
        
        public virtual ObjectStatus ObjectStatus
        {
            get
            {
                return this.ObjectStatusProperty.Value;
            }
            set
            {
                this.ObjectStatusProperty.Value = value;
            }
        }
        
        public virtual ObjectType ObjectType
        {
            get
            {
                return this.ObjectTypeProperty.Value;
            }
            set
            {
                this.ObjectTypeProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SetupObjectCommand> SetupObject
        {
            get
            {
                return _SetupObject;
            }
            set
            {
                _SetupObject = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<RefreshCommand> Refresh
        {
            get
            {
                return _Refresh;
            }
            set
            {
                _Refresh = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SetObjectStatusCommand> SetObjectStatus
        {
            get
            {
                return _SetObjectStatus;
            }
            set
            {
                _SetObjectStatus = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // The signals are assigned through the virtual setters, so a subclass that overrides
            // SetupObject, Refresh or SetObjectStatus receives them. The P fields below are
            // assigned directly instead.
            this.SetupObject = new uFrame.MVVM.ViewModels.Signal<SetupObjectCommand>(this);
            this.Refresh = new uFrame.MVVM.ViewModels.Signal<RefreshCommand>(this);
            this.SetObjectStatus = new uFrame.MVVM.ViewModels.Signal<SetObjectStatusCommand>(this);
            // Each name string is the one bindings use. For all five properties it is also the key
            // used in Read and Write.
            this._NameProperty = new uFrame.MVVM.ViewModels.P<string>(this, "Name");
            this._LocalizedNameProperty = new uFrame.MVVM.ViewModels.P<string>(this, "LocalizedName");
            this._IsUFrameBindingFinishedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUFrameBindingFinished");
            this._ObjectStatusProperty = new uFrame.MVVM.ViewModels.P<ObjectStatus>(this, "ObjectStatus");
            this._ObjectTypeProperty = new uFrame.MVVM.ViewModels.P<ObjectType>(this, "ObjectType");
        }

        public virtual void ExecuteSetupObject(GameObject argument)
        {
            // Builds a new command on each call and sets only Argument. This method does not set
            // Sender, unlike the trigger box components.
            this.SetupObject.OnNext(new SetupObjectCommand() { Argument = argument });
        }

        public virtual void ExecuteRefresh()
        {
            // Refresh takes no argument, so an empty command is sent.
            this.Refresh.OnNext(new RefreshCommand());
        }

        public virtual void ExecuteSetObjectStatus(ObjectStatus argument)
        {
            this.SetObjectStatus.OnNext(new SetObjectStatusCommand() { Argument = argument });
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            this.Name = stream.DeserializeString("Name");
            this.LocalizedName = stream.DeserializeString("LocalizedName");
            this.IsUFrameBindingFinished = stream.DeserializeBool("IsUFrameBindingFinished");
            // Both enum values are cast back from int without a range check. C# accepts any int
            // here, so a value outside the enum's members still loads.
            this.ObjectStatus = ((Welravia.ObjectStatus)(stream.DeserializeInt("ObjectStatus")));
            this.ObjectType = ((Welravia.ObjectType)(stream.DeserializeInt("ObjectType")));
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Values go out under the same keys Read uses, and the enums go out as ints so the
            // casts in Read can restore them. For example, an ObjectStatus whose underlying number
            // is 2 is written as 2 and read back as (ObjectStatus)2.
            stream.SerializeString("Name", this.Name);
            stream.SerializeString("LocalizedName", this.LocalizedName);
            stream.SerializeBool("IsUFrameBindingFinished", this.IsUFrameBindingFinished);
            stream.SerializeInt("ObjectStatus", ((int)(this.ObjectStatus)));
            stream.SerializeInt("ObjectType", ((int)(this.ObjectType)));
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType gives each command's argument type: GameObject for SetupObject, none
            // for Refresh, and ObjectStatus for SetObjectStatus. These match the Execute methods
            // above.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetupObject", this.SetupObject)
                    {
                            ParameterType = typeof(GameObject)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("Refresh", this.Refresh)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetObjectStatus", this.SetObjectStatus)
                    {
                            ParameterType = typeof(ObjectStatus)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._NameProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._LocalizedNameProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsUFrameBindingFinishedProperty, false, false, false, false));
            // The third flag is set only for the two enum-typed properties, status and type. The
            // string and bool properties pass all flags false.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._ObjectStatusProperty, false, false, true, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._ObjectTypeProperty, false, false, true, false));
        }
    }
    
    /// <summary>
    /// Only passes the aggregator on. BaseItemViewModelBase derives from this class.
    /// </summary>
    public class BaseObjectViewModel : BaseObjectViewModelBase
    {
        
        public BaseObjectViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
