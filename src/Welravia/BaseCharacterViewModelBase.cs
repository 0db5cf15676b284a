/*
 * Adds four observable values to a base object view model: a float speed, a fellow flag, a float
 * minimum move distance and a name string. Bind creates each P<T> wrapper under its name. The
 * plain properties read and write that wrapper's Value. Read and Write handle the four values by
 * the same names after the base data, and FillProperties reports the wrappers. The wrappers exist
 * only after Bind, so the plain properties and FillProperties need Bind to have run first.
 * BaseCharacterViewModel adds nothing but its constructor.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class BaseCharacterViewModelBase : BaseObjectViewModel
    {
        
        /// <summary>
        /// Backing wrappers stay null until Bind assigns them.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<float> _SpeedProperty;
        
        private uFrame.MVVM.ViewModels.P<bool> _IsFellowProperty;
        
        private uFrame.MVVM.ViewModels.P<float> _MinMoveDistanceProperty;
        
        private uFrame.MVVM.ViewModels.P<string> _NameInDBProperty;
        
        public BaseCharacterViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// The value properties read through these virtual getters. Bind and FillProperties use the
        /// fields directly, so overriding a getter does not change what Bind creates or what
        /// FillProperties reports.
        /// </summary>
        public virtual uFrame.MVVM.ViewModels.P<float> SpeedProperty
        {
            get
            {
                return _SpeedProperty;
            }
            set
            {
                _SpeedProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<bool> IsFellowProperty
        {
            get
            {
                return _IsFellowProperty;
            }
            set
            {
                _IsFellowProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<float> MinMoveDistanceProperty
        {
            get
            {
                return _MinMoveDistanceProperty;
            }
            set
            {
                _MinMoveDistanceProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<string> NameInDBProperty
        {
            get
            {
                return _NameInDBProperty;
            }
            set
            {
                _NameInDBProperty = value;
            }
        }
        
        /// <summary>
        /// Passes through to SpeedProperty.Value. Before Bind the wrapper is null, so using this
        /// throws NullReferenceException.
        /// </summary>
        public virtual float Speed
        {
            get
            {
                return this.SpeedProperty.Value;
            }
            set
            {
                this.SpeedProperty.Value = value;
            }
        }
        
        public virtual bool IsFellow
        {
            get
            {
                return this.IsFellowProperty.Value;
            }
            set
            {
                this.IsFellowProperty.Value = value;
            }
        }
        
        public virtual float MinMoveDistance
        {
            get
            {
                return this.MinMoveDistanceProperty.Value;
            }
            set
            {
                this.MinMoveDistanceProperty.Value = value;
            }
        }
        
        public virtual string NameInDB
        {
            get
            {
                return this.NameInDBProperty.Value;
            }
            set
            {
                this.NameInDBProperty.Value = value;
            }
        }

        /// <summary>
        /// base.Bind runs first so the base wrappers exist before these four. Each name string here
        /// matches the key Read and Write use for the same value.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this._SpeedProperty = new uFrame.MVVM.ViewModels.P<float>(this, "Speed");
            this._IsFellowProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsFellow");
            this._MinMoveDistanceProperty = new uFrame.MVVM.ViewModels.P<float>(this, "MinMoveDistance");
            this._NameInDBProperty = new uFrame.MVVM.ViewModels.P<string>(this, "NameInDB");
        }

        /// <summary>
        /// Reads the base data first, then the four values under the same keys Write uses. If a key
        /// is renamed on one side only, the two sides no longer match.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            this.Speed = stream.DeserializeFloat("Speed");
            this.IsFellow = stream.DeserializeBool("IsFellow");
            this.MinMoveDistance = stream.DeserializeFloat("MinMoveDistance");
            this.NameInDB = stream.DeserializeString("NameInDB");
        }

        /// <summary>
        /// Writes the base data, then Speed, IsFellow, MinMoveDistance and NameInDB under the keys
        /// Read expects.
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeFloat("Speed", this.Speed);
            stream.SerializeBool("IsFellow", this.IsFellow);
            stream.SerializeFloat("MinMoveDistance", this.MinMoveDistance);
            stream.SerializeString("NameInDB", this.NameInDB);
        }

        /// <summary>
        /// Appends the four backing wrappers after the base entries, in the order Bind creates
        /// them. Before Bind these fields are null.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._SpeedProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsFellowProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._MinMoveDistanceProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._NameInDBProperty, false, false, false, false));
        }
    }
    
    /// <summary>
    /// The concrete character view model, which only forwards the aggregator to the base
    /// constructor.
    /// </summary>
    public class BaseCharacterViewModel : BaseCharacterViewModelBase
    {
        
        public BaseCharacterViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
