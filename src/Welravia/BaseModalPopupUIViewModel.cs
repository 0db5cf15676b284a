/*
 * Modal popup view model that adds no state. Bind, Read, Write, FillCommands and FillProperties
 * only call the BasePopupUIViewModel versions, so it binds, serializes and lists exactly what the
 * base popup does. BaseModalPopupUIViewModel only passes the aggregator on. It gives
 * BaseModalPopupUIViewBase a distinct type to name.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseModalPopupUIViewModelBase : BasePopupUIViewModel
    {
        
        public BaseModalPopupUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public override void Bind()
        {
            base.Bind();
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
        }
    }
    
    public class BaseModalPopupUIViewModel : BaseModalPopupUIViewModelBase
    {
        
        public BaseModalPopupUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
