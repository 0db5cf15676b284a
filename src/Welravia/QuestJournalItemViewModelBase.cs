/*
 * Holds one quest journal item: an unlocked flag, a quest number, a quest name, an item number and
 * a collection of QuestJournalItemInfoViewModel detail entries. Bind creates the four observable
 * wrappers and the collection, and it must precede any use of the value accessors, Read or Write.
 * The plain values are always serialized. The detail collection is written and read only when the
 * stream asks for deep serialization. FillProperties lists the collection with the flags these
 * files use for collections of view models.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia {
    public class QuestJournalItemViewModelBase : uFrame.MVVM.ViewModels.ViewModel {
        
		private uFrame.MVVM.ViewModels.P<bool> _IsUnlockedProperty;
        
		private uFrame.MVVM.ViewModels.P<int> _QuestNumberProperty;
        
		private uFrame.MVVM.ViewModels.P<string> _QuestNameProperty;
        
		private uFrame.MVVM.ViewModels.P<int> _ItemNumProperty;
        
		/// <summary>
		/// Child detail view models. The field is null until Bind, and its contents are serialized
		/// only on deep streams.
		/// </summary>
		private uFrame.MVVM.ViewModels.ModelCollection<QuestJournalItemInfoViewModel> _InfoCollection;
        public QuestJournalItemViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Gets or sets the IsUnlockedProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsUnlockedProperty {
            get {
                return _IsUnlockedProperty;
            }
            set {
                _IsUnlockedProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the QuestNumberProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<int> QuestNumberProperty {
            get {
                return _QuestNumberProperty;
            }
            set {
                _QuestNumberProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the QuestNameProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<string> QuestNameProperty {
            get {
                return _QuestNameProperty;
            }
            set {
                _QuestNameProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ItemNumProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<int> ItemNumProperty {
            get {
                return _ItemNumProperty;
            }
            set {
                _ItemNumProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the InfoCollection viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.ModelCollection<QuestJournalItemInfoViewModel> InfoCollection {
            // Unlike the scalar members, the collection has no plain-value accessor, so callers
            // work on the collection object itself. Setting a new collection replaces the instance
            // Bind created, and its entries are no longer reachable through this view model.
            get {
                return _InfoCollection;
            }
            set {
                _InfoCollection = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the IsUnlocked value
        /// </summary>
        public virtual bool IsUnlocked {
            get {
                return IsUnlockedProperty.Value;
            }
            set {
                IsUnlockedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the QuestNumber value
        /// </summary>
        public virtual int QuestNumber {
            get {
                return QuestNumberProperty.Value;
            }
            set {
                QuestNumberProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the QuestName value
        /// </summary>
        public virtual string QuestName {
            get {
                return QuestNameProperty.Value;
            }
            set {
                QuestNameProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ItemNum value
        /// </summary>
        public virtual int ItemNum {
            get {
                return ItemNumProperty.Value;
            }
            set {
                ItemNumProperty.Value = value;
            }
        }
        
       
        /// <summary>
        /// Binds the base first, then creates the four value wrappers and the detail collection,
        /// each named with its serializer key.
        /// </summary>
        public override void Bind() {
            base.Bind();
            this._IsUnlockedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUnlocked");
			this._QuestNumberProperty = new uFrame.MVVM.ViewModels.P<int>(this, "QuestNumber");
			this._QuestNameProperty = new uFrame.MVVM.ViewModels.P<string>(this, "QuestName");
			this._ItemNumProperty = new uFrame.MVVM.ViewModels.P<int>(this, "ItemNum");
			this._InfoCollection = new uFrame.MVVM.ViewModels.ModelCollection<QuestJournalItemInfoViewModel>(this, "InfoCollection");
        }

        /// <summary>
        /// Reads the four values unconditionally, then reads the detail entries only on a deep
        /// stream. On a shallow stream InfoCollection keeps whatever it already held.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Read(stream);
			this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
			this.QuestNumber = stream.DeserializeInt("QuestNumber");
			this.QuestName = stream.DeserializeString("QuestName");
			this.ItemNum = stream.DeserializeInt("ItemNum");
			if (stream.DeepSerialize) {
			    // Clearing before AddRange makes a deep read replace the entries instead of
			    // appending to them. Without it, reading a stream with 3 entries into an instance
			    // that already holds those 3 would leave 6.
			    this.InfoCollection.Clear();
			    this.InfoCollection.AddRange(stream.DeserializeObjectArray<QuestJournalItemInfoViewModel>("InfoCollection"));
			}
		}

        /// <summary>
        /// Mirrors Read with the same keys, and writes the collection only under DeepSerialize.
        /// Read and Write must agree on that setting for the detail entries to round-trip.
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Write(stream);
			stream.SerializeBool("IsUnlocked", IsUnlocked);
			stream.SerializeInt("QuestNumber", QuestNumber);
			stream.SerializeString("QuestName", QuestName);
			stream.SerializeInt("ItemNum", ItemNum);
			if (stream.DeepSerialize) {
                stream.SerializeArray<QuestJournalItemInfoViewModel>("InfoCollection", InfoCollection);
            }
		}

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
		{
			base.FillCommands(list);
		}

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
		{
			base.FillProperties(list);
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsUnlockedProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_QuestNumberProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_QuestNameProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_ItemNumProperty, false, false, false, false));
			// The collection is registered with both leading flags true, as every collection of
			// view models in these files is, unlike the plain values above.
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_InfoCollection, true, true, false, false));
		}

    }
}
