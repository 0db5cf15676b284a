/*
 * Debug panel that adds one button per dialogue-database location and loads that level when a
 * button is clicked. Locations whose names contain an underscore are skipped. A click publishes a
 * scene transition from the current LevelScene's scene to "Level_" plus the location name, marked
 * with the "DEBUG" parameter, and then closes the panel.
 */
using System;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
    public class LevelSelectionDebugUIView : LevelSelectionDebugUIViewBase
    {
        public Transform LevelBtnContainer;

        public LevelScene levelScene
        {
            // Runs a scene-wide FindObjectOfType every time the property is read.
            get { return FindObjectOfType<LevelScene>(); }
        }

        protected override void Initialize()
        {
            CreateLevelBtn();
        }

        private void CreateLevelBtn()
        {
            // Keeps only locations whose name has no underscore. For example, "Town" is kept and
            // "Town_Inn" is skipped.
            var locationNames = DialogueManager.MasterDatabase.locations.FindAll(location => !location.Name.Contains("_"));

            for (int i = 0; i < locationNames.Count; i++)
            {
                // The button prefab is loaded from Resources on every pass through the loop.
                var obj = Resources.Load<GameObject>("Debug/BtnLevelSelectionDebug");

                var newObj = Instantiate(obj);
                newObj.name = "Btn" + locationNames[i].Name;
                // Passing false keeps the prefab's local layout instead of its world position.
                newObj.transform.SetParent(LevelBtnContainer, false);

                // The closure below captures this per-iteration copy. Capturing i would use the
                // loop variable's final value, Count, when a button is clicked.
                string tmpLocationName = locationNames[i].Name;
                
                newObj.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = locationNames[i].Name;
                newObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnButtonClicked(tmpLocationName);
                });
            }
        }

        private void OnButtonClicked(string levelName)
        {
            Debug.Log("OnButtonClicked : " + levelName);
            
            // The current scene is both unloaded and recorded as prevSceneName.
            var unloadSceneName = levelScene.sceneName;
            // For example, the location "Town" loads the scene "Level_Town".
            var loadSceneName = "Level_" + levelName;
            
            this.Publish(new SceneTransitionCommand
            {
                UnloadSceneName = unloadSceneName,
                LoadSceneName = loadSceneName,
                LoadingType = LoadingType.Hint,
                SceneSettings = new LevelSceneSettings() { prevSceneName = unloadSceneName, sceneParameter = "DEBUG"}
            });
            
            ExecuteClose();
        }
    }
}
