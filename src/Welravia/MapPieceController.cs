/*
 * Turns a tap on a map piece into a level change. The current level comes from the Dialogue Lua
 * variable CurLevelName, and its location's LevelGroup field is compared with the piece's
 * LevelGroup enum name. A match only closes the map. Otherwise a gate location in the chosen group
 * is picked, the map is closed, and a scene transition is published that unloads the current level
 * scene and loads the chosen one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;
namespace Welravia{
	
	    public class MapPieceController : MapPieceControllerBase {
        public override void SelectMapPiece(MapPieceViewModel mapPiece)
        {
            string debugMsg = "[SelectMapPiece] ";
            LevelGroup mapLevelGroup = mapPiece.LevelGroup;
            Debug.Log(debugMsg + mapLevelGroup.ToString());

            base.SelectMapPiece(mapPiece);
            // LevelGroup.None is rejected before anything is read or published, so the map stays
            // open.
            if (mapPiece.LevelGroup == LevelGroup.None)
            {
                Debug.LogError("Should change levelgroup to other except none type");
                return;
            }
            else
            {
                string prevLevelName = DialogueLua.GetVariable("CurLevelName").AsString;

                string nextLevelName = null;

                // The groups are compared as strings, so the enum's ToString must spell the
                // location field exactly.
                string prevLocationLevelGroup = DialogueLua.GetLocationField(prevLevelName, "LevelGroup").AsString;

                if (string.Equals(prevLocationLevelGroup, mapPiece.LevelGroup.ToString()))
                {
                    Debug.Log("selected same levelgroup");
                    this.Publish(new CloseMapUICommand());
                }
                else
                {

                    if (mapPiece.LevelGroup != LevelGroup.None)
                    {
                        // Candidates are locations whose LevelGroup field equals the piece's enum
                        // name and whose IsGate flag is true.
                        List<Location> availableLocationList = DialogueManager.MasterDatabase.locations.FindAll(location
                          => string.Equals(mapPiece.LevelGroup.ToString(), location.LookupValue("LevelGroup")) && location.LookupBool("IsGate"));
                        Debug.Log("available location count : " + availableLocationList.Count);
                        // A single gate is used without checking its SceneLoadCondition. With two
                        // or more gates, the first one in database order whose condition Lua
                        // evaluates true wins. With zero gates, the loop finds nothing.
                        if (availableLocationList.Count == 1)
                        {
                            nextLevelName = availableLocationList[0].Name;
                        }
                        else
                        {
                            for (int i = 0; i < availableLocationList.Count; i++)
                            {
                                Lua.Result sceneConditionResult = DialogueLua.GetLocationField(availableLocationList[i].Name, "SceneLoadCondition");
                                string sceneCondition = sceneConditionResult.AsString;

                                bool shouldLoad = Lua.IsTrue(sceneCondition);
                                if (shouldLoad)
                                {
                                    nextLevelName = availableLocationList[i].Name;
                                    break;
                                }
                            }
                        }

                        Debug.Log("NextLevelName : " + nextLevelName);
                        // When there is no candidate, or no condition is true, nextLevelName stays
                        // null. The method then returns before closing the map or starting a
                        // transition.
                        if (nextLevelName == null)
                        {
                            Debug.LogError("No loadable gate location found for levelgroup " + mapPiece.LevelGroup);
                            return;
                        }
                        //여기서 UnloadSceneName과 LoadSceneName를 지정해줘야한다..
                        this.Publish(new CloseMapUICommand());
                        // Scene names are the location names with a Level_ prefix. Moving from
                        // location Harbor to Market unloads Level_Harbor and loads Level_Market.
                        string unloadScene = $"Level_{prevLevelName}";
                        string loadScene = $"Level_{nextLevelName}";
                        this.Publish(new SceneTransitionCommand
                        {
                            UnloadSceneName = unloadScene,
                            LoadSceneName = loadScene,
                            LoadingType = LoadingType.Hint,
                            IsFadeOut = true,
                            FadeOutDuration = 1.5f,
                            SceneSettings = new LevelSceneSettings
                            {
                                prevSceneName = unloadScene,
                                nextSceneName = loadScene,
                            }
                        });
                    }
                    else
                    {
                        Debug.LogError("Should not ouccr!!. mapPiece.LevelGroup is LevelGroup.None.Please make sure the settings in the inspector window are correct");
                        return;
                    }
                }
            }
        }
    }
}
