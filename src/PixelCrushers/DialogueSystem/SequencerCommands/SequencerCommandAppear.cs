/*
 * Shows an object at a named position as a Dialogue System sequencer command, and accepts either a
 * short or a full parameter form. Start parses the parameters into an object type and name, a
 * position type and name, a fade flag and a direction index. It then runs MMHelper.Instance.Appear
 * as a nested coroutine and calls Stop only after that finishes, so the sequence waits for the
 * appearance.
 */
using System;
using System.Collections;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAppear : MMSequencerCommand
    {
        public IEnumerator Start()
        {
            ObjectType objType = ObjectType.None;
            ObjectType posType = ObjectType.None;
            
            Debug.Log("[Appear]");
            // The short form applies only when there are at most three parameters and the first is
            // not an ObjectType name; four or more parameters always use the full form. Example:
            // (Item, X) has two parameters but starts with an ObjectType name, so it takes the
            // full form.
            bool briefVersion = Parameters.Length <= 3 &&
                                !Enum.IsDefined(typeof(ObjectType), GetParameter(0));//Appear/재민/Pos_46
            Debug.Log("brifVersion : " + briefVersion);
            
            string objName;
            string posName;
            bool isFadeIn;
            int directionIndex;
            if (briefVersion)
            {
                objName = GetParameter(0);
                // In the short form, both types are derived from the names rather than given as
                // parameters.
                objType = MMTools.GetObjectType(objName);
                posName = GetParameter(1);
                posType = MMTools.GetObjectType(posName);
                isFadeIn = MMTools.GameManager.GameStatus == GameStatus.Event;
                directionIndex = GetParameterAsInt(2, 1);
            }
            else //Appear/Item/SchoolNote/Pos_46
            {
                objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
                objName = GetParameter(1);
                // A missing position type and name fall back to the object's own. Example: (Item,
                // X) gives posType Item and posName X.
                posType = GetParameter(2) != null ? GetParameter(2).ConvertStringToEnum<ObjectType>() : objType;
                posName = GetParameter(3, objName);
                // Without a fifth parameter, fading in follows whether the game is in Event
                // status, and the direction index defaults to 1.
                isFadeIn = GetParameterAsBool(4, MMTools.GameManager.GameStatus == GameStatus.Event);
                directionIndex = GetParameterAs<int>(5, 1);
            }

            Debug.LogFormat("ObjType : {0}, ObjName : {1}, PosType : {2}, PosName : {3}, isFadeIn : {4}, directionIndex : {5}", 
                objType, objName, posType, posName, isFadeIn, directionIndex);
            yield return StartCoroutine(MMHelper.Instance.Appear(objType, objName, posType, posName, isFadeIn,
                directionIndex));

            Stop();
            
            Debug.Log("Appear End");
        }
    }
}
