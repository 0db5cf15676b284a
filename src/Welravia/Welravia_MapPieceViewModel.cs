/*
 * Represents one selectable piece of the map. It holds five observable properties (whether the
 * player is here, its LevelGroup and WorldGroup, a binding-finished flag and an unlocked flag) and
 * a SelectMapPiece signal, all created in Bind. Read and Write persist every property and store
 * the two enum values as ints. A stream written by Write therefore restores the full piece state
 * through Read. FillProperties registers the two enum properties with a different third flag from
 * the three bools.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class MapPieceViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// These holders are null until Bind. Plain accessors such as IsPlayerHere dereference them
        /// and throw NullReferenceException before that.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<bool> _IsPlayerHereProperty;
        
        private uFrame.MVVM.ViewModels.P<LevelGroup> _LevelGroupProperty;
        
        private uFrame.MVVM.ViewModels.P<WorldGroup> _WorldGroupProperty;
        
        /// <summary>
        /// Stored and serialized like any other flag. Nothing in this class sets it, so its value
        /// comes only from callers or from Read.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<bool> _IsUFrameBindingFinishedProperty;
        
        private uFrame.MVVM.ViewModels.P<bool> _IsUnlockedProperty;
        
        private uFrame.MVVM.ViewModels.Signal<SelectMapPieceCommand> _SelectMapPiece;
        
        public MapPieceViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<bool> IsPlayerHereProperty
        {
            get
            {
                return _IsPlayerHereProperty;
            }
            set
            {
                _IsPlayerHereProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<LevelGroup> LevelGroupProperty
        {
            get
            {
                return _LevelGroupProperty;
            }
            set
            {
                _LevelGroupProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<WorldGroup> WorldGroupProperty
        {
            get
            {
                return _WorldGroupProperty;
            }
            set
            {
                _WorldGroupProperty = value;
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

        public virtual uFrame.MVVM.ViewModels.P<bool> IsUnlockedProperty
        {
            get
            {
                return _IsUnlockedProperty;
            }
            set
            {
                _IsUnlockedProperty = value;
            }
        }
        
        /// <summary>
        /// Each plain property reads and writes its holder's Value, so setting it changes the
        /// observable property.
        /// </summary>
        public virtual bool IsPlayerHere
        {
            get
            {
                return this.IsPlayerHereProperty.Value;
            }
            set
            {
                this.IsPlayerHereProperty.Value = value;
            }
        }
        
        public virtual LevelGroup LevelGroup
        {
            get
            {
                return this.LevelGroupProperty.Value;
            }
            set
            {
                this.LevelGroupProperty.Value = value;
            }
        }
        
        public virtual WorldGroup WorldGroup
        {
            get
            {
                return this.WorldGroupProperty.Value;
            }
            set
            {
                this.WorldGroupProperty.Value = value;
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

        public virtual uFrame.MVVM.ViewModels.Signal<SelectMapPieceCommand> SelectMapPiece
        {
            get
            {
                return _SelectMapPiece;
            }
            set
            {
                _SelectMapPiece = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // Rerunning Bind replaces the signal and every holder, discarding subscriptions on the
            // old instances.
            this.SelectMapPiece = new uFrame.MVVM.ViewModels.Signal<SelectMapPieceCommand>(this);
            this._IsPlayerHereProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsPlayerHere");
            this._LevelGroupProperty = new uFrame.MVVM.ViewModels.P<LevelGroup>(this, "LevelGroup");
            this._WorldGroupProperty = new uFrame.MVVM.ViewModels.P<WorldGroup>(this, "WorldGroup");
            this._IsUFrameBindingFinishedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUFrameBindingFinished");
            this._IsUnlockedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUnlocked");
        }

        /// <summary>
        /// Sends a new empty command each time; the command itself carries no data about which
        /// piece was chosen or its state.
        /// </summary>
        public virtual void ExecuteSelectMapPiece()
        {
            this.SelectMapPiece.OnNext(new SelectMapPieceCommand());
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            this.IsPlayerHere = stream.DeserializeBool("IsPlayerHere");
            // Enums come back through int casts. An int with no matching LevelGroup or WorldGroup
            // member still casts without error: a stored 99 gives (LevelGroup)99.
            this.LevelGroup = ((LevelGroup)(stream.DeserializeInt("LevelGroup")));
            this.WorldGroup = ((WorldGroup)(stream.DeserializeInt("WorldGroup")));
            this.IsUFrameBindingFinished = stream.DeserializeBool("IsUFrameBindingFinished");
            this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Key names here must match the keys Read asks for, one per property.
            stream.SerializeBool("IsPlayerHere", this.IsPlayerHere);
            // Enums are written as their underlying int values, so renumbering LevelGroup or
            // WorldGroup members changes what earlier saved data maps to.
            stream.SerializeInt("LevelGroup", ((int)(this.LevelGroup)));
            stream.SerializeInt("WorldGroup", ((int)(this.WorldGroup)));
            stream.SerializeBool("IsUFrameBindingFinished", this.IsUFrameBindingFinished);
            stream.SerializeBool("IsUnlocked", this.IsUnlocked);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType void matches ExecuteSelectMapPiece, which takes no argument.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SelectMapPiece", this.SelectMapPiece)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsPlayerHereProperty, false, false, false, false));
            // Only the two enum properties pass true as the third flag; the three bool properties
            // pass all four as false.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._LevelGroupProperty, false, false, true, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._WorldGroupProperty, false, false, true, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsUFrameBindingFinishedProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsUnlockedProperty, false, false, false, false));
        }
    }
    
    public class MapPieceViewModel : MapPieceViewModelBase
    {
        
        public MapPieceViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
