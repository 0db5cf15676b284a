/*
 * View model for one character journal entry: an unlock flag plus four strings for the character's
 * name, portrait key, info ID and description key. Bind creates all five P<T> objects. Until Bind
 * runs, every value accessor throws, because each one dereferences a null field. Read and Write
 * carry all five values under the same keys and in the same order, and FillProperties lists each
 * one with all of its flags false.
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
    public class CharacterJournalItemViewModelBase : ViewModel
    {
        /// <summary>
        /// Each field is assigned only in Bind or through its matching ...Property setter.
        /// </summary>
        private P<bool> _IsUnlockedProperty;
        private P<string> _CharacterNameProperty;
        private P<string> _PortraitKeyProperty;
        private P<string> _CharInfoIDProperty;
        private P<string> _DescriptionKeyProperty;

        public CharacterJournalItemViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// These setters replace the whole P&lt;T&gt; object rather than its Value; use the plain
        /// properties below to change a value.
        /// </summary>
        public virtual P<bool> IsUnlockedProperty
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

        public virtual P<string> CharacterNameProperty
        {
            get
            {
                return _CharacterNameProperty;
            }
            set
            {
                _CharacterNameProperty = value;
            }
        }

        public virtual P<string> PortraitKeyProperty
        {
            get
            {
                return _PortraitKeyProperty;
            }
            set
            {
                _PortraitKeyProperty = value;
            }
        }

        public virtual P<string> CharInfoIDProperty
        {
            get
            {
                return _CharInfoIDProperty;
            }
            set
            {
                _CharInfoIDProperty = value;
            }
        }

        public virtual P<string> DescriptionKeyProperty
        {
            get
            {
                return _DescriptionKeyProperty;
            }
            set
            {
                _DescriptionKeyProperty = value;
            }
        }

        /// <summary>
        /// Each plain accessor goes through its P&lt;T&gt; object's Value, so it fails with
        /// NullReferenceException if used before Bind.
        /// </summary>
        public virtual bool IsUnlocked
        {
            get
            {
                return IsUnlockedProperty.Value;
            }
            set
            {
                IsUnlockedProperty.Value = value;
            }
        }

        public virtual string CharacterName
        {
            get
            {
                return CharacterNameProperty.Value;
            }
            set
            {
                CharacterNameProperty.Value = value;
            }
        }

        public virtual string PortraitKey
        {
            get
            {
                return PortraitKeyProperty.Value;
            }
            set
            {
                PortraitKeyProperty.Value = value;
            }
        }

        public virtual string CharInfoID
        {
            get
            {
                return CharInfoIDProperty.Value;
            }
            set
            {
                CharInfoIDProperty.Value = value;
            }
        }

        public virtual string DescriptionKey
        {
            get
            {
                return DescriptionKeyProperty.Value;
            }
            set
            {
                DescriptionKeyProperty.Value = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            _IsUnlockedProperty = new P<bool>(this, "IsUnlocked");
            _CharacterNameProperty = new P<string>(this, "CharacterName");
            _PortraitKeyProperty = new P<string>(this, "PortraitKey");
            _CharInfoIDProperty = new P<string>(this, "CharInfoID");
            _DescriptionKeyProperty = new P<string>(this, "DescriptionKey");
        }

        public override void Read (ISerializerStream stream)
        {
            base.Read(stream);
            // Keys and order match Write one to one. Adding a field therefore means adding it to
            // both methods with the same key string.
            IsUnlocked = stream.DeserializeBool("IsUnlocked");
            CharacterName = stream.DeserializeString("CharacterName");
            PortraitKey = stream.DeserializeString("PortraitKey");
            CharInfoID = stream.DeserializeString("CharInfoID");
            DescriptionKey = stream.DeserializeString("DescriptionKey");
        }

        public override void Write (ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsUnlocked", IsUnlocked);
            stream.SerializeString("CharacterName", CharacterName);
            stream.SerializeString("PortraitKey", PortraitKey);
            stream.SerializeString("CharInfoID", CharInfoID);
            stream.SerializeString("DescriptionKey", DescriptionKey);
        }

        /// <summary>
        /// No commands of its own; only the inherited ones are listed.
        /// </summary>
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // All five are plain entries, with every flag false.
            list.Add(new ViewModelPropertyInfo(_IsUnlockedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_CharacterNameProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_PortraitKeyProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_CharInfoIDProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_DescriptionKeyProperty, false, false, false, false));
        }
    }
}
