/*
 * Sits between LuaConsoleDebugUIViewModel and BaseDebugUIViewModel without adding state. Bind,
 * Read, Write, FillCommands and FillProperties each just call the base version. What is serialized
 * and what the property and command lists hold therefore come only from the base class.
 */
using System.Collections.Generic;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;

namespace Welravia
{
    public class LuaConsoleDebugUIViewModelBase : BaseDebugUIViewModel
    {
        public LuaConsoleDebugUIViewModelBase(IEventAggregator aggregator) : base(aggregator) { }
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
}
