/*
 * Adds nothing to its base, whose JSON form is an empty object.
 */
namespace Welravia { 
    using uFrame.MVVM;
    using UniRx;
    
    
    public class GameEndReadyEvent : GameEndReadyEventBase {
    }
}
