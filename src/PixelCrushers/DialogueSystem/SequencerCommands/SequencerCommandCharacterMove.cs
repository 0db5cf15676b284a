/*
 * Walks a character to the position of a target object and keeps the sequence waiting until the
 * walk ends. Start resolves the character and the target, and stops early if either is missing or
 * if they already share a position. Otherwise it subscribes MoveEnds to the PolyNavAgent's reached
 * and invalid events, then starts BaseCharacterView.Move toward the target. MoveEnds unsubscribes
 * and calls Stop; OnDestroy also unsubscribes if the command is removed before the agent reports.
 */
using UnityEngine;
using PolyNav;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandCharacterMove : SequencerCommand
    {
        /// <summary>
        /// Kept so that MoveEnds and OnDestroy can unsubscribe from the same agent.
        /// </summary>
        private PolyNavAgent _agent;
        private string _characterName;
        private GameObject _targetObject;
        private ObjectType _targetObjectType;
        private string _targetObjectName;

        public void Start()
        {
            Debug.Log("[CharacterMove]");

            _characterName = GetParameter(0);
            Debug.Log("characterName : " + _characterName);
            // The literal Player stands for the current player character, read from the Player
            // actor's CharacterType field in Lua.
            if(string.Equals(_characterName, "Player"))
            {
                _characterName = DialogueLua.GetActorField("Player", "CharacterType").AsString;
                Debug.Log("real characterName : " + _characterName);
            }
            GameObject charObject = MMTools.GetObject(ObjectType.Character, _characterName);
            if (charObject == null)
            {
                Debug.LogError("character not exist : " + _characterName);
                Stop();
                return;
            }
            _targetObjectType = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(1));
            _targetObjectName = GetParameter(2);
            _targetObject = MMTools.GetObject(_targetObjectType, _targetObjectName);
            if (_targetObject == null)
            {
                Debug.LogError("target not exist : " + _targetObjectName);
                Stop();
                return;
            }
            Debug.LogFormat("characterName : {0}, targetType : {1}, targetObject : {2}", _characterName, _targetObjectType.ToString(), _targetObject.name);

            // The character is already at the target, so no walk is started and the command stops
            // here.
            if(VectorHelper.V3Equal(_targetObject.transform.position, charObject.transform.position) == true)
            {
                Debug.LogWarning("charPos == targetPos");
                Stop();
                return;
            }

            _agent = charObject.GetComponent<PolyNavAgent>();
            if (_agent != null)
            {
                // The handlers are attached before Move starts, so an immediate reached or invalid
                // result still ends the command.
                _agent.OnDestinationInvalid += MoveEnds;
                _agent.OnDestinationReached += MoveEnds;

                // Only the target's x and y are passed; the cast to Vector2 drops z.
                StartCoroutine(charObject.GetComponent<BaseCharacterView>().Move(
                    (Vector2)_targetObject.transform.position));
            }
            else
            {
                Debug.LogError("no PolyNavAgent for moving");
                Stop();
                return;
            }
        }

        void MoveEnds()
        {
            Debug.Log("CharacterMove End : " + _characterName);
            _agent.OnDestinationInvalid -= MoveEnds;
            _agent.OnDestinationReached -= MoveEnds;
            Stop();
        }

        void OnDestroy()
        {
            if (_agent != null)
            {
                _agent.OnDestinationInvalid -= MoveEnds;
                _agent.OnDestinationReached -= MoveEnds;
            }
        }
    }
}
