/*
 * Defines the chapter scene's view model, which has no state of its own. Every override only calls
 * its base, and the concrete class adds only the aggregator constructor.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using System.Collections.Generic;
namespace Welravia
{ 
    public class ChapterSceneRootViewModelBase : uFrame.MVVM.ViewModels.ViewModel 
    {
        public ChapterSceneRootViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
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
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
        }
    }

    public class ChapterSceneRootViewModel : ChapterSceneRootViewModelBase 
    {
        
        
        public ChapterSceneRootViewModel (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
