/*
 * Drives one chapter icon on a timeline. The constructor reads the chapter number from the node's
 * name, hooks the icon button and finds the quest name of the matching database item. A click
 * checks that quest's Lua fields and MMTools.DidSeeFirstEnding, then publishes a modal popup that
 * either offers a time shift or explains why it is unavailable.
 */
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
	public class ChapterNode
	{
		private int _chapterNum;
		private Transform _chapterNode;
		private Button _iconButton;
		private string _questMainName;
		
		public ChapterNode(Transform chapterNode)
		{
			_chapterNode = chapterNode;
			_iconButton = _chapterNode.Find("Icon/ButtonFrame").GetComponent<Button>();
			
			// Takes the second underscore-separated part of the name, so "Chapter_3" gives 3. A
			// name without an underscore throws IndexOutOfRangeException, and a non-numeric part
			// throws FormatException.
			_chapterNum = int.Parse(chapterNode.name.Split('_')[1]);
			_iconButton.onClick.AddListener(OnIconButtonClicked);
			
			// This has to run after _chapterNum is set, because the lookup filters on it.
			SetQuestMainName();
		}

		private void SetQuestMainName()
		{
			// Takes the first item flagged IsExperimentJournal whose Chapter equals _chapterNum.
			// If none matches, Find returns null and the next line throws.
			Item chapterEntry = DialogueManager.MasterDatabase.items.Find(item =>
				item.LookupBool("IsExperimentJournal") && item.LookupInt("Chapter") == _chapterNum);
			_questMainName = chapterEntry.Name;
		}
		
		private void OnIconButtonClicked()
		{
			Debug.Log("OnIconButtonClicked");
			GUIRefocus.SetGUIFocus(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
			
			// A quest completed before leads to a move prompt or an after-ending notice. A
			// never-completed, unassigned one gets a not-started notice. Any other state publishes
			// nothing.
			if (DialogueLua.GetQuestField(_questMainName, "IsCompletedAtLeastOnce").AsBool)
			{
				if (MMTools.DidSeeFirstEnding())
				{
					// The description shows _chapterNum + 1, so a node numbered 0 appears as 1.
					uFrameKernel.EventAggregator.Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
					{
						Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_MainCase),
						Description = string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_DoYouMoveToThisChapter_Description), _chapterNum + 1),
						Button1Callback = () =>
						{
							// This only runs when the first popup button is pressed.
							uFrameKernel.Instance.Publish(new RunTimeShiftCommand
							{
								QuestMainName = _questMainName
							});
						},
						Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Move),
						Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
					});
				}
				else
				{
					uFrameKernel.EventAggregator.Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
					{
						ModalPopupType = ModalPopupType.Notification,
						Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Guide),
						Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_CanMoveToThisChapterAfterFirstEnding_Description),
						Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
					});
				}
			}
			else if (QuestLog.GetQuestState(_questMainName) == QuestState.Unassigned)
			{
				uFrameKernel.Instance.Publish(new ShowModalPopupCommand
				{
					ModalPopupType = ModalPopupType.Notification,
					Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Guide),
					Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_ThisChapterHasNotBeenStarted_Description),
					Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
				});
			}
		}
	}
}
