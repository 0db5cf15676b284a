/*
 * Backs the London journal screen. It exposes the selected item index, a nested list of item
 * indices grouped per chapter, a collection of LondonJournalItemViewModel entries and eight
 * command signals. Bind must run before any property or Execute method is used, because it creates
 * every signal, property holder and the collection. Each Execute method pushes a command into its
 * signal for subscribers to handle. Read and Write always persist SelectedItem, persist the item
 * collection only during deep serialization, and never persist ItemIndexByChapterList.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class LondonJournalViewModelBase : BaseUIViewModel
    {
        
        /// <summary>
        /// SelectedItem's holder; like every field below, it is null until Bind assigns it.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<int> _SelectedItemProperty;
        
        /// <summary>
        /// Nothing in this class assigns or serializes this nested list. Its value comes only from
        /// callers, and it is lost across a Write/Read round trip.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<System.Collections.Generic.List<System.Collections.Generic.List<int>>> _ItemIndexByChapterListProperty;
        
        /// <summary>
        /// Child item view models. Only Read with DeepSerialize replaces the contents; elsewhere it
        /// changes only through callers.
        /// </summary>
        private uFrame.MVVM.ViewModels.ModelCollection<LondonJournalItemViewModel> _ItemCollection;
        
        /// <summary>
        /// The eight signal fields that follow, one per command, are each created in Bind and
        /// registered by name in FillCommands.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<SaveCommand> _Save;
        
        private uFrame.MVVM.ViewModels.Signal<LoadCommand> _Load;
        
        private uFrame.MVVM.ViewModels.Signal<ReloadCommand> _Reload;
        
        private uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemsCommand> _LoadLondonJournalItems;
        
        private uFrame.MVVM.ViewModels.Signal<ResetLondonJournalItemsCommand> _ResetLondonJournalItems;
        
        private uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemHintInfoCommand> _LoadLondonJournalItemHintInfo;
        
        private uFrame.MVVM.ViewModels.Signal<UnlockLondonJournalItemCommand> _UnlockLondonJournalItem;
        
        private uFrame.MVVM.ViewModels.Signal<RestoreLondonJournalItemCommand> _RestoreLondonJournalItem;
        
        public LondonJournalViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<int> SelectedItemProperty
        {
            get
            {
                return _SelectedItemProperty;
            }
            set
            {
                _SelectedItemProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<System.Collections.Generic.List<System.Collections.Generic.List<int>>> ItemIndexByChapterListProperty
        {
            get
            {
                return _ItemIndexByChapterListProperty;
            }
            set
            {
                _ItemIndexByChapterListProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes go through SelectedItemProperty.Value, so a change reaches anything
        /// observing the holder.
        /// </summary>
        public virtual int SelectedItem
        {
            get
            {
                return this.SelectedItemProperty.Value;
            }
            set
            {
                this.SelectedItemProperty.Value = value;
            }
        }
        
        public virtual System.Collections.Generic.List<System.Collections.Generic.List<int>> ItemIndexByChapterList
        {
            get
            {
                return this.ItemIndexByChapterListProperty.Value;
            }
            set
            {
                this.ItemIndexByChapterListProperty.Value = value;
            }
        }

        /// <summary>
        /// The setter swaps the whole collection object, but Bind overwrites the field with a new
        /// collection anyway.
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.ModelCollection<LondonJournalItemViewModel> ItemCollection
        {
            get
            {
                return _ItemCollection;
            }
            set
            {
                _ItemCollection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SaveCommand> Save
        {
            get
            {
                return _Save;
            }
            set
            {
                _Save = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<LoadCommand> Load
        {
            get
            {
                return _Load;
            }
            set
            {
                _Load = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ReloadCommand> Reload
        {
            get
            {
                return _Reload;
            }
            set
            {
                _Reload = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemsCommand> LoadLondonJournalItems
        {
            get
            {
                return _LoadLondonJournalItems;
            }
            set
            {
                _LoadLondonJournalItems = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ResetLondonJournalItemsCommand> ResetLondonJournalItems
        {
            get
            {
                return _ResetLondonJournalItems;
            }
            set
            {
                _ResetLondonJournalItems = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemHintInfoCommand> LoadLondonJournalItemHintInfo
        {
            get
            {
                return _LoadLondonJournalItemHintInfo;
            }
            set
            {
                _LoadLondonJournalItemHintInfo = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<UnlockLondonJournalItemCommand> UnlockLondonJournalItem
        {
            get
            {
                return _UnlockLondonJournalItem;
            }
            set
            {
                _UnlockLondonJournalItem = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<RestoreLondonJournalItemCommand> RestoreLondonJournalItem
        {
            get
            {
                return _RestoreLondonJournalItem;
            }
            set
            {
                _RestoreLondonJournalItem = value;
            }
        }

        public override void Bind()
        {
            // Calling Bind again replaces every signal and holder with fresh instances, dropping
            // anything subscribed to the old ones.
            base.Bind();
            this.Save = new uFrame.MVVM.ViewModels.Signal<SaveCommand>(this);
            this.Load = new uFrame.MVVM.ViewModels.Signal<LoadCommand>(this);
            this.Reload = new uFrame.MVVM.ViewModels.Signal<ReloadCommand>(this);
            this.LoadLondonJournalItems = new uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemsCommand>(this);
            this.ResetLondonJournalItems = new uFrame.MVVM.ViewModels.Signal<ResetLondonJournalItemsCommand>(this);
            this.LoadLondonJournalItemHintInfo = new uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemHintInfoCommand>(this);
            this.UnlockLondonJournalItem = new uFrame.MVVM.ViewModels.Signal<UnlockLondonJournalItemCommand>(this);
            this.RestoreLondonJournalItem = new uFrame.MVVM.ViewModels.Signal<RestoreLondonJournalItemCommand>(this);
            this._SelectedItemProperty = new uFrame.MVVM.ViewModels.P<int>(this, "SelectedItem");
            this._ItemIndexByChapterListProperty = new uFrame.MVVM.ViewModels.P<System.Collections.Generic.List<System.Collections.Generic.List<int>>>(this, "ItemIndexByChapterList");
            this._ItemCollection = new uFrame.MVVM.ViewModels.ModelCollection<LondonJournalItemViewModel>(this, "ItemCollection");
        }

        /// <summary>
        /// Each parameterless Execute builds a new command object on every call, so no command
        /// state carries over between invocations.
        /// </summary>
        public virtual void ExecuteSave()
        {
            this.Save.OnNext(new SaveCommand());
        }

        public virtual void ExecuteLoad()
        {
            this.Load.OnNext(new LoadCommand());
        }

        public virtual void ExecuteReload()
        {
            this.Reload.OnNext(new ReloadCommand());
        }

        public virtual void ExecuteLoadLondonJournalItems()
        {
            this.LoadLondonJournalItems.OnNext(new LoadLondonJournalItemsCommand());
        }

        public virtual void ExecuteResetLondonJournalItems()
        {
            this.ResetLondonJournalItems.OnNext(new ResetLondonJournalItemsCommand());
        }

        public virtual void ExecuteLoadLondonJournalItemHintInfo()
        {
            this.LoadLondonJournalItemHintInfo.OnNext(new LoadLondonJournalItemHintInfoCommand());
        }

        /// <summary>
        /// Unlike its siblings, this method is named plain Execute and takes the command from the
        /// caller, forwarding it to UnlockLondonJournalItem as given, null included.
        /// </summary>
        public virtual void Execute(UnlockLondonJournalItemCommand argument)
        {
            this.UnlockLondonJournalItem.OnNext(argument);
        }

        public virtual void ExecuteRestoreLondonJournalItem()
        {
            this.RestoreLondonJournalItem.OnNext(new RestoreLondonJournalItemCommand());
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // SelectedItem is read unconditionally, matching Write, which always stores it under
            // the same key.
            this.SelectedItem = stream.DeserializeInt("SelectedItem");
            // DeepSerialize gates the child collection. The old contents are cleared first so the
            // loaded array replaces the items instead of appending. For example, with 3 items
            // present and a stream holding 2, the collection ends with exactly those 2.
            if (stream.DeepSerialize)
            {
                this.ItemCollection.Clear();
                this.ItemCollection.AddRange(stream.DeserializeObjectArray<LondonJournalItemViewModel>("ItemCollection"));
            }
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Write mirrors Read, using the same key names and the same DeepSerialize condition,
            // so a change to one side needs the same change on the other.
            stream.SerializeInt("SelectedItem", this.SelectedItem);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("ItemCollection", this.ItemCollection);
            }
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // Command names registered here match the signal properties. ParameterType void marks
            // commands taking no argument, while UnlockLondonJournalItem lists its own command
            // type, matching its Execute overload.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("Save", this.Save)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("Load", this.Load)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("Reload", this.Reload)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("LoadLondonJournalItems", this.LoadLondonJournalItems)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetLondonJournalItems", this.ResetLondonJournalItems)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("LoadLondonJournalItemHintInfo", this.LoadLondonJournalItemHintInfo)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("UnlockLondonJournalItem", this.UnlockLondonJournalItem)
                    {
                            ParameterType = typeof(UnlockLondonJournalItemCommand)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("RestoreLondonJournalItem", this.RestoreLondonJournalItem)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The two scalar properties share all-false flags.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._SelectedItemProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._ItemIndexByChapterListProperty, false, false, false, false));
            // The collection alone passes true for its first two flags.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._ItemCollection, true, true, false, false));
        }
    }
    
    public class LondonJournalViewModel : LondonJournalViewModelBase
    {
        
        public LondonJournalViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
