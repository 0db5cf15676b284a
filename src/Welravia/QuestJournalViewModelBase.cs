/*
 * Backs the quest journal screen with four members: a sorted map of unlocked item numbers, the
 * current quest game order, a collection of QuestJournalItemViewModel entries and four command
 * signals. Bind must run first, because it creates the signals and wrappers that the Execute
 * methods and value accessors dereference. Each Execute method pushes a command object into its
 * signal for subscribers to act on. Write and Read persist the current quest game order and, on
 * deep streams, the item collection. UnlockedItemNumDict is registered as a property but is
 * neither written nor read.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia {
    public class QuestJournalViewModelBase : BaseUIViewModel {
        
		/// <summary>
		/// An int-to-int map that SortedDictionary keeps in ascending key order. Write and Read do
		/// not include it, so its contents do not survive a Write/Read round trip.
		/// </summary>
		private uFrame.MVVM.ViewModels.P<System.Collections.Generic.SortedDictionary<int, int>> _UnlockedItemNumDictProperty;
        
		private uFrame.MVVM.ViewModels.P<int> _CurrentQuestGameOrderProperty;
        
		private uFrame.MVVM.ViewModels.ModelCollection<QuestJournalItemViewModel> _ItemCollection;
        
		/// <summary>
		/// Signals for the four commands. Three are fired with a new argument-less command object
		/// per call, and UnlockQuestJournalItemInfo is fired with a caller-supplied one.
		/// </summary>
		private uFrame.MVVM.ViewModels.Signal<ReloadCommand> _Reload;
        
		private uFrame.MVVM.ViewModels.Signal<LoadQuestJournalItemsCommand> _LoadQuestJournalItems;
        
		private uFrame.MVVM.ViewModels.Signal<SetQuestJournalItemSaveDataCommand> _SetQuestJournalItemSaveData;
        
		private uFrame.MVVM.ViewModels.Signal<UnlockQuestJournalItemInfoCommand> _UnlockQuestJournalItemInfo;
        public QuestJournalViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Gets or sets the UnlockedItemNumDictProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<System.Collections.Generic.SortedDictionary<int, int>> UnlockedItemNumDictProperty {
            get {
                return _UnlockedItemNumDictProperty;
            }
            set {
                _UnlockedItemNumDictProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the CurrentQuestGameOrderProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<int> CurrentQuestGameOrderProperty {
            get {
                return _CurrentQuestGameOrderProperty;
            }
            set {
                _CurrentQuestGameOrderProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ItemCollection viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.ModelCollection<QuestJournalItemViewModel> ItemCollection {
            get {
                return _ItemCollection;
            }
            set {
                _ItemCollection = value;
            }
        }
        
        /// <summary>
        /// Storing the signal in this property can help with executing the signal without passing parameters
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.Signal<ReloadCommand> Reload {
            get {
                return _Reload;
            }
            set {
                _Reload = value;
            }
        }
        
        /// <summary>
        /// Storing the signal in this property can help with executing the signal without passing parameters
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.Signal<LoadQuestJournalItemsCommand> LoadQuestJournalItems {
            get {
                return _LoadQuestJournalItems;
            }
            set {
                _LoadQuestJournalItems = value;
            }
        }
        
        /// <summary>
        /// Storing the signal in this property can help with executing the signal without passing parameters
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.Signal<SetQuestJournalItemSaveDataCommand> SetQuestJournalItemSaveData {
            get {
                return _SetQuestJournalItemSaveData;
            }
            set {
                _SetQuestJournalItemSaveData = value;
            }
        }
        
        /// <summary>
        /// Storing the signal in this property can help with executing the signal without passing parameters
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.Signal<UnlockQuestJournalItemInfoCommand> UnlockQuestJournalItemInfo {
            get {
                return _UnlockQuestJournalItemInfo;
            }
            set {
                _UnlockQuestJournalItemInfo = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the UnlockedItemNumDict value
        /// </summary>
        public virtual System.Collections.Generic.SortedDictionary<int, int> UnlockedItemNumDict {
            // Returns the dictionary instance itself, so adding or removing keys on it edits the
            // contents in place without passing through the wrapper's Value setter. Only assigning
            // a whole dictionary goes through that setter.
            get {
                return UnlockedItemNumDictProperty.Value;
            }
            set {
                UnlockedItemNumDictProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the CurrentQuestGameOrder value
        /// </summary>
        public virtual int CurrentQuestGameOrder {
            get {
                return CurrentQuestGameOrderProperty.Value;
            }
            set {
                CurrentQuestGameOrderProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Creates the signals before the properties, and both must exist before any Execute method
        /// or accessor runs. Each call replaces the signals, so subscriptions made to the previous
        /// signal objects no longer receive commands.
        /// </summary>
        public override void Bind() {
            base.Bind();
            this.Reload = new uFrame.MVVM.ViewModels.Signal<ReloadCommand>(this);
			this.LoadQuestJournalItems = new uFrame.MVVM.ViewModels.Signal<LoadQuestJournalItemsCommand>(this);
			this.SetQuestJournalItemSaveData = new uFrame.MVVM.ViewModels.Signal<SetQuestJournalItemSaveDataCommand>(this);
			this.UnlockQuestJournalItemInfo = new uFrame.MVVM.ViewModels.Signal<UnlockQuestJournalItemInfoCommand>(this);
			this._UnlockedItemNumDictProperty = new uFrame.MVVM.ViewModels.P<System.Collections.Generic.SortedDictionary<int, int>>(this, "UnlockedItemNumDict");
			this._CurrentQuestGameOrderProperty = new uFrame.MVVM.ViewModels.P<int>(this, "CurrentQuestGameOrder");
			this._ItemCollection = new uFrame.MVVM.ViewModels.ModelCollection<QuestJournalItemViewModel>(this, "ItemCollection");
        }
        
        /// <summary>
        /// Executes the Reload Signal Passing any parameters
        /// </summary>
        public virtual void ExecuteReload() {
            // Builds a fresh ReloadCommand on every call, so separate executions never share one
            // command instance.
            Reload.OnNext(new ReloadCommand());
        }
        
        /// <summary>
        /// Executes the LoadQuestJournalItems Signal Passing any parameters
        /// </summary>
        public virtual void ExecuteLoadQuestJournalItems() {
            LoadQuestJournalItems.OnNext(new LoadQuestJournalItemsCommand());
        }
        
        /// <summary>
        /// Executes the SetQuestJournalItemSaveData Signal Passing any parameters
        /// </summary>
        public virtual void ExecuteSetQuestJournalItemSaveData() {
            SetQuestJournalItemSaveData.OnNext(new SetQuestJournalItemSaveDataCommand());
        }
        
        /// <summary>
        /// Executes the UnlockQuestJournalItemInfo Signal Passing the UnlockQuestJournalItemInfoCommand Parameter
        /// </summary>
        public virtual void Execute(UnlockQuestJournalItemInfoCommand argument) {
            // Forwards the caller's command unchanged. This method does not check it for null.
            UnlockQuestJournalItemInfo.OnNext(argument);
        }
        
        /// <summary>
        /// Always restores CurrentQuestGameOrder. The item list is restored only on deep streams,
        /// cleared first so the read entries replace the current list rather than adding to it.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Read(stream);
			this.CurrentQuestGameOrder = stream.DeserializeInt("CurrentQuestGameOrder");
			if (stream.DeepSerialize) {
			    this.ItemCollection.Clear();
			    this.ItemCollection.AddRange(stream.DeserializeObjectArray<QuestJournalItemViewModel>("ItemCollection"));
			}
		}

        /// <summary>
        /// Writes the same keys Read looks for, and writes the item list only when DeepSerialize is
        /// set. A shallow save therefore keeps just the quest game order beyond the base state.
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Write(stream);
			stream.SerializeInt("CurrentQuestGameOrder", CurrentQuestGameOrder);
			if (stream.DeepSerialize) {
                stream.SerializeArray<QuestJournalItemViewModel>("ItemCollection", ItemCollection);
            }
		}

        /// <summary>
        /// Registers the four signals under their names. Three declare a void parameter type,
        /// matching their Execute methods that take nothing. UnlockQuestJournalItemInfo declares
        /// its command type, matching the Execute overload that takes an argument.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
		{
			base.FillCommands(list);
			list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("Reload", Reload) {
					ParameterType = typeof(void),        });
			list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("LoadQuestJournalItems", LoadQuestJournalItems) {
					ParameterType = typeof(void),        });
			list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetQuestJournalItemSaveData", SetQuestJournalItemSaveData) {
					ParameterType = typeof(void),        });
			list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("UnlockQuestJournalItemInfo", UnlockQuestJournalItemInfo) {
					ParameterType = typeof(Welravia.UnlockQuestJournalItemInfoCommand),        });
		}

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
		{
			base.FillProperties(list);
			// The dictionary is registered with all flags false, like a plain value, even though
			// neither Write nor Read touches it.
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_UnlockedItemNumDictProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_CurrentQuestGameOrderProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_ItemCollection, true, true, false, false));
		}

    }
}
