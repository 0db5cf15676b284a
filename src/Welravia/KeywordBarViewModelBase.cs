/*
 * Holds the keyword bar's view model state as three uFrame observable properties: a bool
 * IsUFrameBindingFinished, a GameObject CursiveLetter and an int MinigameNumber. Each has a P<T>
 * object, created in Bind, and a plain accessor that reads or writes that object's Value, so views
 * bind to the P<T> while code uses the plain value. Read and Write store only the bool and the
 * int; FillProperties lists all three for the framework. Bind must run before any plain accessor,
 * Read or Write is used, because the P<T> fields are null until then.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia {
    public class KeywordBarViewModelBase : uFrame.MVVM.ViewModels.ViewModel {
        
		/// <summary>
		/// Null until Bind. The name given there, "IsUFrameBindingFinished", is also the key that
		/// Read and Write use.
		/// </summary>
		private uFrame.MVVM.ViewModels.P<bool> _IsUFrameBindingFinishedProperty;
        
		/// <summary>
		/// Holds a scene object reference. Unlike the other two properties it is never serialized,
		/// so Read leaves its value unchanged.
		/// </summary>
		private uFrame.MVVM.ViewModels.P<UnityEngine.GameObject> _CursiveLetterProperty;
        
		private uFrame.MVVM.ViewModels.P<int> _MinigameNumberProperty;
        
        public KeywordBarViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Gets or sets the IsUFrameBindingFinishedProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<bool> IsUFrameBindingFinishedProperty {
            get {
                return _IsUFrameBindingFinishedProperty;
            }
            set {
                _IsUFrameBindingFinishedProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the CursiveLetterProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<UnityEngine.GameObject> CursiveLetterProperty {
            get {
                return _CursiveLetterProperty;
            }
            set {
                _CursiveLetterProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the MinigameNumberProperty viewmodel Property 
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<int> MinigameNumberProperty {
            get {
                return _MinigameNumberProperty;
            }
            set {
                _MinigameNumberProperty = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the IsUFrameBindingFinished value
        /// </summary>
        public virtual bool IsUFrameBindingFinished {
            get {
                // Throws NullReferenceException if used before Bind, or after the P object has
                // been replaced with null through the property setter.
                return IsUFrameBindingFinishedProperty.Value;
            }
            set {
                IsUFrameBindingFinishedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the CursiveLetter value
        /// </summary>
        public virtual UnityEngine.GameObject CursiveLetter {
            get {
                return CursiveLetterProperty.Value;
            }
            set {
                CursiveLetterProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the MinigameNumber value
        /// </summary>
        public virtual int MinigameNumber {
            get {
                return MinigameNumberProperty.Value;
            }
            set {
                MinigameNumberProperty.Value = value;
            }
        }
        
        public override void Bind() {
            base.Bind();
            // Every Bind call creates new property objects, so anything subscribed to an earlier
            // object keeps watching that one rather than the new one.
            this._IsUFrameBindingFinishedProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsUFrameBindingFinished");
            this._CursiveLetterProperty = new uFrame.MVVM.ViewModels.P<UnityEngine.GameObject>(this, "CursiveLetter");
            this._MinigameNumberProperty = new uFrame.MVVM.ViewModels.P<int>(this, "MinigameNumber");
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Read(stream);
			// Goes through the plain setters, so Bind must have run first.
			this.IsUFrameBindingFinished = stream.DeserializeBool("IsUFrameBindingFinished");
			this.MinigameNumber = stream.DeserializeInt("MinigameNumber");
		}

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
		{
			base.Write(stream);
			// Writes under the same keys that Read looks up; renaming a key on only one side
			// breaks the round trip.
			stream.SerializeBool("IsUFrameBindingFinished", this.IsUFrameBindingFinished);
			stream.SerializeInt("MinigameNumber", this.MinigameNumber);
		}

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
		{
			base.FillCommands(list);
		}

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
		{
			base.FillProperties(list);
			// Adds the three properties in the order Bind creates them. If this runs before Bind,
			// the entries wrap null property objects.
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsUFrameBindingFinishedProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_CursiveLetterProperty, false, false, false, false));
			list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_MinigameNumberProperty, false, false, false, false));
		}

    }
}
