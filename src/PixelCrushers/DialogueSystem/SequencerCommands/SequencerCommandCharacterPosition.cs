/*
 * Places a character directly on a target object's position without walking. It resolves both
 * objects and stops with an error if either is missing. It halts any PolyNavAgent on the
 * character, then copies the target's IsoObject position onto the character's IsoObject. Stop is
 * called in every path, including when either IsoObject is absent.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using PolyNav;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandCharacterPosition : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[CharacterPosition]");

            string charName = GetParameter(0);
            GameObject charObject = MMTools.GetObject(ObjectType.Character, charName);
            if (charObject == null)
            {
                Debug.LogError("character not exist : " + charName);
                Stop();
                return;
            }
            ObjectType targetType = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(1));
            string targetName = GetParameter(2);
            GameObject targetObject = MMTools.GetObject(targetType, targetName);
            if (targetObject == null)
            {
                Debug.LogError("target not exist : " + targetName);
                Stop();
                return;
            }
            Debug.LogFormat("characterName : {0}, targetType : {1}, targetObject : {2}", charName, targetType.ToString(), targetObject.name);

            // The agent is stopped first so that a path already in progress does not carry the
            // character away from the new position.
            PolyNavAgent agent = charObject.GetComponent<PolyNavAgent>();
            if (agent != null)
            {
                agent.Stop();
            }

            IsoObject charObjectIsoObject = charObject.GetComponent<IsoObject>();
            IsoObject targetObjectIsoObject = targetObject.GetComponent<IsoObject>();
            if (charObjectIsoObject != null && targetObjectIsoObject != null)
            {
                charObjectIsoObject.Position = targetObjectIsoObject.Position;
            }
            else
            {
                Debug.LogError("no IsoObject for moving");
            }
            Stop();
        }
    }
}
