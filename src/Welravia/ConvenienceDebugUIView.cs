/*
 * A debug panel that edits saved data and dialogue state directly. Bind connects the two buttons,
 * the log toggle and the ending-count field to private handlers. OnActive refills the field from
 * the save record each time the panel becomes active. The handlers do one of four things: write
 * endingCount and save, publish unlock commands for a fixed set of quests, switch Unity logging,
 * or mark every matching dialogue item complete and unlock every LevelGroup before publishing a
 * save and then a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameDataEditor;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image; 
using UnityEngine.EventSystems;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.MVVM.ViewModels;
using System.Runtime.CompilerServices;
using uFrame.IOC;

namespace Welravia
{
    public class ConvenienceDebugUIView : ConvenienceDebugUIViewBase
    {
        /// <summary>
        /// Scene-assigned controls; Bind uses all four, so each must be set in the inspector.
        /// </summary>
        public Button allIAPEventUnlockButton;
        public Button completeAllEventButton;
        public InputField endingCountInputField;
        public Toggle showLogToggle;

        /// <summary>
        /// Handlers are attached once per bind; the input field listener fires on end of edit, not
        /// on every keystroke.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(allIAPEventUnlockButton, OnAllIAPEventUnlockButtonClicked);
            this.BindButtonToHandler(completeAllEventButton, OnCompleteAllQuestButtonClicked);
            this.BindToggleToHandler(showLogToggle, OnShowLogToggled);
            endingCountInputField.onEndEdit.AddListener(OnInputEndingCountEndEdit);
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Reads the single save record keyed by GDEItemKeys.Game_SaveData_SaveData, so the
            // field shows the stored count rather than leftover text from an earlier edit.
            GDEGame_SaveDataData saveDataData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
            endingCountInputField.text = saveDataData.endingCount.ToString();
        }

        private void OnShowLogToggled(bool active)
        {
            Debug.Log($"active : {active}");
            // Switches Unity logging globally, not only for this panel; the line above is printed
            // before the switch, so turning logging off still prints it once.
            Debug.unityLogger.logEnabled = active;
        }

        /// <summary>
        /// Text that Int32.TryParse rejects (empty, letters, beyond int range) is ignored and the
        /// stored count stays as it was; "3" sets endingCount to 3 and saves through
        /// GDEDataManager.Save.
        /// </summary>
        private void OnInputEndingCountEndEdit(string text)
        {
            int endingCount = 0;
            if (Int32.TryParse(text, out endingCount))
            {
                GDEGame_SaveDataData saveDataData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
                saveDataData.endingCount = endingCount;
                GDEDataManager.Save();
            }
        }

        /// <summary>
        /// Publishes twelve unlock commands in order, Quest_18 through Quest_29, each flagged
        /// ByDebugUI = true.
        /// </summary>
        private void OnAllIAPEventUnlockButtonClicked()
        {
            Debug.Log("OnAllIAPEventUnlockButtonClicked");
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_18", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_19", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_20", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_21", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_22", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_23", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_24", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_25", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_26", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_27", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_28", ByDebugUI = true});
            this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_29", ByDebugUI = true});
        }

        private void OnCompleteAllQuestButtonClicked()
        {
			Debug.Log("BuildEventInOrderOfGameDict");
			
			List<Item> questItems = new List<Item>();
			// Keeps every dialogue-database item whose name contains any of the four substrings;
			// string.Contains is case-sensitive.
			questItems = DialogueManager.MasterDatabase.items.FindAll(delegate(Item Item)
			{
				return Item.Name.Contains("Quest") || Item.Name.Contains("LevelChange") || Item.Name.Contains("Minigame") || Item.Name.Contains("Direction");
			});
			
			for (int questIndex = 0; questIndex < questItems.Count; questIndex++)
			{
				EventDetailInfo eventDetailInfo = new EventDetailInfo(questItems[questIndex].Name);
				string entryListString = string.Empty;
				// Builds a comma-separated list of entry numbers 1 to EntrySize: the first number
				// goes in without a comma and later ones add ",n", so EntrySize 3 gives "1,2,3".
				// EntrySize 0 leaves the string empty.
				for (int entryIndex = 1; entryIndex <= eventDetailInfo.EntrySize; entryIndex++)
				{
					if ( MMTools.IsNullOrEmptyOrNil(entryListString) )
						entryListString += entryIndex;
					else 
						entryListString += "," + entryIndex;
				}
				// Stores the full entry list and the completed flag on the Lua quest named by the
				// event's MainName, so every entry counts as completed at least once.
				DialogueLua.SetQuestField(eventDetailInfo.MainName, "EntryCompletedAtLeastOnceList", entryListString);
				DialogueLua.SetQuestField(eventDetailInfo.MainName, "IsCompletedAtLeastOnce", true);
			}

			//레벨도 오픈해주자
			UnlockAllLevelGroup();
			
			// Save is published before load, so the reload comes after the request to store the
			// Lua changes made above.
			this.Publish(new SaveGameDataCommand());
			this.Publish(new LoadGameDataCommand());
        }

		/// <summary>
		/// Sets IsUnlocked on one Lua location per LevelGroup enum name; a member named A maps to
		/// location "LevelGroup_A". Adding an enum member extends this loop automatically.
		/// </summary>
		private void UnlockAllLevelGroup()
		{
			string[] levelGroups = Enum.GetNames(typeof(LevelGroup));

			for (int index = 0; index < levelGroups.Length; index++)
			{
				DialogueLua.SetLocationField($"LevelGroup_{levelGroups[index]}", "IsUnlocked", true);
			}
		}
    }
}
