/*
 * Removes an object named by type and name, optionally fading it out and optionally keeping it.
 * Characters and items go through their BaseObjectView.FadeOut coroutine with either 1.5 or 0
 * seconds. Other types either fade their SpriteRenderer or are deactivated or destroyed. Stop
 * follows every path after any fade finishes, and a missing object only logs a warning.
 */
using System.Collections;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDisappear : MMSequencerCommand
    {
        public IEnumerator Start()
        {
            Debug.Log("[Disappear]");
            ObjectType objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
            string objName = GetParameter(1);
            
            GameObject goObj = MMTools.GetObject(objType, objName);
            // Without the third and fourth parameters, the object is faded and not kept.
            bool dontDestroy = GetParameterAsBool(2, false);
            bool isFadeOut = GetParameterAsBool(3, true);

            Debug.LogFormat("ObjType : {0}, ObjName : {1}, onlyFadeOut", objType, objName, dontDestroy);
            if (goObj != null)
            {
                if (objType == ObjectType.Character ||
                    objType == ObjectType.Item)
                {
                    // Example: (Character, X) fades X over 1.5 seconds with dontDestroy set to
                    // false.
                    if (isFadeOut)
                    {
                        yield return StartCoroutine(goObj.GetComponent<BaseObjectView>().FadeOut(
                            dontDestroy, 1.5f
                        ));
                    }
                    else
                    {
                        yield return StartCoroutine(goObj.GetComponent<BaseObjectView>().FadeOut(dontDestroy, 0f));
                    }
                }
                else
                {
                    // For other types, dontDestroy matters only when there is no fade: it chooses
                    // SetActive(false) over Destroy.
                    if (isFadeOut)
                    {
                        yield return StartCoroutine(
                            MMHelper.Instance.FadeOut(goObj.GetComponent<SpriteRenderer>(), 1.5f)
                        );
                    }
                    else if (dontDestroy)
                    {
                        goObj.SetActive(false);
                    }
                    else
                    {
                        Destroy(goObj);
                    }
                }
            }
            else
            {
                Debug.LogWarningFormat("disappear failed. {0} could not be found. ", objName);
            }

            Debug.Log("Disappear End");
            Stop();
        }
    }
}
