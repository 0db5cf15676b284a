/*
 * Drives the timeline screen, whose scroll content holds quest and chapter nodes as children named
 * after quests and chapters. SetupNode rebuilds the static TimelineUI dictionaries from those
 * children after game data loads or encrypted storage resets, and unlocking, refreshing,
 * localizing and player-indicator updates all read them. When the screen becomes active, a
 * coroutine waits one frame, scrolls to a pending IAP quest or to the player-indicator quest, and
 * gives that node's button controller focus. Controller focus changes scroll the timeline and are
 * remembered in oldFocusTransform so focus can be restored. SetupNode has to run before anything
 * indexes QuestNodeDict.
 */
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
	public class TimelineUIView : TimelineUIViewBase
	{
		[Inject("GameManager")]
		public GameManagerViewModel gameManager;

		private Transform _timelineElementList;

		private ScrollRect _scrollRect;

		private CanvasScaler _canvasScaler;

		/// <summary>
		/// Set by UnlockIAPQuestNode so that the next activation focuses that quest;
		/// FocusOnTimelineNode clears it after one use.
		/// </summary>
		private string _iapQuestMainNameToFocusOn;

		/// <summary>
		/// The last focused node button, put back into focus on ChangeFocus and cleared when the
		/// screen goes inactive.
		/// </summary>
		private Transform oldFocusTransform;

		protected override void Awake()
		{
			base.Awake();
			_scrollRect = uiContainer.transform.Find("PanelBackground/PanelTimeline/ScrollViewTimeline").GetComponent<ScrollRect>();
			_timelineElementList = uiContainer.transform.Find("PanelBackground/PanelTimeline/ScrollViewTimeline/Viewport/Contents");
			// The scaler of the tagged game canvas gives the reference resolution used to work out
			// the visible width when scrolling.
			GameObject gameObject = GameObject.FindWithTag("GameUICanvas");
			_canvasScaler = gameObject.GetComponent<CanvasScaler>();
		}

		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			this.OnEvent<LanguageChangedEvent>().Subscribe(delegate
			{
				LocalizeText();
			}).DisposeWith(this);
			this.OnEvent<OpenTimelineUICommand>().Subscribe(delegate
			{
				ExecuteShow();
			}).DisposeWith(this);
			this.OnEvent<CloseTimelineUICommand>().Subscribe(delegate
			{
				ExecuteClose();
			}).DisposeWith(this);
			this.OnEvent<UnlockIAPQuestEventCommand>().Subscribe(delegate(UnlockIAPQuestEventCommand a)
			{
				UnlockIAPQuestNode(a.QuestMainName);
			})
				.DisposeWith(this);
			this.OnEvent<IAPQuestEventEvent>().Subscribe(OnIAPQuestEvent).DisposeWith(this);
			this.OnEvent<RunTimeShiftCommand>().Subscribe(delegate(RunTimeShiftCommand a)
			{
				// The handler builds a new command that copies only QuestMainName before executing
				// it.
				RunTimeShiftCommand command = new RunTimeShiftCommand
				{
					QuestMainName = a.QuestMainName
				};
				ExecuteRunTimeShift(command);
			})
				.DisposeWith(this);
			this.OnEvent<EncryptedStorage.EncryptedStorageResetedEvent>().Subscribe(delegate
			{
				SetupNode();
			}).DisposeWith(this);
			// Buying any of these four package IDs can change what nodes show, so every quest node
			// is refreshed.
			this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>().Where((IAPHelper.PurchasedStorePackageProductEvent a) => string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1dc") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.storypackage") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.storypackagedc"))
				.Subscribe(delegate
				{
					RefreshAllTimelineNode();
				})
				.DisposeWith(this);
			this.OnEvent<EncryptedStorage.EncryptedStorageRefreshedEvent>().Subscribe(delegate
			{
				RefreshAllTimelineNode();
			}).DisposeWith(this);
			if (Debug.isDebugBuild)
			{
				this.OnEvent<EventConditionDataChangedFromDebugEvent>().Where((EventConditionDataChangedFromDebugEvent a) => a.EventConditionType == EventConditionType.Event).Subscribe(OnEventConditionDataChangedFromDebugEvent)
					.DisposeWith(this);
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			TimelineUI.PopupType = PopupType.NewScreen;
		}

		protected override void OnActive()
		{
			base.OnActive();
			this.Publish(default(ShowCurrencyUICommand));
			// A pending IAP quest takes priority over the player indicator quest when choosing
			// where to scroll.
			if (string.IsNullOrEmpty(_iapQuestMainNameToFocusOn))
			{
				StartCoroutine(FocusOnTimelineNode(TimelineUI.CurPlayerIndicatorQuestMainName));
			}
			else
			{
				StartCoroutine(FocusOnTimelineNode(_iapQuestMainNameToFocusOn));
			}
			// The dialog handler registered here is removed in OnInactive, which also checks that
			// the controller instance exists first.
			XBoxController.instance.RegisterFocusDialog(OnControllDialog);
			XBoxController.instance.Controll(XBoxControll.ChangeFocus);
		}

		protected override void OnInactive()
		{
			base.OnInactive();
			if (TimelineUI.QuestNodeDict != null)
			{
				foreach (KeyValuePair<string, QuestNode> item in TimelineUI.QuestNodeDict)
				{
					// Hides every node's player indicator while the screen is closed.
					item.Value.SetPlayerIndicatorInactive();
				}
			}
			if (XBoxController.instance != null)
			{
				XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
				XBoxController.instance.Controll(XBoxControll.ChangeFocus);
			}
			oldFocusTransform = null;
		}

		/// <summary>
		/// Returns false on every path.
		/// </summary>
		private bool OnControllDialog(XBoxControll controllNumber)
		{
			if (controllNumber == XBoxControll.ChangeFocus)
			{
				if (oldFocusTransform != null)
				{
					GUIRefocus.SetGUIFocus(oldFocusTransform.gameObject);
				}
			}
			else if (controllNumber == XBoxControll.PostChangeFocus)
			{
				GameObject gUIFocus = GUIRefocus.GetGUIFocus();
				if (gUIFocus == null)
				{
					return false;
				}
				// Focused buttons sit two levels below their node (for example Icon/ButtonFrame),
				// so the grandparent is the node whose position drives the scroll.
				ScrollTimeLineWhenFocusChanged(gUIFocus.transform.parent.parent);
				oldFocusTransform = gUIFocus.transform;
			}
			return false;
		}

		private void ScrollTimeLineWhenFocusChanged(Transform timelineNode)
		{
			float width = timelineNode.rectTransform().GetWidth();
			float width2 = _scrollRect.content.GetWidth();
			// The screen aspect ratio lets a height-matched canvas derive its visible width.
			float num = (float)Screen.width / (float)Screen.height;
			float num2;
			// When the scaler matches height fully, the visible width is the reference height
			// times the aspect, for example 1080 × 16/9 = 1920; otherwise the reference width is
			// used.
			if (_canvasScaler.matchWidthOrHeight == 1f)
			{
				num2 = _canvasScaler.referenceResolution.y * num;
			}
			else
			{
				num2 = _canvasScaler.referenceResolution.x;
			}
			float x = timelineNode.rectTransform().anchoredPosition3D.x;
			// This maps the node's x so that it lands centred. For example, with content 3000
			// wide, visible width 1920 and node x 1500: (1500 − 960) / (3000 − 1920) = 0.5.
			float num3 = (x - num2 / 2f) / (width2 - num2);
			Debug.Log("curPos : " + num3);
			// Nodes near either end give values outside 0..1; x = 500 in the example above gives
			// about −0.43, which clamps to 0.
			float num4 = Mathf.Clamp(num3, 0f, 1f);
			_scrollRect.horizontalNormalizedPosition = num4;
		}

		public override void ShowExecuted(ShowCommand command)
		{
			base.ShowExecuted(command);
			this.Publish(new OpenTutorialCommand
			{
				Category = "IAPQuest",
				AddtionalCategories = new List<string>
				{
					"Timeline",
					"Replay"
				},
				TutorialOpenType = TutorialOpenType.Accumulated
			});
		}

		private IEnumerator FocusOnTimelineNode(string questMainName)
		{
			// Positions and widths are read one frame after activation rather than on the
			// activating frame.
			yield return null;
			// With no target quest, the timeline scrolls to its start and focus is left unchanged.
			if (questMainName.IsNullOrEmptyOrNil())
			{
				_scrollRect.horizontalNormalizedPosition = 0f;
			}
			else
			{
				// Nodes are found by a child name equal to the quest main name.
				Transform timelineNode = _timelineElementList.Find(questMainName);
				float width = timelineNode.rectTransform().GetWidth();
				float width2 = _scrollRect.content.GetWidth();
				float num = (float)Screen.width / (float)Screen.height;
				float num2;
				if (_canvasScaler.matchWidthOrHeight == 1f)
				{
					num2 = _canvasScaler.referenceResolution.y * num;
				}
				else
				{
					num2 = _canvasScaler.referenceResolution.x;
				}
				float x = timelineNode.rectTransform().anchoredPosition3D.x;
				Debug.LogFormat("timelineNodeWidth : {0}, contentWidth : {1}, canvasWidth : {2}, curTimelineNodePosX : {3}", width, width2, num2, x);
				// Same centring formula as ScrollTimeLineWhenFocusChanged; see the worked example
				// there.
				float num3 = (x - num2 / 2f) / (width2 - num2);
				Debug.Log("curPos : " + num3);
				_scrollRect.horizontalNormalizedPosition = Mathf.Clamp(num3, 0f, 1f);
				// Prefers the node's ButtonFrame and falls back to ButtonIcon; the transform is
				// remembered for refocus even when it has no Button.
				Transform transform = timelineNode.Find("Icon/ButtonFrame");
				if (transform != null)
				{
					Button component = transform.GetComponent<Button>();
					if (component != null)
					{
						GUIRefocus.SetGUIFocus(component.gameObject);
					}
					oldFocusTransform = transform;
				}
				else
				{
					transform = timelineNode.Find("Icon/ButtonIcon");
					if (transform != null)
					{
						Button component2 = transform.GetComponent<Button>();
						if (component2 != null)
						{
							GUIRefocus.SetGUIFocus(component2.gameObject);
						}
						oldFocusTransform = transform;
					}
				}
			}
			// Clearing the pending name makes later activations fall back to the player indicator
			// quest.
			_iapQuestMainNameToFocusOn = null;
		}

		private void SetupNode()
		{
			// The dictionaries are static on TimelineUI and are cleared rather than replaced, so
			// every holder sees the rebuilt contents.
			if (TimelineUI.QuestNodeDict == null)
			{
				TimelineUI.QuestNodeDict = new Dictionary<string, QuestNode>();
			}
			else
			{
				TimelineUI.QuestNodeDict.Clear();
			}
			if (TimelineUI.ChapterNodeDict == null)
			{
				TimelineUI.ChapterNodeDict = new Dictionary<string, ChapterNode>();
			}
			else
			{
				TimelineUI.ChapterNodeDict.Clear();
			}
			Debug.Log("SetupTimelineElement");
			for (int i = 0; i < _timelineElementList.childCount; i++)
			{
				Transform child = _timelineElementList.GetChild(i);
				string name = child.name;
				// Children are classified by name: a name containing "Quest" is a quest node even
				// if it also contains "Chapter", names with neither are skipped, and a repeated
				// name makes Dictionary.Add throw.
				if (name.Contains("Quest"))
				{
					QuestNode value = new QuestNode(child);
					TimelineUI.QuestNodeDict.Add(name, value);
				}
				else if (name.Contains("Chapter"))
				{
					ChapterNode value2 = new ChapterNode(child);
					TimelineUI.ChapterNodeDict.Add(name, value2);
				}
			}
		}

		private void UnlockIAPQuestNode(string questMainName)
		{
			Debug.Log("questMainName : " + questMainName);
			_iapQuestMainNameToFocusOn = questMainName;
			// The indexer throws if no quest node has this name.
			TimelineUI.QuestNodeDict[questMainName].SetEventUnlocked(isEventUnlocked: true);
			TimelineUI.QuestNodeDict[questMainName].CheckAndUnlockNode();
		}

		private void RefreshAllTimelineNode()
		{
			if (TimelineUI.QuestNodeDict != null)
			{
				foreach (KeyValuePair<string, QuestNode> item in TimelineUI.QuestNodeDict)
				{
					item.Value.RefreshNode();
				}
			}
		}

		private void LocalizeText()
		{
			if (TimelineUI.QuestNodeDict != null)
			{
				foreach (KeyValuePair<string, QuestNode> item in TimelineUI.QuestNodeDict)
				{
					item.Value.LocalizeText();
				}
			}
		}

		private void SetPlayerIndicator()
		{
			string variable = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
			Debug.Log("lastSavedQuestMainName : " + variable);
			// Nothing changes when the last saved quest name is missing or belongs to an
			// additional event.
			if (variable.IsNullOrEmptyOrNil() || DialogueLua.GetQuestField(variable, "IsAdditionalEvent").AsBool)
			{
				return;
			}
			int asInt = DialogueLua.GetQuestField(variable, "QuestGameOrder").AsInt;
			Debug.Log("lastSavedQuestGameOrder : " + asInt);
			// A completed quest moves the indicator to the next quest that DSHelper returns; an
			// unfinished one keeps the indicator on itself.
			if (QuestLog.GetQuestState(variable) == QuestState.Success)
			{
				if (TimelineUI.QuestNodeDict.ContainsKey(variable))
				{
					TimelineUI.QuestNodeDict[variable].SetPlayerIndicatorActive(active: false);
				}
				string name = DSHelper.GetNextItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(variable).Name;
				TimelineUI.QuestNodeDict[name].SetPlayerIndicatorActive(active: true);
				// CurPlayerIndicatorQuestMainName is the focus target OnActive uses when no IAP
				// quest is pending.
				TimelineUI.CurPlayerIndicatorQuestMainName = name;
			}
			else
			{
				TimelineUI.QuestNodeDict[variable].SetPlayerIndicatorActive(active: true);
				TimelineUI.CurPlayerIndicatorQuestMainName = variable;
			}
		}

		private void OnIAPQuestEvent(IAPQuestEventEvent data)
		{
			// The indicator is recalculated only when an IAP quest event reaches its End state.
			if (data.State == IAPQuestEventState.End)
			{
				SetPlayerIndicator();
			}
		}

		protected override void OnLoadGameDataCompletedEvent()
		{
			base.OnLoadGameDataCompletedEvent();
			// Nodes are rebuilt before the indicator is placed, because SetPlayerIndicator indexes
			// QuestNodeDict.
			SetupNode();
			SetPlayerIndicator();
		}

		protected override void OnQuestEndEvent(ConversationEvent data)
		{
			base.OnQuestEndEvent(data);
			EventDetailInfo eventDetailInfo = data.ConversationInfo.EventDetailInfo;
			// Main events unlock their node when EntryNum is 1; additional events unlock it only
			// once completed.
			if ((!eventDetailInfo.IsAdditionalEvent() && eventDetailInfo.EntryNum == 1) || (eventDetailInfo.IsAdditionalEvent() && eventDetailInfo.IsCompleted()))
			{
				if (TimelineUI.QuestNodeDict.ContainsKey(eventDetailInfo.MainName))
				{
					TimelineUI.QuestNodeDict[eventDetailInfo.MainName].CheckAndUnlockNode();
				}
			}
			// Only completed main events that are not endings move the player indicator.
			if (!eventDetailInfo.IsAdditionalEvent() && !eventDetailInfo.IsEndingEvent() && eventDetailInfo.IsCompleted())
			{
				SetPlayerIndicator();
			}
		}

		private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
		{
			// The debug path unlocks on any main event without the EntryNum check, and on
			// additional events only once completed.
			if (!data.EventDetailInfo.IsAdditionalEvent() || (data.EventDetailInfo.IsAdditionalEvent() && data.EventDetailInfo.IsCompleted()))
			{
				if (TimelineUI.QuestNodeDict.ContainsKey(data.EventDetailInfo.MainName))
				{
					TimelineUI.QuestNodeDict[data.EventDetailInfo.MainName].CheckAndUnlockNode();
				}
			}
			// Unlike OnQuestEndEvent, ending events are not excluded here.
			if (!data.EventDetailInfo.IsAdditionalEvent() && data.EventDetailInfo.IsCompleted())
			{
				SetPlayerIndicator();
			}
		}
	}
}
