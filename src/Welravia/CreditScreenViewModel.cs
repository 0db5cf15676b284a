/*
 * Defines the credit screen's view model as a pair of classes. The base class overrides binding,
 * serialization and the command and property lists only to call the SubMainMenuScreenViewModel
 * versions, and it adds no state of its own. The derived class only forwards the event aggregator
 * to the base.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    /// <summary>
    /// Adds no commands or properties, so FillCommands and FillProperties leave the lists exactly
    /// as the parent fills them.
    /// </summary>
    public class CreditScreenViewModelBase : SubMainMenuScreenViewModel
    {
        
        public CreditScreenViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
        }
    }
    
    public class CreditScreenViewModel : CreditScreenViewModelBase
    {
        
        public CreditScreenViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
