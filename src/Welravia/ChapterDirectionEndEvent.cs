/*
 * Adds nothing; Chapter and its JSON round-trip come from the base.
 */
namespace Welravia { 
    using uFrame.MVVM;
    using UniRx;
    
    
    public class ChapterDirectionEndEvent : ChapterDirectionEndEventBase {
    }
}
