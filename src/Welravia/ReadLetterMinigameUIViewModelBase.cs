/*
 * Holds the nested state of a letter-reading minigame popup: one LetterCursorViewModel and a
 * collection of KeywordBarViewModel entries. Bind creates both holders. Read and Write move them
 * only when the stream is deep, so a shallow save stores nothing from this class beyond what the
 * base class writes.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia {
    public class ReadLetterMinigameUIViewModelBase : BasePopupUIViewModel {
        
		private uFrame.MVVM.ViewModels.P<LetterCursorViewModel> _CursorProperty;
        
		private uFrame.MVVM.ViewModels.ModelCollection<KeywordBarViewModel> _KeywordBarCollection;
        public ReadLetterMinigameUIViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Gets or sets the CursorProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<LetterCursorViewModel> CursorProperty {
            get {
                return _CursorProperty;
            }
            set {
                _CursorProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the KeywordBarCollection viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.ModelCollection<KeywordBarViewModel> KeywordBarCollection {
            get {
                return _KeywordBarCollection;
            }
            set {
                _KeywordBarCollection = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the Cursor value
        /// </summary>
        public virtual LetterCursorViewModel Cursor {
            // Reads through CursorProperty, so this throws whenever that wrapper is null, as it is
            // before Bind.
            get {
                return CursorProperty.Value;
            }
            set {
                CursorProperty.Value = value;
            }
        }
        /// <summary>
        /// Binds the base first, then creates the cursor wrapper and the keyword bar collection
        /// under their serializer keys.
        /// </summary>
        public override void Bind() {
            base.Bind();
            this._CursorProperty = new uFrame.MVVM.ViewModels.P<LetterCursorViewModel>(this, "Cursor");
			this._KeywordBarCollection = new uFrame.MVVM.ViewModels.ModelCollection<KeywordBarViewModel>(this, "KeywordBarCollection");
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Read(stream);
			// The cursor is a nested view model, so it is stored as an object and only on deep
			// streams. A shallow read leaves the current Cursor in place.
			if (stream.DeepSerialize) {
			    this.Cursor = stream.DeserializeObject<LetterCursorViewModel>("Cursor");
			}
			if (stream.DeepSerialize) {
			    // Clear followed by AddRange makes a deep read replace the keyword bars instead of
			    // appending to the existing ones.
			    this.KeywordBarCollection.Clear();
			    this.KeywordBarCollection.AddRange(stream.DeserializeObjectArray<KeywordBarViewModel>("KeywordBarCollection"));
			}
		}

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Write(stream);
			if (stream.DeepSerialize) {
                // Uses the same DeepSerialize conditions and keys as Read, so both sides must run
                // with the same setting for the cursor and bars to round-trip.
                stream.SerializeObject("Cursor", Cursor);
            }
			if (stream.DeepSerialize) {
                stream.SerializeArray<KeywordBarViewModel>("KeywordBarCollection", KeywordBarCollection);
            }
		}

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
		{
			base.FillCommands(list);
		}

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
		{
			base.FillProperties(list);
			// The single nested view model gets its first flag true and its second false, while
			// the collection below sets both to true.
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_CursorProperty, true, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_KeywordBarCollection, true, true, false, false));
		}

    }
}
