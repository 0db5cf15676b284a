/*
 * Concrete letter cursor view model; its one property, binding and serialization all come from
 * LetterCursorViewModelBase.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class LetterCursorViewModel : Welravia.LetterCursorViewModelBase
    {
        public LetterCursorViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
