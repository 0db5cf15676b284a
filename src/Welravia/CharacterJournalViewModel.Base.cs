/*
 * UI view model for the character journal. It holds a list of character names, the selected
 * character as a FellowName, a collection of journal item view models and three command signals.
 * Bind creates all of them, so every accessor and Execute method depends on it having run. Read
 * and Write store CurrentCharacter as an int and store the items only for deep streams.
 * CharacterNames is never serialized here.
 */
using UniRx;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using System.Collections.Generic;
using uFrame.MVVM.Services;


namespace Welravia
{
    public class CharacterJournalViewModelBase : BaseUIViewModel
    {
        /// <summary>
        /// Holds the List&lt;string&gt; by reference; changing that list in place never calls the
        /// Value setter. Only assigning a different list goes through the P&lt;...&gt; object.
        /// </summary>
        private P<List<string>> _CharacterNamesProperty;
        /// <summary>
        /// Saved as the enum's underlying int and cast back on Read. A saved 2 comes back as
        /// whichever FellowName member has the value 2, so renumbering the members changes what
        /// stored values mean.
        /// </summary>
        private P<FellowName> _CurrentCharacterProperty;
        private ModelCollection<CharacterJournalItemViewModel> _ItemCollection;
        private Signal<LoadCharacterJournalItemsCommand> _LoadCharacterJournalItems;
        private Signal<UnlockCharacterJournalItemInfoCommand> _UnlockCharacterJournalItemInfo;
        private Signal<RestoreCharacterJournalCommand> _RestoreCharacterJournal;

        public CharacterJournalViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual P<List<string>> CharacterNamesProperty
        {
            get
            {
                return _CharacterNamesProperty;
            }
            set
            {
                _CharacterNamesProperty = value;
            }
        }

        public virtual P<FellowName> CurrentCharacterProperty
        {
            get
            {
                return _CurrentCharacterProperty;
            }
            set
            {
                _CurrentCharacterProperty = value;
            }
        }

        public virtual List<string> CharacterNames
        {
            get
            {
                return CharacterNamesProperty.Value;
            }
            set
            {
                CharacterNamesProperty.Value = value;
            }
        }

        public virtual FellowName CurrentCharacter
        {
            get
            {
                return CurrentCharacterProperty.Value;
            }
            set
            {
                CurrentCharacterProperty.Value = value;
            }
        }

        public virtual ModelCollection<CharacterJournalItemViewModel> ItemCollection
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

        public virtual Signal<LoadCharacterJournalItemsCommand> LoadCharacterJournalItems
        {
            get
            {
                return _LoadCharacterJournalItems;
            }
            set
            {
                _LoadCharacterJournalItems = value;
            }
        }

        public virtual Signal<UnlockCharacterJournalItemInfoCommand> UnlockCharacterJournalItemInfo
        {
            get
            {
                return _UnlockCharacterJournalItemInfo;
            }
            set
            {
                _UnlockCharacterJournalItemInfo = value;
            }
        }

        public virtual Signal<RestoreCharacterJournalCommand> RestoreCharacterJournal
        {
            get
            {
                return _RestoreCharacterJournal;
            }
            set
            {
                _RestoreCharacterJournal = value;
            }
        }

        /// <summary>
        /// base.Bind comes first so that inherited members exist before these are created.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            LoadCharacterJournalItems = new Signal<LoadCharacterJournalItemsCommand>(this);
            UnlockCharacterJournalItemInfo = new Signal<UnlockCharacterJournalItemInfoCommand>(this);
            RestoreCharacterJournal = new Signal<RestoreCharacterJournalCommand>(this);
            _CharacterNamesProperty = new P<List<string>>(this, "CharacterNames");
            _CurrentCharacterProperty = new P<FellowName>(this, "CurrentCharacter");
            _ItemCollection = new ModelCollection<CharacterJournalItemViewModel>(this, "ItemCollection");
        }

        /// <summary>
        /// Builds a new command on each call; only the unlock command takes an instance supplied by
        /// the caller.
        /// </summary>
        public virtual void ExecuteLoadCharacterJournalItems()
        {
            LoadCharacterJournalItems.OnNext(new LoadCharacterJournalItemsCommand());
        }

        public virtual void ExecuteRestoreCharacterJournal()
        {
            RestoreCharacterJournal.OnNext(new RestoreCharacterJournalCommand());
        }

        /// <summary>
        /// Forwards the caller's object unchanged, with its ItemGDEKey and flags exactly as the
        /// caller set them.
        /// </summary>
        public virtual void Execute(UnlockCharacterJournalItemInfoCommand argument)
        {
            UnlockCharacterJournalItemInfo.OnNext(argument);
        }

        public override void Read (ISerializerStream stream)
        {
            base.Read(stream);
            // Mirrors Write: CurrentCharacter first, then the items only when DeepSerialize is
            // set.
            CurrentCharacter = (FellowName)stream.DeserializeInt("CurrentCharacter");
            if (stream.DeepSerialize)
            {
                // Clearing first makes the read a replacement rather than an append; a shallow
                // read skips this branch and keeps the current items.
                ItemCollection.Clear();
                ItemCollection.AddRange(stream.DeserializeObjectArray<CharacterJournalItemViewModel>("ItemCollection"));
            }
        }

        public override void Write (ISerializerStream stream)
        {
            base.Write(stream);
            // CharacterNames has no entry, so after a round trip it keeps whatever value the
            // object already held.
            stream.SerializeInt("CurrentCharacter", (int)CurrentCharacter);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("ItemCollection", ItemCollection);
            }
        }

        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType void marks the two commands that take no argument; the unlock command
            // reports its own type, matching Execute(UnlockCharacterJournalItemInfoCommand).
            list.Add(new ViewModelCommandInfo("LoadCharacterJournalItems", LoadCharacterJournalItems){ ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("UnlockCharacterJournalItemInfo", UnlockCharacterJournalItemInfo){ ParameterType = typeof(UnlockCharacterJournalItemInfoCommand)});
            list.Add(new ViewModelCommandInfo("RestoreCharacterJournal", RestoreCharacterJournal){ ParameterType = typeof(void)});
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_CharacterNamesProperty, false, false, false, false));
            // CurrentCharacter is the only property registered with its third flag true, which
            // matches its enum type and its int serialization.
            list.Add(new ViewModelPropertyInfo(_CurrentCharacterProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(_ItemCollection, true, true, false, false));
        }
    }
}
