/*
 * Behavior Designer shared variable type that holds a List<string>, so a list of strings can be
 * passed between tasks.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

public class SharedStringList : SharedVariable<List<string>>
{
    /// <summary>
    /// Implicit conversion that wraps a list in a new shared variable, so the wrapper holds the
    /// given list.
    /// </summary>
    public static implicit operator SharedStringList(List<string> value) { SharedStringList sharedVariable = new SharedStringList(); sharedVariable.Value = value; return sharedVariable; }

}
