/*
 * Behavior tree condition that succeeds when the Dialogue System's Player actor field
 * CharacterType equals the name of the chosen FellowName value.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine;
using UnityEngine.Serialization;
using UniRx;


[TaskCategory("Welravia")]
public class IsPlayerCharacterMatch : Conditional
{
    public FellowName character;
    private string curPlayerCharacter;

    public override void OnStart()
    {
        base.OnStart();
        // Read once per task start, so a change made while the task runs is not seen until it
        // starts again.
        curPlayerCharacter = DialogueLua.GetActorField("Player", "CharacterType").AsString;
    }

    public override TaskStatus OnUpdate()
    {
        return (curPlayerCharacter == character.ToString()) ? TaskStatus.Success : TaskStatus.Failure;
    }
}
