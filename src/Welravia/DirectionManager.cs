/*
 * Tracks a "direction" event for a view model: the current EventDetailInfo, a flag derived from
 * it, and four command signals for setup, completion, reset and refresh. Bind creates every
 * property and signal object and then builds the flag's computation, so it must precede any other
 * use. The subclass defines the flag as true whenever CurDirectionInfo is not null. Nothing beyond
 * the base class is serialized, so the current info and flag are not saved or restored by this
 * class.
 */
namespace Welravia
{
    using System.Linq;
    using uFrame.MVVM;
    
    
    public class DirectionManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Handle of the live computation behind IsOnDirection. It stays null until Bind's first
        /// reset and is disposed on each later reset.
        /// </summary>
        private System.IDisposable _IsOnDirectionDisposable;
        
        /// <summary>
        /// Null until Bind. The typed accessors IsOnDirection and CurDirectionInfo throw
        /// NullReferenceException if used earlier.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<bool> _IsOnDirectionProperty;
        
        private uFrame.MVVM.ViewModels.P<EventDetailInfo> _CurDirectionInfoProperty;
        
        /// <summary>
        /// Four signals. SetupDirection and RefreshDirection carry an EventDetailInfo, and
        /// CompleteDirection and ResetDirection carry none.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<SetupDirectionCommand> _SetupDirection;
        
        private uFrame.MVVM.ViewModels.Signal<CompleteDirectionCommand> _CompleteDirection;
        
        private uFrame.MVVM.ViewModels.Signal<ResetDirectionCommand> _ResetDirection;
        
        private uFrame.MVVM.ViewModels.Signal<RefreshDirectionCommand> _RefreshDirection;
        
        public DirectionManagerViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Event condition to indicate event is in process
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsOnDirectionProperty
        {
            get
            {
                return _IsOnDirectionProperty;
            }
            set
            {
                // Assigning a new object here leaves the computation attached to the old one until
                // ResetIsOnDirection runs again.
                _IsOnDirectionProperty = value;
            }
        }

        /// <summary>
        /// Current direction event info
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<EventDetailInfo> CurDirectionInfoProperty
        {
            get
            {
                return _CurDirectionInfoProperty;
            }
            set
            {
                // The flag's computation captured the instance present at the last reset. A
                // replacement is not watched until ResetIsOnDirection is called.
                _CurDirectionInfoProperty = value;
            }
        }
        
        /// <summary>
        /// Event condition to indicate event is in process
        /// </summary>
        public virtual bool IsOnDirection
        {
            get
            {
                return this.IsOnDirectionProperty.Value;
            }
            set
            {
                this.IsOnDirectionProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Current direction event info
        /// </summary>
        public virtual EventDetailInfo CurDirectionInfo
        {
            get
            {
                return this.CurDirectionInfoProperty.Value;
            }
            set
            {
                // After Bind, setting a non-null info here makes IsOnDirection true, and setting
                // null makes it false.
                this.CurDirectionInfoProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SetupDirectionCommand> SetupDirection
        {
            get
            {
                return _SetupDirection;
            }
            set
            {
                _SetupDirection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<CompleteDirectionCommand> CompleteDirection
        {
            get
            {
                return _CompleteDirection;
            }
            set
            {
                _CompleteDirection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ResetDirectionCommand> ResetDirection
        {
            get
            {
                return _ResetDirection;
            }
            set
            {
                _ResetDirection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<RefreshDirectionCommand> RefreshDirection
        {
            get
            {
                return _RefreshDirection;
            }
            set
            {
                _RefreshDirection = value;
            }
        }

        /// <summary>
        /// Builds the signals, then the two properties, and finally the computation that needs both
        /// properties to exist.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.SetupDirection = new uFrame.MVVM.ViewModels.Signal<SetupDirectionCommand>(this);
            this.CompleteDirection = new uFrame.MVVM.ViewModels.Signal<CompleteDirectionCommand>(this);
            this.ResetDirection = new uFrame.MVVM.ViewModels.Signal<ResetDirectionCommand>(this);
            this.RefreshDirection = new uFrame.MVVM.ViewModels.Signal<RefreshDirectionCommand>(this);
            this._IsOnDirectionProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsOnDirection");
            this._CurDirectionInfoProperty = new uFrame.MVVM.ViewModels.P<EventDetailInfo>(this, "CurDirectionInfo");
            // Must follow the property creation above. The reset dereferences
            // _IsOnDirectionProperty and reads CurDirectionInfoProperty through
            // GetIsOnDirectionDependents.
            this.ResetIsOnDirection();
        }

        /// <summary>
        /// Only publishes a command holding the info. CurDirectionInfo is not changed here.
        /// </summary>
        public virtual void ExecuteSetupDirection(EventDetailInfo argument)
        {
            this.SetupDirection.OnNext(new SetupDirectionCommand
            {
                    Argument = argument});
        }

        /// <summary>
        /// Publishes an empty command. No argument is expected, matching the void type in
        /// FillCommands.
        /// </summary>
        public virtual void ExecuteCompleteDirection()
        {
            this.CompleteDirection.OnNext(new CompleteDirectionCommand());
        }

        public virtual void ExecuteResetDirection()
        {
            this.ResetDirection.OnNext(new ResetDirectionCommand());
        }

        /// <summary>
        /// Builds a separate command type from setup even though both carry the same
        /// EventDetailInfo, so subscribers can tell a refresh from a setup.
        /// </summary>
        public virtual void ExecuteRefreshDirection(EventDetailInfo argument)
        {
            this.RefreshDirection.OnNext(new RefreshDirectionCommand
            {
                    Argument = argument});
        }

        /// <summary>
        /// Adds nothing to the base read, so CurDirectionInfo and IsOnDirection are not restored
        /// from a stream.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
        }

        /// <summary>
        /// Registers the four signals under their names with their argument types. These entries
        /// must match the signals created in Bind.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetupDirection", this.SetupDirection)
                    {
                            ParameterType = typeof(EventDetailInfo)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("CompleteDirection", this.CompleteDirection)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetDirection", this.ResetDirection)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("RefreshDirection", this.RefreshDirection)
                    {
                            ParameterType = typeof(EventDetailInfo)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The computed flag is the only entry here with the last flag argument set.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsOnDirectionProperty, false, false, false, true));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._CurDirectionInfoProperty, false, false, false, false));
        }

        /// <summary>
        /// Lazily yields the single dependent. The reset turns it into an array, so overrides that
        /// add dependents apply from the next reset onward.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetIsOnDirectionDependents()
        {
            yield return this.CurDirectionInfoProperty;
            yield break;
        }
        
        /// <summary>
        /// Regenerates the computed properties.
        /// </summary>
        public virtual void ResetIsOnDirection()
        {
            // Skipped on the first call from Bind. Later calls free the old computation before
            // attaching a new one.
            if ((this._IsOnDirectionDisposable != null))
            {
                this._IsOnDirectionDisposable.Dispose();
            }
            // DisposeWith(this) ties the new handle to this view model's lifetime, in addition to
            // the explicit disposal above.
            this._IsOnDirectionDisposable = this._IsOnDirectionProperty.ToComputed(this.ComputeIsOnDirection, this.GetIsOnDirectionDependents().ToArray()).DisposeWith(this);
        }
        
        /// <summary>
        /// Default rule, which always returns false. DirectionManagerViewModel overrides it.
        /// </summary>
        public virtual bool ComputeIsOnDirection()
        {
            return default(bool);
        }
    }
    
    public class DirectionManagerViewModel : DirectionManagerViewModelBase
    {
        
        public DirectionManagerViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Event condition to indicate event is in process
        /// </summary>
        public override bool ComputeIsOnDirection()
        {
            // Example: a non-null CurDirectionInfo yields true, and null yields false.
            return this.CurDirectionInfo != null;
        }
    }
}
