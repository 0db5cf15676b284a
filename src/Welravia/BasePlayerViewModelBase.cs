/*
 * Defines the player view model: four reactive properties, two command signals, save and load of
 * three of those properties, and a computed IsControllable derived from the two block flags. Bind
 * must run before any property or signal is used, because the P<> and Signal<> fields stay null
 * until it creates them. Bind finishes by calling ResetIsControllable, which ties IsControllable
 * to ComputeIsControllable, with BlockControl and ForceBlockControl as its dependents.
 * BasePlayerViewModel supplies the actual rule; the base version returns false.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using System;
using System.Linq;
using Welravia;
using System.Collections.Generic;


namespace Welravia
{
    
    public class BasePlayerViewModelBase : BaseCharacterViewModel
    {
        
        
        /// <summary>
        /// Backing property for the computed value; Read and Write leave it out because it is
        /// derived from the two block flags rather than stored.
        /// </summary>
        protected uFrame.MVVM.ViewModels.P<bool> _IsControllableProperty;
        
        protected uFrame.MVVM.ViewModels.P<Welravia.FellowName> _CharacterTypeProperty;
        
        protected uFrame.MVVM.ViewModels.P<bool> _BlockControlProperty;
        
        protected uFrame.MVVM.ViewModels.P<bool> _ForceBlockControlProperty;

        public BasePlayerViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual uFrame.MVVM.ViewModels.P<bool> IsControllableProperty
        {
            get
            {
                return _IsControllableProperty;
            }
            set
            {
                this._IsControllableProperty = value;
            }
        }
        
        public virtual uFrame.MVVM.ViewModels.P<Welravia.FellowName> CharacterTypeProperty
        {
            get
            {
                return _CharacterTypeProperty;
            }
            set
            {
                this._CharacterTypeProperty = value;
            }
        }
        
        public virtual uFrame.MVVM.ViewModels.P<bool> BlockControlProperty
        {
            get
            {
                return _BlockControlProperty;
            }
            set
            {
                this._BlockControlProperty = value;
            }
        }
        
        public virtual uFrame.MVVM.ViewModels.P<bool> ForceBlockControlProperty
        {
            get
            {
                return _ForceBlockControlProperty;
            }
            set
            {
                this._ForceBlockControlProperty = value;
            }
        }
        
        public virtual bool IsControllable
        {
            get
            {
                // These wrapper properties dereference the P<> fields, so reading one before Bind
                // has created its field throws NullReferenceException.
                return this.IsControllableProperty.Value;
            }
            set
            {
                this.IsControllableProperty.Value = value;
            }
        }
        
        public virtual Welravia.FellowName CharacterType
        {
            get
            {
                return this.CharacterTypeProperty.Value;
            }
            set
            {
                this.CharacterTypeProperty.Value = value;
            }
        }
        
        public virtual bool BlockControl
        {
            get
            {
                return this.BlockControlProperty.Value;
            }
            set
            {
                this.BlockControlProperty.Value = value;
            }
        }
        
        public virtual bool ForceBlockControl
        {
            get
            {
                return this.ForceBlockControlProperty.Value;
            }
            set
            {
                this.ForceBlockControlProperty.Value = value;
            }
        }
        protected uFrame.MVVM.ViewModels.Signal<SetPlayerCharacterTypeCommand> _SetPlayerCharacterType;
        public virtual uFrame.MVVM.ViewModels.Signal<SetPlayerCharacterTypeCommand> SetPlayerCharacterType
        {
            get
            {
                return _SetPlayerCharacterType;
            }
            set
            {
                _SetPlayerCharacterType = value;
            }
        }
        
        protected uFrame.MVVM.ViewModels.Signal<SetObjectStatusWithEffectCommand> _SetObjectStatusWithEffect;
        
        public virtual uFrame.MVVM.ViewModels.Signal<SetObjectStatusWithEffectCommand> SetObjectStatusWithEffect
        {
            get
            {
                return _SetObjectStatusWithEffect;
            }
            set
            {
                _SetObjectStatusWithEffect = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Signals are created before the properties. Among these assignments, what matters is
            // that ResetIsControllable runs only after all four properties exist.
            this.SetPlayerCharacterType = new uFrame.MVVM.ViewModels.Signal<SetPlayerCharacterTypeCommand>(this);
            SetObjectStatusWithEffect = new uFrame.MVVM.ViewModels.Signal<SetObjectStatusWithEffectCommand>(this);
            this._IsControllableProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsControllable");
            this._CharacterTypeProperty = new uFrame.MVVM.ViewModels.P<Welravia.FellowName>(this, "CharacterType");
            this._BlockControlProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "BlockControl");
            this._ForceBlockControlProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "ForceBlockControl");
            // Must stay last: ToComputed needs _IsControllableProperty and both dependents, which
            // are null until the lines above assign them.
            this.ResetIsControllable();
        }
        
        public virtual void ExecuteSetObjectStatusWithEffect(ObjectStatus argument)
        {
            // Wraps a bare status in a new command and pushes it, e.g.
            // ExecuteSetObjectStatusWithEffect(s) emits a command whose Argument is s.
            SetObjectStatusWithEffect.OnNext(new SetObjectStatusWithEffectCommand() {Argument = argument});
        }
        
        public virtual void Execute(SetPlayerCharacterTypeCommand argument)
        {
            SetPlayerCharacterType.OnNext(argument);
        }
        
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // The enum travels as its integer value under the key CharacterType, so reordering
            // FellowName members would change which member old saved data maps to.
            this.CharacterType = ((Welravia.FellowName)(stream.DeserializeInt("CharacterType")));
            this.BlockControl = stream.DeserializeBool("BlockControl");
            this.ForceBlockControl = stream.DeserializeBool("ForceBlockControl");
        }
        
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Write uses the same three keys and types as Read. IsControllable is not stored,
            // since it is recalculated from the two flags.
            stream.SerializeInt("CharacterType", ((int)(this.CharacterType)));
            stream.SerializeBool("BlockControl", this.BlockControl);
            stream.SerializeBool("ForceBlockControl", this.ForceBlockControl);
        }
        
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("SetPlayerCharacterType", this.SetPlayerCharacterType){ParameterType = typeof(Welravia.SetPlayerCharacterTypeCommand)});
            list.Add(new ViewModelCommandInfo("SetObjectStatusWithEffect", this.SetObjectStatusWithEffect){ParameterType = typeof(Welravia.ObjectStatus)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // IsControllable is the only entry here registered with the last flag true, and
            // CharacterType is the only one with the fourth flag true.
            list.Add(new ViewModelPropertyInfo(this._IsControllableProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._CharacterTypeProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._BlockControlProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._ForceBlockControlProperty, false, false, false, false));
        }

        protected System.IDisposable _IsControllableDisposable;

        /// <summary>
        /// Lists the properties whose changes feed the computation. A subclass that adds a new
        /// input to ComputeIsControllable must also yield it here, or the computed value will not
        /// follow that input.
        /// </summary>
        public virtual IEnumerable<IObservableProperty> GetIsControllableDependents()
        {
            yield return ForceBlockControlProperty;
            yield return BlockControlProperty;
        }

        public virtual void ResetIsControllable()
        {
            // Disposing the previous computed link first keeps repeated calls from leaving two
            // subscriptions writing to the same property.
            if (_IsControllableDisposable != null)
            {
                _IsControllableDisposable.Dispose();
            }

            // DisposeWith(this) ties the new link's lifetime to the view model, and the handle is
            // also kept so the next reset can end it early.
            _IsControllableDisposable = _IsControllableProperty.ToComputed(ComputeIsControllable,
                GetIsControllableDependents().ToArray()).DisposeWith(this);
        }

        public virtual bool ComputeIsControllable()
        {
            // Base default: the player is not controllable unless a subclass overrides this.
            return false;
        }
    }
    
    public class BasePlayerViewModel : BasePlayerViewModelBase
    {
        public BasePlayerViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override bool ComputeIsControllable()
        {
            // Controllable only when neither flag is set: BlockControl=false and
            // ForceBlockControl=false give true, while ForceBlockControl=true alone is enough to
            // give false.
            return !BlockControl && !ForceBlockControl;
        }
    }
}
