/*
 * Reflects Dialogue System location data onto the world map. Initialize caches the locations whose
 * name contains LevelGroup_. CheckAndUnlockLevelGroup re-evaluates each cached location's
 * OpenCondition and writes its IsUnlocked field. SetupMapPiece copies that field and the player's
 * current group onto the map pieces. CheckAndUnlockLevelGroup sees no locations until Initialize
 * has run, since the cache starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
namespace Welravia{
	
	    public class MapUIController : MapUIControllerBase {
        List<Location> levelGroupLocationList = new List<Location>();
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            levelGroupLocationList = DialogueManager.MasterDatabase.locations.FindAll(a => a.Name.Contains("LevelGroup_"));

        }

        public override void SetupMapPiece(MapUIViewModel mapUI)
        {
            base.SetupMapPiece(mapUI);
            Debug.Log("[SetupMapPiece]");
            string curLevelName = DialogueLua.GetVariable("CurLevelName").AsString;
            string curLevelGroup = DialogueLua.GetLocationField(curLevelName, "LevelGroup").AsString;
            Debug.LogFormat("curLevelName : {0}, curLevelGroup : {1}", curLevelName, curLevelGroup);
            for (int i = 0; i < mapUI.MapPieceCollection.Count; i++)
            {
                // Each piece reads the location named LevelGroup_ followed by its enum name. This
                // ties it to the locations that CheckAndUnlockLevelGroup writes, as long as their
                // names follow that pattern.
                mapUI.MapPieceCollection[i].IsUnlocked = DialogueLua.GetLocationField("LevelGroup_" + mapUI.MapPieceCollection[i].LevelGroup.ToString(), "IsUnlocked").AsBool;
                Debug.LogFormat("LevelGroup : {0}, IsUnlocked : {1}", 
                    mapUI.MapPieceCollection[i].LevelGroup.ToString(), mapUI.MapPieceCollection[i].IsUnlocked);
                // Pieces outside the current level's group are cleared, so no flag is left over
                // from an earlier setup.
                if (string.Equals(mapUI.MapPieceCollection[i].LevelGroup.ToString(), curLevelGroup))
                {
                    mapUI.MapPieceCollection[i].IsPlayerHere = true;
                }
                else
                {
                    mapUI.MapPieceCollection[i].IsPlayerHere = false;
                }
            }
        }

        /// <summary>
        /// Unlocks are not permanent: a false OpenCondition locks the group again. The old
        /// IsUnlocked value is read before writing, so only a change from false to true is
        /// announced, and only when noTimeShift is true. A group unlocked while noTimeShift is
        /// false is never announced later, because its stored state is already true.
        /// </summary>
        public override void CheckAndUnlockLevelGroup(MapUIViewModel viewModel, bool noTimeShift)
        {
            base.CheckAndUnlockLevelGroup(viewModel, noTimeShift);
            for (int i = 0; i < levelGroupLocationList.Count; i++)
            {
                if (Lua.IsTrue(levelGroupLocationList[i].LookupValue("OpenCondition")))
                {
                    bool prevState = DialogueLua.GetLocationField(levelGroupLocationList[i].Name, "IsUnlocked").AsBool;
                    DialogueLua.SetLocationField(levelGroupLocationList[i].Name, "IsUnlocked", true);
                    if (!prevState)
                    {
                        if (noTimeShift)//if current interactive level scene is not prolog, show message
                        {
                            this.Publish(new EnqueueGameMessageCommand
                            {
                                MessageInfo = new GameMessageInfo
                                {
                                    MessageType = GameMessageType.LevelGroup,
                                    Message = DialogueManager.MasterDatabase.GetLocation(levelGroupLocationList[i].Name).LocalizedName
                                }
                            });
                            this.Publish(new LevelGroupUnlockedEvent
                            {
                                LevelGroupName = levelGroupLocationList[i].Name
                            });
                        }
                    }
                }
                else
                {
                    DialogueLua.SetLocationField(levelGroupLocationList[i].Name, "IsUnlocked", false);
                }
            }
        }
    }
}
