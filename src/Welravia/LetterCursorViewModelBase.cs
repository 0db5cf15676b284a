/*
 * Holds one uFrame observable bool for the letter cursor, IsUframeBindingFinished. Bind creates
 * its P<bool>, and the plain accessor reads and writes that object's Value. Read and Write store
 * it under the key "IsUframeBindingFinished", and FillProperties reports it to the framework. The
 * P<bool> field is null until Bind, so the accessor, Read and Write need Bind to run first.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia {
    public class LetterCursorViewModelBase : uFrame.MVVM.ViewModels.ViewModel {
        
		/// <summary>
		/// Spelled "Uframe", unlike the keyword bar's "UFrame"; the name passed in Bind doubles as
		/// the serialization key.
		/// </summary>
		private uFrame.MVVM.ViewModels.P<bool> _IsUframeBindingFinishedProperty;
        
        public LetterCursorViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Gets or sets the IsUframeBindingFinishedProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsUframeBindingFinishedProperty {
            get {
                return _IsUframeBindingFinishedProperty;
            }
            set {
                _IsUframeBindingFinishedProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the IsUframeBindingFinished value
        /// </summary>
        public virtual bool IsUframeBindingFinished {
            get {
                return IsUframeBindingFinishedProperty.Value;
            }
            set {
                IsUframeBindingFinishedProperty.Value = value;
            }
        }
        
        public override void Bind() {
            base.Bind();
            // Each Bind makes a new P<bool>, so subscriptions to an earlier one stay on the old
            // object.
            this._IsUframeBindingFinishedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUframeBindingFinished");
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Read(stream);
			this.IsUframeBindingFinished = stream.DeserializeBool("IsUframeBindingFinished");
		}

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Write(stream);
			// Uses the same key as Read; changing one without the other breaks the round trip.
			stream.SerializeBool("IsUframeBindingFinished", this.IsUframeBindingFinished);
		}

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
		{
			base.FillCommands(list);
		}

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
		{
			base.FillProperties(list);
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsUframeBindingFinishedProperty, false, false, false, false));
		}

    }
}
