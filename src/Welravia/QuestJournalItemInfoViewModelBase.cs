/*
 * Holds the bindable state of one detail entry in a quest journal: three flags, two integers and
 * five strings, each wrapped in an observable property. Bind must run before anything else,
 * because it creates every wrapper, and the plain accessors such as IsUnlocked read through those
 * wrappers. Read and Write move all ten values through a serializer stream under fixed string
 * keys. FillProperties registers the same ten wrappers with the view model framework. Adding a
 * value therefore means changing the field, both accessors, Bind, Read, Write and FillProperties
 * together.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia {
    public class QuestJournalItemInfoViewModelBase : uFrame.MVVM.ViewModels.ViewModel {
        
		/// <summary>
		/// This field and the nine below stay null until Bind creates them. A second Bind replaces
		/// them with fresh wrappers, so anything still holding an old wrapper no longer sees values
		/// set through the accessors.
		/// </summary>
		private uFrame.MVVM.ViewModels.P<bool> _IsUnlockedProperty;
        
		private uFrame.MVVM.ViewModels.P<bool> _IsVerifiedProperty;
        
		/// <summary>
		/// StoneNum and OrderNum are plain ints with no range check anywhere in this class, so any
		/// int value, including negatives, is stored and serialized as given.
		/// </summary>
		private uFrame.MVVM.ViewModels.P<int> _StoneNumProperty;
        
		private uFrame.MVVM.ViewModels.P<string> _QuestNameProperty;
        
		private uFrame.MVVM.ViewModels.P<string> _TitleProperty;

		private uFrame.MVVM.ViewModels.P<bool> _IsEssentialProperty;
        
		private uFrame.MVVM.ViewModels.P<string> _LocalizedTitleGDEKeyProperty;
        
		private uFrame.MVVM.ViewModels.P<string> _SpriteGDEKeyProperty;
        
		private uFrame.MVVM.ViewModels.P<string> _LocalizedDescriptionGDEKeyProperty;
        
		private uFrame.MVVM.ViewModels.P<int> _OrderNumProperty;
        /// <summary>
        /// Only forwards the aggregator to the base. No wrappers exist at this point, so the value
        /// accessors and Read cannot be used until Bind has run.
        /// </summary>
        public QuestJournalItemInfoViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Gets or sets the IsUnlockedProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsUnlockedProperty {
            get {
                return _IsUnlockedProperty;
            }
            // Replacing the wrapper does not copy the old value across; from then on IsUnlocked
            // reports whatever the new wrapper holds.
            set {
                _IsUnlockedProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the IsVerifiedProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsVerifiedProperty {
            get {
                return _IsVerifiedProperty;
            }
            set {
                _IsVerifiedProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the StoneNumProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<int> StoneNumProperty {
            get {
                return _StoneNumProperty;
            }
            set {
                _StoneNumProperty = value;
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
        /// Gets or sets the TitleProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<string> TitleProperty {
            get {
                return _TitleProperty;
            }
            set {
                _TitleProperty = value;
            }
        }

		/// <summary>
		/// Gets or sets the IsEssentialProperty viewmodel Property 
		/// </summary>
		public virtual uFrame.MVVM.ViewModels.P<bool> IsEssentialProperty
		{
			get
			{
				return _IsEssentialProperty;
			}
			set
			{
				_IsEssentialProperty = value;
			}
		}

		/// <summary>
		/// Gets or sets the LocalizedTitleGDEKeyProperty viewmodel Property 
		/// </summary>
		public virtual uFrame.MVVM.ViewModels.P<string> LocalizedTitleGDEKeyProperty {
            get {
                return _LocalizedTitleGDEKeyProperty;
            }
            set {
                _LocalizedTitleGDEKeyProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the SpriteGDEKeyProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<string> SpriteGDEKeyProperty {
            get {
                return _SpriteGDEKeyProperty;
            }
            set {
                _SpriteGDEKeyProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the LocalizedDescriptionGDEKeyProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<string> LocalizedDescriptionGDEKeyProperty {
            get {
                return _LocalizedDescriptionGDEKeyProperty;
            }
            set {
                _LocalizedDescriptionGDEKeyProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the OrderNumProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<int> OrderNumProperty {
            get {
                return _OrderNumProperty;
            }
            set {
                _OrderNumProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the IsUnlocked value
        /// </summary>
        public virtual bool IsUnlocked {
            // Reads through the wrapper, so this throws a NullReferenceException whenever
            // IsUnlockedProperty returns null, as it does before Bind.
            get {
                return IsUnlockedProperty.Value;
            }
            set {
                // Sets the wrapper's Value rather than a field, so the change lands in the
                // observable property that FillProperties registers.
                IsUnlockedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the IsVerified value
        /// </summary>
        public virtual bool IsVerified {
            get {
                return IsVerifiedProperty.Value;
            }
            set {
                IsVerifiedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the StoneNum value
        /// </summary>
        public virtual int StoneNum {
            get {
                return StoneNumProperty.Value;
            }
            set {
                StoneNumProperty.Value = value;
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
        /// Gets or sets the Title value
        /// </summary>
        public virtual string Title {
            get {
                return TitleProperty.Value;
            }
            set {
                TitleProperty.Value = value;
            }
        }

		/// <summary>
		/// Gets or sets the IsEssential value
		/// </summary>
		public virtual bool IsEssential
		{
			get
			{
				return IsEssentialProperty.Value;
			}
			set
			{
				IsEssentialProperty.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the LocalizedTitleGDEKey value
		/// </summary>
		public virtual string LocalizedTitleGDEKey {
            get {
                return LocalizedTitleGDEKeyProperty.Value;
            }
            set {
                LocalizedTitleGDEKeyProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the SpriteGDEKey value
        /// </summary>
        public virtual string SpriteGDEKey {
            get {
                return SpriteGDEKeyProperty.Value;
            }
            set {
                SpriteGDEKeyProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the LocalizedDescriptionGDEKey value
        /// </summary>
        public virtual string LocalizedDescriptionGDEKey {
            get {
                return LocalizedDescriptionGDEKeyProperty.Value;
            }
            set {
                LocalizedDescriptionGDEKeyProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the OrderNum value
        /// </summary>
        public virtual int OrderNum {
            get {
                return OrderNumProperty.Value;
            }
            set {
                OrderNumProperty.Value = value;
            }
        }

		/// <summary>
		/// Lets the base bind first, then creates one wrapper per value, each owned by this view
		/// model. Each wrapper is named with the same string that Read and Write use as its key.
		/// Because every call builds new wrappers, values set before a repeated Bind are not
		/// carried over.
		/// </summary>
		public override void Bind()
		{
			base.Bind();
			// Keep each name here identical to its key in Read and Write when renaming, so all
			// three places keep referring to the same value.
			this._IsUnlockedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUnlocked");
			this._IsVerifiedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsVerified");
			this._StoneNumProperty = new uFrame.MVVM.ViewModels.P<int>(this, "StoneNum");
			this._QuestNameProperty = new uFrame.MVVM.ViewModels.P<string>(this, "QuestName");
			this._TitleProperty = new uFrame.MVVM.ViewModels.P<string>(this, "Title");
			this._IsEssentialProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsEssential");
			this._LocalizedTitleGDEKeyProperty = new uFrame.MVVM.ViewModels.P<string>(this, "LocalizedTitleGDEKey");
			this._SpriteGDEKeyProperty = new uFrame.MVVM.ViewModels.P<string>(this, "SpriteGDEKey");
			this._LocalizedDescriptionGDEKeyProperty = new uFrame.MVVM.ViewModels.P<string>(this, "LocalizedDescriptionGDEKey");
			this._OrderNumProperty = new uFrame.MVVM.ViewModels.P<int>(this, "OrderNum");
		}

		/// <summary>
		/// Lets the base read its own state, then restores the ten values by key. It assigns
		/// through the public accessors, so Bind must have run first, and each assignment goes into
		/// the bound wrapper.
		/// </summary>
		public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Read(stream);
			// Each key must equal the one used in Write for the round trip to restore the value
			// that was saved.
			this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
			this.IsVerified = stream.DeserializeBool("IsVerified");
			this.StoneNum = stream.DeserializeInt("StoneNum");
			this.QuestName = stream.DeserializeString("QuestName");
			this.Title = stream.DeserializeString("Title");
			this.IsEssential = stream.DeserializeBool("IsEssential");
			this.LocalizedTitleGDEKey = stream.DeserializeString("LocalizedTitleGDEKey");
			this.SpriteGDEKey = stream.DeserializeString("SpriteGDEKey");
			this.LocalizedDescriptionGDEKey = stream.DeserializeString("LocalizedDescriptionGDEKey");
			this.OrderNum = stream.DeserializeInt("OrderNum");
		}

		/// <summary>
		/// Writes the base state first, then all ten current values under the keys Read expects.
		/// DeepSerialize is never checked because every member is a plain bool, int or string.
		/// </summary>
		public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Write(stream);
			// Values come from the accessors, so Write also needs Bind to have run.
			stream.SerializeBool("IsUnlocked", IsUnlocked);
			stream.SerializeBool("IsVerified", IsVerified);
			stream.SerializeInt("StoneNum", StoneNum);
			stream.SerializeString("QuestName", QuestName);
			stream.SerializeString("Title", Title);
			stream.SerializeBool("IsEssential", IsEssential);
			stream.SerializeString("LocalizedTitleGDEKey", LocalizedTitleGDEKey);
			stream.SerializeString("SpriteGDEKey", SpriteGDEKey);
			stream.SerializeString("LocalizedDescriptionGDEKey", LocalizedDescriptionGDEKey);
			stream.SerializeInt("OrderNum", OrderNum);
		}

		/// <summary>
		/// Declares no commands of its own and keeps only the entries the base adds.
		/// </summary>
		protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
		{
			base.FillCommands(list);
		}

		/// <summary>
		/// Appends the ten backing wrappers after the base entries, each with four false flags. The
		/// other view models in these files use that same pattern for plain values, as opposed to
		/// nested view models or collections. The fields are read directly, so calling this before
		/// Bind adds entries that hold null.
		/// </summary>
		protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
		{
			base.FillProperties(list);
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsUnlockedProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsVerifiedProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_StoneNumProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_QuestNameProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_TitleProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsEssentialProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_LocalizedTitleGDEKeyProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_SpriteGDEKeyProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_LocalizedDescriptionGDEKeyProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_OrderNumProperty, false, false, false, false));
		}

	}
}
