/*
 * Holds a float Duration as a reactive property on top of the base UI view model's state. Bind
 * creates the property, Write saves it under "Duration" after the base fields, Read restores it
 * the same way, and FillProperties registers it. It derives directly from BaseUIViewModel rather
 * than the popup base, so it has no PopupType.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseSystemMessageUIViewModelBase : BaseUIViewModel
    {
        
        /// <summary>
        /// Null until Bind; the Duration getter and setter throw if used earlier.
        /// </summary>
        private P<float> _DurationProperty;
        
        public BaseSystemMessageUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<float> DurationProperty
        {
            get
            {
                return this._DurationProperty;
            }
            set
            {
                this._DurationProperty = value;
            }
        }
        
        public virtual float Duration
        {
            get
            {
                return this.DurationProperty.Value;
            }
            set
            {
                this.DurationProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Made after base.Bind, so a property set through DurationProperty before Bind is
            // replaced.
            this._DurationProperty = new P<float>(this, "Duration");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // Read back as a float under the same key Write uses, so a value such as 2.5 written
            // out returns as 2.5.
            this.Duration = stream.DeserializeFloat("Duration");
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeFloat("Duration", this.Duration);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Appended after the base entries with all four flags false, unlike PopupType, whose
            // fourth flag is true.
            list.Add(new ViewModelPropertyInfo(this._DurationProperty, false, false, false, false));
        }
    }
    
    public class BaseSystemMessageUIViewModel : BaseSystemMessageUIViewModelBase
    {
        
        public BaseSystemMessageUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
