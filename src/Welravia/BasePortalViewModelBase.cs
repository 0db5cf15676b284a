/*
 * Defines the portal view model: three reactive properties for type, lock state and a level
 * parameter, a collection of LevelInfo entries, and a SetupNextLevel signal. Bind creates every
 * property, the collection and the signal, so none of them may be read before it runs. Read and
 * Write persist Type, IsUnlocked and LevelParameter under matching keys, and NextLevelCollections
 * is neither written nor read by them. FillCommands and FillProperties register these members on
 * top of the ones from BaseObjectViewModel.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using System;
using Welravia;
using System.Collections.Generic;


namespace Welravia
{
    
    public class BasePortalViewModelBase : BaseObjectViewModel
    {
        
        
        protected uFrame.MVVM.ViewModels.P<Welravia.PortalType> _TypeProperty;
        
        protected uFrame.MVVM.ViewModels.P<bool> _IsUnlockedProperty;
        
        protected uFrame.MVVM.ViewModels.P<string> _LevelParameterProperty;
        
        /// <summary>
        /// Holds LevelInfo models. Unlike the P&lt;&gt; fields it has no Value wrapper and is
        /// exposed only as the collection itself.
        /// </summary>
        protected uFrame.MVVM.ViewModels.ModelCollection<Welravia.LevelInfo> _NextLevelCollections;

        public BasePortalViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual uFrame.MVVM.ViewModels.P<Welravia.PortalType> TypeProperty
        {
            get
            {
                return _TypeProperty;
            }
            set
            {
                this._TypeProperty = value;
            }
        }
        
        public virtual uFrame.MVVM.ViewModels.P<bool> IsUnlockedProperty
        {
            get
            {
                return _IsUnlockedProperty;
            }
            set
            {
                this._IsUnlockedProperty = value;
            }
        }
        
        public virtual uFrame.MVVM.ViewModels.P<string> LevelParameterProperty
        {
            get
            {
                return _LevelParameterProperty;
            }
            set
            {
                this._LevelParameterProperty = value;
            }
        }
        
        /// <summary>
        /// Getter and setter go through TypeProperty, so they throw NullReferenceException if used
        /// before Bind has created it; the same holds for IsUnlocked and LevelParameter.
        /// </summary>
        public virtual Welravia.PortalType Type
        {
            get
            {
                return this.TypeProperty.Value;
            }
            set
            {
                this.TypeProperty.Value = value;
            }
        }
        
        public virtual bool IsUnlocked
        {
            get
            {
                return this.IsUnlockedProperty.Value;
            }
            set
            {
                this.IsUnlockedProperty.Value = value;
            }
        }
        
        public virtual string LevelParameter
        {
            get
            {
                return this.LevelParameterProperty.Value;
            }
            set
            {
                this.LevelParameterProperty.Value = value;
            }
        }
        
        public virtual uFrame.MVVM.ViewModels.ModelCollection<Welravia.LevelInfo> NextLevelCollections
        {
            get
            {
                return _NextLevelCollections;
            }
            set
            {
                this._NextLevelCollections = value;
            }
        }
        /// <summary>
        /// Signal for next-level setup; ExecuteSetupNextLevel below sends a fresh, empty command
        /// through it.
        /// </summary>
        protected uFrame.MVVM.ViewModels.Signal<SetupNextLevelCommand> _SetupNextLevel;
        public virtual uFrame.MVVM.ViewModels.Signal<SetupNextLevelCommand> SetupNextLevel
        {
            get
            {
                return _SetupNextLevel;
            }
            set
            {
                _SetupNextLevel = value;
            }
        }
        
        public override void Bind()
        {
            // base.Bind runs first, so the object-level properties and signals exist before the
            // portal members are added.
            base.Bind();
            this.SetupNextLevel = new uFrame.MVVM.ViewModels.Signal<SetupNextLevelCommand>(this);
            this._TypeProperty = new uFrame.MVVM.ViewModels.P<Welravia.PortalType>(this, "Type");
            this._IsUnlockedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUnlocked");
            this._LevelParameterProperty = new uFrame.MVVM.ViewModels.P<string>(this, "LevelParameter");
            // Every call to Bind replaces these instances, so anything still holding an earlier
            // property or collection keeps observing the replaced one.
            this._NextLevelCollections = new uFrame.MVVM.ViewModels.ModelCollection<Welravia.LevelInfo>(this, "NextLevelCollections");
        }
        
        public virtual void ExecuteSetupNextLevel()
        {
            // Each call allocates a new command, so observers never share one instance between
            // calls.
            SetupNextLevel.OnNext(new SetupNextLevelCommand());
        }
        
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // The enum is stored as its integer, e.g. a PortalType whose underlying value is 2 is
            // written as 2 and cast back on load, so renumbering the enum changes what saved
            // portals load as.
            this.Type = ((Welravia.PortalType)(stream.DeserializeInt("Type")));
            this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
            this.LevelParameter = stream.DeserializeString("LevelParameter");
        }
        
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeInt("Type", ((int)(this.Type)));
            stream.SerializeBool("IsUnlocked", this.IsUnlocked);
            // LevelParameter is saved as a plain string under its own key, and Read restores it
            // with DeserializeString under the same key.
            stream.SerializeString("LevelParameter", this.LevelParameter);
        }
        
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType is void because SetupNextLevel takes no argument, matching the
            // parameterless ExecuteSetupNextLevel.
            list.Add(new ViewModelCommandInfo("SetupNextLevel", this.SetupNextLevel){ParameterType = typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._TypeProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._IsUnlockedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._LevelParameterProperty, false, false, false, false));
            // The collection is the only entry in this list registered with the second flag true,
            // while Type is the only one with the fourth flag true.
            list.Add(new ViewModelPropertyInfo(this._NextLevelCollections, false, true, false, false));
        }
    }
    
    public class BasePortalViewModel : BasePortalViewModelBase
    {
        /// <summary>
        /// Concrete portal model. It adds nothing, so all behaviour comes from
        /// BasePortalViewModelBase and its base.
        /// </summary>
        public BasePortalViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
