/*
 * Holds the conversation state of a view model: the current ConversationInfo, a flag derived from
 * it, references to a quest manager and a direction manager view model, and three command signals
 * that carry conversation requests to their subscribers. Bind must run first, because it creates
 * every property and signal object that the accessors and Execute methods go through. After Bind,
 * the flag is recomputed from CurConversationInfo through the computation set up in
 * ResetIsOnConversation. The subclass supplies the rule for the flag, which is true whenever an
 * info is present. Read and Write persist only the two manager references, and only under deep
 * serialization.
 */
namespace Welravia
{
    using System.Linq;
    using uFrame.MVVM;
    
    
    public class ConversationManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Handle of the current computed binding for the flag. ResetIsOnConversation keeps it so
        /// it can dispose the old computation before building a new one. It is null until the first
        /// reset.
        /// </summary>
        private System.IDisposable _IsOnConversationDisposable;
        
        /// <summary>
        /// This and the other property backing fields stay null until Bind assigns them. Until then
        /// the typed accessors such as IsOnConversation dereference null and throw
        /// NullReferenceException.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<bool> _IsOnConversationProperty;
        
        private uFrame.MVVM.ViewModels.P<ConversationInfo> _CurConversationInfoProperty;
        
        private uFrame.MVVM.ViewModels.P<QuestManagerViewModel> _QuestManagerProperty;
        
        private uFrame.MVVM.ViewModels.P<DirectionManagerViewModel> _DirectionManagerProperty;
        
        /// <summary>
        /// Command signals. Each Execute method builds its command and pushes it through the
        /// matching signal with OnNext.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<SetupConversationDataCommand> _SetupConversationData;
        
        private uFrame.MVVM.ViewModels.Signal<ResetAllConversationDataCommand> _ResetAllConversationData;
        
        private uFrame.MVVM.ViewModels.Signal<ResetConversationDataCommand> _ResetConversationData;
        
        public ConversationManagerViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Event condition to indicate event is in process
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsOnConversationProperty
        {
            get
            {
                return _IsOnConversationProperty;
            }
            set
            {
                // Replacing the property object here does not move the computation. ToComputed was
                // called on the instance that existed at the last ResetIsOnConversation, so call
                // that method again after a swap.
                _IsOnConversationProperty = value;
            }
        }

        /// <summary>
        /// Current conversation event info
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<ConversationInfo> CurConversationInfoProperty
        {
            get
            {
                return _CurConversationInfoProperty;
            }
            set
            {
                // Swapping this object leaves the flag's computation watching the previous
                // instance. The dependents array was filled from this getter at reset time.
                _CurConversationInfoProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<QuestManagerViewModel> QuestManagerProperty
        {
            get
            {
                return _QuestManagerProperty;
            }
            set
            {
                _QuestManagerProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<DirectionManagerViewModel> DirectionManagerProperty
        {
            get
            {
                return _DirectionManagerProperty;
            }
            set
            {
                _DirectionManagerProperty = value;
            }
        }
        
        /// <summary>
        /// Event condition to indicate event is in process
        /// </summary>
        public virtual bool IsOnConversation
        {
            get
            {
                return this.IsOnConversationProperty.Value;
            }
            set
            {
                this.IsOnConversationProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Current conversation event info
        /// </summary>
        public virtual ConversationInfo CurConversationInfo
        {
            get
            {
                return this.CurConversationInfoProperty.Value;
            }
            set
            {
                // Setting this drives the derived flag. After Bind, a non-null info makes
                // IsOnConversation true and null makes it false.
                this.CurConversationInfoProperty.Value = value;
            }
        }
        
        public virtual QuestManagerViewModel QuestManager
        {
            get
            {
                return this.QuestManagerProperty.Value;
            }
            set
            {
                this.QuestManagerProperty.Value = value;
            }
        }
        
        public virtual DirectionManagerViewModel DirectionManager
        {
            get
            {
                return this.DirectionManagerProperty.Value;
            }
            set
            {
                this.DirectionManagerProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SetupConversationDataCommand> SetupConversationData
        {
            get
            {
                return _SetupConversationData;
            }
            set
            {
                _SetupConversationData = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ResetAllConversationDataCommand> ResetAllConversationData
        {
            get
            {
                return _ResetAllConversationData;
            }
            set
            {
                _ResetAllConversationData = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ResetConversationDataCommand> ResetConversationData
        {
            get
            {
                return _ResetConversationData;
            }
            set
            {
                _ResetConversationData = value;
            }
        }

        /// <summary>
        /// Creates every signal and property object. It must run before any accessor, Execute,
        /// FillCommands or FillProperties call that reads them.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            // The signals and properties only have to exist before the reset at the end. Their
            // order among themselves does not matter to the code shown.
            this.SetupConversationData = new uFrame.MVVM.ViewModels.Signal<SetupConversationDataCommand>(this);
            this.ResetAllConversationData = new uFrame.MVVM.ViewModels.Signal<ResetAllConversationDataCommand>(this);
            this.ResetConversationData = new uFrame.MVVM.ViewModels.Signal<ResetConversationDataCommand>(this);
            this._IsOnConversationProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsOnConversation");
            this._CurConversationInfoProperty = new uFrame.MVVM.ViewModels.P<ConversationInfo>(this, "CurConversationInfo");
            this._QuestManagerProperty = new uFrame.MVVM.ViewModels.P<QuestManagerViewModel>(this, "QuestManager");
            this._DirectionManagerProperty = new uFrame.MVVM.ViewModels.P<DirectionManagerViewModel>(this, "DirectionManager");
            // This call is last on purpose. The reset reads _IsOnConversationProperty and
            // CurConversationInfoProperty, which would still be null if it ran earlier.
            this.ResetIsOnConversation();
        }

        /// <summary>
        /// Wraps the info in a new command so subscribers of SetupConversationData receive it. This
        /// method does not itself set CurConversationInfo.
        /// </summary>
        public virtual void ExecuteSetupConversationData(ConversationInfo argument)
        {
            this.SetupConversationData.OnNext(new SetupConversationDataCommand
            {
                    Argument = argument});
        }

        /// <summary>
        /// Sends an argument-free command, which matches the void parameter type registered in
        /// FillCommands.
        /// </summary>
        public virtual void ExecuteResetAllConversationData()
        {
            this.ResetAllConversationData.OnNext(new ResetAllConversationDataCommand());
        }

        public virtual void ExecuteResetConversationData()
        {
            this.ResetConversationData.OnNext(new ResetConversationDataCommand());
        }

        /// <summary>
        /// Restores only the two manager references. IsOnConversation and CurConversationInfo keep
        /// whatever values they already had.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Both checks test the same flag. Without deep serialization the references are left
            // untouched.
            if (stream.DeepSerialize)
            {
                this.QuestManager = stream.DeserializeObject<QuestManagerViewModel>("QuestManager");
            }
            if (stream.DeepSerialize)
            {
                this.DirectionManager = stream.DeserializeObject<DirectionManagerViewModel>("DirectionManager");
            }
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                // The keys written here must stay equal to the ones Read uses, or a saved object
                // is not matched back to its property.
                stream.SerializeObject("QuestManager", this.QuestManager);
            }
            if (stream.DeepSerialize)
            {
                stream.SerializeObject("DirectionManager", this.DirectionManager);
            }
        }

        /// <summary>
        /// Registers the three signals by name, with ConversationInfo as the argument type for
        /// setup and void for the two resets. If this runs before Bind, the signal values passed in
        /// are null.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetupConversationData", this.SetupConversationData)
                    {
                            ParameterType = typeof(ConversationInfo)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetAllConversationData", this.ResetAllConversationData)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetConversationData", this.ResetConversationData)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Only the computed flag sets the last flag argument, and only the two view model
            // references set the first one. The remaining entries pass false.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsOnConversationProperty, false, false, false, true));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._CurConversationInfoProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._QuestManagerProperty, true, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._DirectionManagerProperty, true, false, false, false));
        }

        /// <summary>
        /// Lazy iterator naming what the flag depends on. ResetIsOnConversation copies it into an
        /// array at reset time, so an override that adds properties takes effect on the next reset.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetIsOnConversationDependents()
        {
            yield return this.CurConversationInfoProperty;
            yield break;
        }
        
        /// <summary>
        /// Regenerates the computed properties.
        /// </summary>
        public virtual void ResetIsOnConversation()
        {
            // The first call, from Bind, finds null here. Later calls release the previous
            // computation before a new one is attached.
            if ((this._IsOnConversationDisposable != null))
            {
                this._IsOnConversationDisposable.Dispose();
            }
            // Links the flag to ComputeIsOnConversation over the dependents array.
            // DisposeWith(this) ties the returned handle to this view model so it is also released
            // with it.
            this._IsOnConversationDisposable = this._IsOnConversationProperty.ToComputed(this.ComputeIsOnConversation, this.GetIsOnConversationDependents().ToArray()).DisposeWith(this);
        }
        
        /// <summary>
        /// The base rule always yields false. The subclass replaces it.
        /// </summary>
        public virtual bool ComputeIsOnConversation()
        {
            return default(bool);
        }
    }
    
    /// <summary>
    /// Concrete view model that only defines the rule for deriving the flag.
    /// </summary>
    public class ConversationManagerViewModel : ConversationManagerViewModelBase
    {
        
        public ConversationManagerViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Event condition to indicate event is in process
        /// </summary>
        public override bool ComputeIsOnConversation()
        {
            // Example: set CurConversationInfo to an info and the recomputed flag is true. Set it
            // back to null and the flag becomes false.
            return this.CurConversationInfo != null;
        }
    }
}
