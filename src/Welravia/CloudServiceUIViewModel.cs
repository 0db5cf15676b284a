/*
 * View model for the cloud service popup, adding two reactive enum properties, SyncResult and
 * SyncMode, and four command signals: Synchronise, DeleteInCloud, BackupToCloud and
 * RestoreFromCloud. Each Execute method builds a fresh command and pushes it into its signal with
 * OnNext, and whatever subscribes to that signal handles it. Synchronise is the only command with
 * an argument, a SyncMode. Bind must run before any member is used, since it creates every signal
 * and property. Both enums are saved as ints after the base fields and read back the same way.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class CloudServiceUIViewModelBase : BasePopupUIViewModel
    {
        
        /// <summary>
        /// Null until Bind runs; the SyncResult getter and setter throw before then.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<SyncResult> _SyncResultProperty;
        
        private uFrame.MVVM.ViewModels.P<SyncMode> _SyncModeProperty;
        
        /// <summary>
        /// Exposed through a public setter, so the signal can be swapped, but Bind overwrites
        /// whatever was set before it.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<SynchroniseCommand> _Synchronise;
        
        private uFrame.MVVM.ViewModels.Signal<DeleteInCloudCommand> _DeleteInCloud;
        
        private uFrame.MVVM.ViewModels.Signal<BackupToCloudCommand> _BackupToCloud;
        
        private uFrame.MVVM.ViewModels.Signal<RestoreFromCloudCommand> _RestoreFromCloud;
        
        public CloudServiceUIViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<SyncResult> SyncResultProperty
        {
            get
            {
                return _SyncResultProperty;
            }
            set
            {
                _SyncResultProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<SyncMode> SyncModeProperty
        {
            get
            {
                return _SyncModeProperty;
            }
            set
            {
                _SyncModeProperty = value;
            }
        }
        
        public virtual SyncResult SyncResult
        {
            get
            {
                return this.SyncResultProperty.Value;
            }
            set
            {
                this.SyncResultProperty.Value = value;
            }
        }
        
        public virtual SyncMode SyncMode
        {
            get
            {
                return this.SyncModeProperty.Value;
            }
            set
            {
                this.SyncModeProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SynchroniseCommand> Synchronise
        {
            get
            {
                return _Synchronise;
            }
            set
            {
                _Synchronise = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<DeleteInCloudCommand> DeleteInCloud
        {
            get
            {
                return _DeleteInCloud;
            }
            set
            {
                _DeleteInCloud = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<BackupToCloudCommand> BackupToCloud
        {
            get
            {
                return _BackupToCloud;
            }
            set
            {
                _BackupToCloud = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<RestoreFromCloudCommand> RestoreFromCloud
        {
            get
            {
                return _RestoreFromCloud;
            }
            set
            {
                _RestoreFromCloud = value;
            }
        }

        /// <summary>
        /// Calling Bind again makes new signals and properties, so subscriptions held on the
        /// earlier instances no longer see anything pushed through the new ones.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.Synchronise = new uFrame.MVVM.ViewModels.Signal<SynchroniseCommand>(this);
            this.DeleteInCloud = new uFrame.MVVM.ViewModels.Signal<DeleteInCloudCommand>(this);
            this.BackupToCloud = new uFrame.MVVM.ViewModels.Signal<BackupToCloudCommand>(this);
            this.RestoreFromCloud = new uFrame.MVVM.ViewModels.Signal<RestoreFromCloudCommand>(this);
            // Created after base.Bind, so the popup base's PopupType already exists by the time
            // these are made.
            this._SyncResultProperty = new uFrame.MVVM.ViewModels.P<SyncResult>(this, "SyncResult");
            this._SyncModeProperty = new uFrame.MVVM.ViewModels.P<SyncMode>(this, "SyncMode");
        }

        /// <summary>
        /// Only Argument is filled, so the command has no Sender, unlike the BasePlayer view
        /// components, which set one on every command.
        /// </summary>
        public virtual void ExecuteSynchronise(SyncMode argument)
        {
            // For example, CloudServiceUIView calls this with SyncMode.None each time it becomes
            // active, pushing one SynchroniseCommand with that argument.
            this.Synchronise.OnNext(new SynchroniseCommand
            {
                    Argument = argument});
        }

        /// <summary>
        /// Takes no argument; each call pushes its own new command, so two button clicks send two
        /// separate commands.
        /// </summary>
        public virtual void ExecuteDeleteInCloud()
        {
            this.DeleteInCloud.OnNext(new DeleteInCloudCommand());
        }

        public virtual void ExecuteBackupToCloud()
        {
            this.BackupToCloud.OnNext(new BackupToCloudCommand());
        }

        public virtual void ExecuteRestoreFromCloud()
        {
            this.RestoreFromCloud.OnNext(new RestoreFromCloudCommand());
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Both values are stored as ints and cast back, so a number with no named member still
            // casts without error; SyncResult is read before SyncMode, the order Write uses.
            this.SyncResult = ((SyncResult)(stream.DeserializeInt("SyncResult")));
            this.SyncMode = ((SyncMode)(stream.DeserializeInt("SyncMode")));
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // The enums are written as their int values under the same keys Read uses.
            stream.SerializeInt("SyncResult", ((int)(this.SyncResult)));
            stream.SerializeInt("SyncMode", ((int)(this.SyncMode)));
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType records the argument type the framework should expect; the other three
            // commands declare typeof(void) since they take none.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("Synchronise", this.Synchronise)
                    {
                            ParameterType = typeof(SyncMode)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("DeleteInCloud", this.DeleteInCloud)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("BackupToCloud", this.BackupToCloud)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("RestoreFromCloud", this.RestoreFromCloud)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Both properties are registered with the same flags PopupType uses in the popup base,
            // after the base entries.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._SyncResultProperty, false, false, true, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._SyncModeProperty, false, false, true, false));
        }
    }
    
    public class CloudServiceUIViewModel : CloudServiceUIViewModelBase
    {
        
        public CloudServiceUIViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
