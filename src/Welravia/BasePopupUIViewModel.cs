/*
 * Adds a PopupType reactive property to the shared UI view model base. Bind creates the property,
 * Write saves it as an int under "PopupType" after the base fields, Read casts it back to the
 * enum, and FillProperties registers it after the base entries. BasePopupUIViewModel is the
 * concrete class that other popup view models derive from.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BasePopupUIViewModelBase : BaseUIViewModel
    {
        
        /// <summary>
        /// Null until Bind runs; the PopupType getter and setter go through it, so they throw if
        /// used before Bind.
        /// </summary>
        private P<PopupType> _PopupTypeProperty;
        
        public BasePopupUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<PopupType> PopupTypeProperty
        {
            get
            {
                return this._PopupTypeProperty;
            }
            set
            {
                this._PopupTypeProperty = value;
            }
        }
        
        public virtual PopupType PopupType
        {
            get
            {
                return this.PopupTypeProperty.Value;
            }
            set
            {
                this.PopupTypeProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Created after base.Bind, so any property assigned through PopupTypeProperty before
            // Bind is replaced here.
            this._PopupTypeProperty = new P<PopupType>(this, "PopupType");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The stored int is cast back to the enum, which succeeds even for a number with no
            // named member; Write saves the same value with the same key.
            this.PopupType = ((Welravia.PopupType)(stream.DeserializeInt("PopupType")));
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeInt("PopupType", ((int)(this.PopupType)));
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Appended after the base class's entries; the fourth flag is true here, while
            // Duration in the system message view model passes false.
            list.Add(new ViewModelPropertyInfo(this._PopupTypeProperty, false, false, true, false));
        }
    }
    
    public class BasePopupUIViewModel : BasePopupUIViewModelBase
    {
        
        public BasePopupUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
