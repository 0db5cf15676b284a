/*
 * Describes one illustration entry, with each value held in a reactive property: its game data
 * record, how it is acquired, a store product id, whether it is purchased, and its price. Bind
 * creates the five properties, and each plain accessor goes through one of them, so Bind must run
 * before any value is touched. Read and Write move four of the values and store the acquisition
 * type as an int. The game data record is published by FillProperties but is not part of this
 * class's serialization.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseIllustItemViewModelBase : ViewModel
    {
        
        /// <summary>
        /// Holds the game data record for the illustration. It is null until Bind runs.
        /// </summary>
        private P<GameDataEditor.GDEGame_IllustDataData> _GDEIllustDataProperty;
        
        private P<AcquisitionType> _AcquisitionTypeProperty;
        
        private P<string> _IAPProductIDProperty;
        
        private P<bool> _IsPurchasedProperty;
        
        private P<int> _PriceProperty;
        
        public BaseIllustItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<GameDataEditor.GDEGame_IllustDataData> GDEIllustDataProperty
        {
            get
            {
                return this._GDEIllustDataProperty;
            }
            set
            {
                this._GDEIllustDataProperty = value;
            }
        }
        
        public virtual P<AcquisitionType> AcquisitionTypeProperty
        {
            get
            {
                return this._AcquisitionTypeProperty;
            }
            set
            {
                this._AcquisitionTypeProperty = value;
            }
        }
        
        public virtual P<string> IAPProductIDProperty
        {
            get
            {
                return this._IAPProductIDProperty;
            }
            set
            {
                this._IAPProductIDProperty = value;
            }
        }
        
        public virtual P<bool> IsPurchasedProperty
        {
            get
            {
                return this._IsPurchasedProperty;
            }
            set
            {
                this._IsPurchasedProperty = value;
            }
        }
        
        public virtual P<int> PriceProperty
        {
            get
            {
                return this._PriceProperty;
            }
            set
            {
                this._PriceProperty = value;
            }
        }
        
        /// <summary>
        /// Plain accessor over GDEIllustDataProperty.Value. It throws NullReferenceException before
        /// Bind because the property field is still null.
        /// </summary>
        public virtual GameDataEditor.GDEGame_IllustDataData GDEIllustData
        {
            get
            {
                return this.GDEIllustDataProperty.Value;
            }
            set
            {
                this.GDEIllustDataProperty.Value = value;
            }
        }
        
        public virtual AcquisitionType AcquisitionType
        {
            get
            {
                return this.AcquisitionTypeProperty.Value;
            }
            set
            {
                this.AcquisitionTypeProperty.Value = value;
            }
        }
        
        public virtual string IAPProductID
        {
            get
            {
                return this.IAPProductIDProperty.Value;
            }
            set
            {
                this.IAPProductIDProperty.Value = value;
            }
        }
        
        public virtual bool IsPurchased
        {
            get
            {
                return this.IsPurchasedProperty.Value;
            }
            set
            {
                this.IsPurchasedProperty.Value = value;
            }
        }
        
        public virtual int Price
        {
            get
            {
                return this.PriceProperty.Value;
            }
            set
            {
                this.PriceProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // These names are what bindings see. For the four serialized values they also match
            // the keys in Read and Write, so a rename must change both places.
            this._GDEIllustDataProperty = new P<GameDataEditor.GDEGame_IllustDataData>(this, "GDEIllustData");
            this._AcquisitionTypeProperty = new P<AcquisitionType>(this, "AcquisitionType");
            this._IAPProductIDProperty = new P<string>(this, "IAPProductID");
            this._IsPurchasedProperty = new P<bool>(this, "IsPurchased");
            this._PriceProperty = new P<int>(this, "Price");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The stored int is cast straight back to AcquisitionType. C# allows this cast for any
            // int, so a stored number that matches no member still yields a value instead of an
            // error.
            this.AcquisitionType = ((AcquisitionType)(stream.DeserializeInt("AcquisitionType")));
            // Each value is set through the wrapper property, so it reaches the matching P's Value
            // setter, which is the same path bindings observe.
            this.IAPProductID = stream.DeserializeString("IAPProductID");
            this.IsPurchased = stream.DeserializeBool("IsPurchased");
            this.Price = stream.DeserializeInt("Price");
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            // The enum is written as its int value, the counterpart of the cast in Read. Both
            // sides must use the same key.
            stream.SerializeInt("AcquisitionType", ((int)(this.AcquisitionType)));
            stream.SerializeString("IAPProductID", this.IAPProductID);
            stream.SerializeBool("IsPurchased", this.IsPurchased);
            stream.SerializeInt("Price", this.Price);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The game data record is published to bindings here even though Read and Write skip
            // it.
            list.Add(new ViewModelPropertyInfo(this._GDEIllustDataProperty, false, false, false, false));
            // The third flag is set only for AcquisitionType, the one enum-typed property in this
            // class. The other properties pass all flags false.
            list.Add(new ViewModelPropertyInfo(this._AcquisitionTypeProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._IAPProductIDProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._IsPurchasedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._PriceProperty, false, false, false, false));
        }
    }
    
    public class BaseIllustItemViewModel : BaseIllustItemViewModelBase
    {
        
        public BaseIllustItemViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
