// ReSharper disable CheckNamespace
// ReSharper disable RedundantNameQualifier
// ReSharper disable SuggestUseVarKeywordEvident
// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.MVVM;

namespace Welravia
{

	#region Structs

	/// <summary>
	/// Carries the event type and popup type that a return to the previous game status restores.
	/// Both are written to JSON as their underlying int values, so renumbering either enum changes
	/// the meaning of JSON that was already stored.
	/// </summary>
	public struct GameStatusChangeToPrevStatusCommand : uFrame.MVVM.IJSonSerializable
	{
		private EventType _PrevEventType;
		private PopupType _PrevPopupType;

		public EventType PrevEventType
		{
			get { return _PrevEventType; }
			set { _PrevEventType = value; }
		}

		public PopupType PrevPopupType
		{
			get { return _PrevPopupType; }
			set { _PrevPopupType = value; }
		}

		public string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("PrevEventType", new uFrame.Json.JSONData((int)PrevEventType));

			n.Add("PrevPopupType", new uFrame.Json.JSONData((int)PrevPopupType));


			return n.ToString();
		}

		public void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			// Both enum keys are read without a presence check, unlike the optional fields of the
			// class-based types below.
			PrevEventType = (EventType)n["PrevEventType"].AsInt;
			PrevPopupType = (PopupType)n["PrevPopupType"].AsInt;
		}


	}

	/// <summary>
	/// Holds a filter duration and colour for a camera filter command; CameraFilterCommand is the
	/// concrete type.
	/// </summary>
	public class CameraFilterCommandBase : uFrame.MVVM.IJSonSerializable
	{
		private float _Duration;
		private UnityEngine.Color _Color;

		public CameraFilterCommandBase()
		{
		}


		public float Duration
		{
			get { return _Duration; }
			set { _Duration = value; }
		}

		public UnityEngine.Color Color
		{
			get { return _Color; }
			set { _Color = value; }
		}

		public virtual string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			// The JSON carries Duration alone, so Color is neither written here nor read back in
			// Deserialize.
			n.Add("Duration", new uFrame.Json.JSONData(Duration));


			return n.ToString();
		}

		public virtual void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			// Duration is assigned only when its key gives a non-null node; otherwise the instance
			// keeps the Duration it already had.
			if (n["Duration"] != null)
			{
				Duration = n["Duration"].AsFloat;
			}

		}
	}

	/// <summary>
	/// Reports a conversation's state and type. The ConversationInfo reference is not part of the
	/// JSON, so a deserialized copy leaves it at its default.
	/// </summary>
	public struct ConversationEvent : uFrame.MVVM.IJSonSerializable
	{
		private ConversationEventState _State;
		private ConversationType _ConversationType;
		private ConversationInfo _ConversationInfo;

		public ConversationEventState State
		{
			get { return _State; }
			set { _State = value; }
		}

		public ConversationType ConversationType
		{
			get { return _ConversationType; }
			set { _ConversationType = value; }
		}

		public ConversationInfo ConversationInfo
		{
			get { return _ConversationInfo; }
			set { _ConversationInfo = value; }
		}

		public string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("State", new uFrame.Json.JSONData((int)State));

			n.Add("ConversationType", new uFrame.Json.JSONData((int)ConversationType));


			return n.ToString();
		}

		public void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			State = (ConversationEventState)n["State"].AsInt;
			ConversationType = (ConversationType)n["ConversationType"].AsInt;
		}



	}

	/// <summary>
	/// Base data for an event, filled in by EventDetailInfo from a quest name and quest fields. The
	/// Serialize/Deserialize pair writes and reads all seven properties.
	/// </summary>
	public class EventDetailInfoBase : uFrame.MVVM.IJSonSerializable
	{
		private EventType _EventType;
		private EventProgressType _EventProgressType;
		private string _FullName;
		private string _MainName;
		private int _EventNum;
		private int _EntryNum;
		private int _EntrySize;

		public EventDetailInfoBase()
		{
		}


		public EventType EventType
		{
			get { return _EventType; }
			set { _EventType = value; }
		}

		public EventProgressType EventProgressType
		{
			get { return _EventProgressType; }
			set { _EventProgressType = value; }
		}

		public string FullName
		{
			get { return _FullName; }
			set { _FullName = value; }
		}

		public string MainName
		{
			get { return _MainName; }
			set { _MainName = value; }
		}

		public int EventNum
		{
			get { return _EventNum; }
			set { _EventNum = value; }
		}

		public int EntryNum
		{
			get { return _EntryNum; }
			set { _EntryNum = value; }
		}

		public int EntrySize
		{
			get { return _EntrySize; }
			set { _EntrySize = value; }
		}

		public virtual string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("EventType", new uFrame.Json.JSONData((int)EventType));

			n.Add("EventProgressType", new uFrame.Json.JSONData((int)EventProgressType));

			n.Add("FullName", new uFrame.Json.JSONData(FullName));

			n.Add("MainName", new uFrame.Json.JSONData(MainName));

			n.Add("EventNum", new uFrame.Json.JSONData(EventNum));

			n.Add("EntryNum", new uFrame.Json.JSONData(EntryNum));

			n.Add("EntrySize", new uFrame.Json.JSONData(EntrySize));


			return n.ToString();
		}

		public virtual void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			// The two enum properties are read unconditionally; the string and int properties
			// after them keep their current values when their keys are absent.
			EventType = (EventType)n["EventType"].AsInt;
			EventProgressType = (EventProgressType)n["EventProgressType"].AsInt;
			if (n["FullName"] != null)
			{
				FullName = n["FullName"].AsString;
			}

			if (n["MainName"] != null)
			{
				MainName = n["MainName"].AsString;
			}

			if (n["EventNum"] != null)
			{
				EventNum = n["EventNum"].AsInt;
			}

			if (n["EntryNum"] != null)
			{
				EntryNum = n["EntryNum"].AsInt;
			}

			if (n["EntrySize"] != null)
			{
				EntrySize = n["EntrySize"].AsInt;
			}

		}
	}

	/// <summary>
	/// Wraps a NormalStatusActionInfo for AddActionToNormalStatusActionCommand. Its JSON form is an
	/// empty object and Deserialize reads nothing, so the wrapped info does not survive a round
	/// trip.
	/// </summary>
	public class AddActionToNormalStatusActionCommandBase : uFrame.MVVM.IJSonSerializable
	{
		private NormalStatusActionInfo _NormalStatusActionInfo;

		public AddActionToNormalStatusActionCommandBase()
		{
		}


		public NormalStatusActionInfo NormalStatusActionInfo
		{
			get { return _NormalStatusActionInfo; }
			set { _NormalStatusActionInfo = value; }
		}

		public virtual string Serialize()
		{
			var n = new uFrame.Json.JSONClass();


			return n.ToString();
		}

		public virtual void Deserialize(string json)
		{
		}
	}

	/// <summary>
	/// Pairs a normal-status action type with a delegate to run. Only the type is written to JSON,
	/// so the Action field of a deserialized copy stays null.
	/// </summary>
	public struct NormalStatusActionInfo : uFrame.MVVM.IJSonSerializable
	{
		private NormalStatusActionType _NormalStatusActionType;
		private System.Action _Action;

		public NormalStatusActionType NormalStatusActionType
		{
			get { return _NormalStatusActionType; }
			set { _NormalStatusActionType = value; }
		}

		public System.Action Action
		{
			get { return _Action; }
			set { _Action = value; }
		}

		public string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("NormalStatusActionType", new uFrame.Json.JSONData((int)NormalStatusActionType));


			return n.ToString();
		}

		public void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			NormalStatusActionType = (NormalStatusActionType)n["NormalStatusActionType"].AsInt;
		}


	}

	/// <summary>
	/// Describes a game status change as previous/current pairs of status, event type and popup
	/// type, plus the kind of change. All seven values round-trip as ints.
	/// </summary>
	public struct GameStatusChangedEvent : uFrame.MVVM.IJSonSerializable
	{
		private GameStatus _PrevStatus;
		private GameStatus _Status;
		private EventType _PrevEventType;
		private EventType _EventType;
		private PopupType _PrevPopupType;
		private PopupType _PopupType;
		private GameStatusChangeType _ChangeType;

		public GameStatus PrevStatus
		{
			get { return _PrevStatus; }
			set { _PrevStatus = value; }
		}

		public GameStatus Status
		{
			get { return _Status; }
			set { _Status = value; }
		}

		public EventType PrevEventType
		{
			get { return _PrevEventType; }
			set { _PrevEventType = value; }
		}

		public EventType EventType
		{
			get { return _EventType; }
			set { _EventType = value; }
		}

		public PopupType PrevPopupType
		{
			get { return _PrevPopupType; }
			set { _PrevPopupType = value; }
		}

		public PopupType PopupType
		{
			get { return _PopupType; }
			set { _PopupType = value; }
		}

		public GameStatusChangeType ChangeType
		{
			get { return _ChangeType; }
			set { _ChangeType = value; }
		}

		public string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("PrevStatus", new uFrame.Json.JSONData((int)PrevStatus));

			n.Add("Status", new uFrame.Json.JSONData((int)Status));

			n.Add("PrevEventType", new uFrame.Json.JSONData((int)PrevEventType));

			n.Add("EventType", new uFrame.Json.JSONData((int)EventType));

			n.Add("PrevPopupType", new uFrame.Json.JSONData((int)PrevPopupType));

			n.Add("PopupType", new uFrame.Json.JSONData((int)PopupType));

			n.Add("ChangeType", new uFrame.Json.JSONData((int)ChangeType));


			return n.ToString();
		}

		public void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			PrevStatus = (GameStatus)n["PrevStatus"].AsInt;
			Status = (GameStatus)n["Status"].AsInt;
			PrevEventType = (EventType)n["PrevEventType"].AsInt;
			EventType = (EventType)n["EventType"].AsInt;
			PrevPopupType = (PopupType)n["PrevPopupType"].AsInt;
			PopupType = (PopupType)n["PopupType"].AsInt;
			ChangeType = (GameStatusChangeType)n["ChangeType"].AsInt;
		}


	}

	/// <summary>
	/// Base data for a conversation, set up by the ConversationInfo constructor from a conversation
	/// title.
	/// </summary>
	public class ConversationInfoBase : uFrame.MVVM.IJSonSerializable
	{
		private string _Name;
		private ConversationType _Type;
		private int _StartDialogueEntryID;
		private string _Trigger;
		private EventDetailInfo _EventDetailInfo;

		public ConversationInfoBase()
		{
		}


		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		public ConversationType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		public int StartDialogueEntryID
		{
			get { return _StartDialogueEntryID; }
			set { _StartDialogueEntryID = value; }
		}

		public string Trigger
		{
			get { return _Trigger; }
			set { _Trigger = value; }
		}

		public EventDetailInfo EventDetailInfo
		{
			get { return _EventDetailInfo; }
			set { _EventDetailInfo = value; }
		}

		/// <summary>
		/// StartDialogueEntryID is written as an int, but the EventDetailInfo reference is not
		/// written at all.
		/// </summary>
		public virtual string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("Name", new uFrame.Json.JSONData(Name));

			n.Add("Type", new uFrame.Json.JSONData((int)Type));

			n.Add("StartDialogueEntryID", new uFrame.Json.JSONData(StartDialogueEntryID));

			n.Add("Trigger", new uFrame.Json.JSONData(Trigger));


			return n.ToString();
		}

		public virtual void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			if (n["Name"] != null)
			{
				Name = n["Name"].AsString;
			}

			// Type is read unconditionally, while Name, StartDialogueEntryID and Trigger are
			// assigned only when their keys are present.
			Type = (ConversationType)n["Type"].AsInt;
			if (n["StartDialogueEntryID"] != null)
			{
				StartDialogueEntryID = n["StartDialogueEntryID"].AsInt;
			}

			if (n["Trigger"] != null)
			{
				Trigger = n["Trigger"].AsString;
			}

		}
	}

	/// <summary>
	/// Starts an event for a conversation. Only NoPopup is written to JSON; a missing key leaves
	/// NoPopup at its current value, which is false for a default struct.
	/// </summary>
	public struct StartEventCommand : uFrame.MVVM.IJSonSerializable
	{
		private bool _NoPopup;
		private ConversationInfo _ConversationInfo;

		public bool NoPopup
		{
			get { return _NoPopup; }
			set { _NoPopup = value; }
		}

		public ConversationInfo ConversationInfo
		{
			get { return _ConversationInfo; }
			set { _ConversationInfo = value; }
		}

		public string Serialize()
		{
			var n = new uFrame.Json.JSONClass();

			n.Add("NoPopup", new uFrame.Json.JSONData(NoPopup));


			return n.ToString();
		}

		public void Deserialize(string json)
		{
			var n = uFrame.Json.JSON.Parse(json);
			if (n["NoPopup"] != null)
			{
				NoPopup = n["NoPopup"].AsBool;
			}

		}


	}

	/// <summary>
	/// Starts an action conversation. Its JSON form is an empty object, so the ConversationInfo it
	/// carries is not part of it.
	/// </summary>
	public struct StartActionConversationCommand : uFrame.MVVM.IJSonSerializable
	{
		private ConversationInfo _ConversationInfo;

		public ConversationInfo ConversationInfo
		{
			get { return _ConversationInfo; }
			set { _ConversationInfo = value; }
		}

		public string Serialize()
		{
			var n = new uFrame.Json.JSONClass();


			return n.ToString();
		}

		public void Deserialize(string json)
		{
		}


	}
	#endregion

	#region Classes
	/// <summary>
	/// Concrete command that adds an entry to the normal-status actions; all of its data comes from
	/// the base class.
	/// </summary>
	public class AddActionToNormalStatusActionCommand : AddActionToNormalStatusActionCommandBase
	{
		public AddActionToNormalStatusActionCommand()
		{
		}
	}
	public class CameraFilterCommand : CameraFilterCommandBase
	{
		public CameraFilterCommand()
		{
		}
	}
	/// <summary>
	/// Conversation info built by parsing a title of the form "Type/Trigger".
	/// </summary>
	public class ConversationInfo : ConversationInfoBase
	{

		public ConversationInfo(string conversationTitle)
		{
			// Example: "Quest/Talk" splits to ["Quest","Talk"]. Segments after the second are
			// ignored, and a title without '/' throws IndexOutOfRangeException when the code reads
			// index 1.
			var conversationInfoArray = conversationTitle.Split('/');
			Type = MMTools.ConvertStringToEnum<ConversationType>(conversationInfoArray[0]);
			Trigger = conversationInfoArray[1];
			// Name is rebuilt from the parsed enum's name rather than copied from the title, so it
			// always uses the enum's own spelling. StartDialogueEntryID and EventDetailInfo are
			// left unset here.
			Name = Type + "/" + Trigger;
		}

		public bool IsEvent()
		{
			// Ties the two enums together by name: a conversation counts as an event when its
			// ConversationType name is also a defined EventType name.
			return System.Enum.IsDefined(typeof (EventType), Type.ToString());
		}
	}
	/// <summary>
	/// Event details derived from a quest name, with helpers that read and write that quest's
	/// state, entry states and Lua fields in the Dialogue System. Every quest call uses MainName,
	/// so MainName must match a quest in the database.
	/// </summary>
	public class EventDetailInfo : EventDetailInfoBase
	{
		/// <summary>
		/// These four flags and the product ID are read once in the constructor; later changes to
		/// the quest fields are not reflected until a new instance is built.
		/// </summary>
		private string _iapProductID;
		private bool _isIAPEvent;
		private bool _isExperimentJournal;
		private bool _isAdditionalEvent;

		public EventDetailInfo(string questName)
		{
			// Example: "Quest_17_2" gives EventNum 17 and EntryNum 2. "Quest_17" gives EntryNum 0
			// and FullName "Quest_17_0". Fewer than two segments throws IndexOutOfRangeException,
			// and a non-numeric number throws FormatException from int.Parse.
			var questNameArray = questName.Split('_');
			EventType = MMTools.ConvertStringToEnum<EventType>(questNameArray[0]);
			EventNum = int.Parse(questNameArray[1]);
			EntryNum = questNameArray.Length > 2 ? int.Parse(questNameArray[2]) : 0;
			// MainName is rebuilt from the parsed number, so "Quest_017" maps to quest "Quest_17".
			MainName = questNameArray[0] + "_" + EventNum;
			FullName = MainName + "_" + EntryNum;


			string eventProgressType = DialogueLua.GetQuestField(MainName, "EventProgressType").AsString;
			// A missing, empty or nil EventProgressType field defaults to Optional.
			EventProgressType = MMTools.IsNullOrEmptyOrNil(eventProgressType) ? EventProgressType.Optional : MMTools.ConvertStringToEnum<EventProgressType>(eventProgressType);

			// EntrySize is the quest's entry count; entries are addressed by number from 1 to
			// EntrySize in the loops below.
			EntrySize = QuestLog.GetQuestEntryCount(MainName);

			_isIAPEvent = DialogueLua.GetQuestField(MainName, "IsIAPEvent").AsBool;

			// Example: an IAP event with MainName "Quest_17" gets the key "IAP_Quest_17". Non-IAP
			// events get an empty key.
			_iapProductID = _isIAPEvent ? "IAP_" + MainName : string.Empty;

			_isExperimentJournal = DialogueLua.GetQuestField(MainName, "IsExperimentJournal").AsBool;

			_isAdditionalEvent = DialogueLua.GetQuestField(MainName, "IsAdditionalEvent").AsBool;
		}

		/// <summary>
		/// Changes only the entry part of the name. MainName stays the same, so every quest call
		/// still targets the same quest.
		/// </summary>
		public void SetEntryNum(int entryNum)
		{
			EntryNum = entryNum;
			FullName = MainName + "_" + EntryNum;
		}

		/// <summary>
		/// 이벤트가 완료되었는지 확인
		/// </summary>
		public bool IsCompleted()
		{
			// Linear events are complete when every entry is Success. Example: with EntrySize 3
			// and two successful entries, 2 != 3 gives false. With EntrySize 0 the count is 0,
			// which equals 0, so the result is true.
			if (EventProgressType == EventProgressType.Linear)
			{
				return GetCompletedEntryCount() == EntrySize;
			}

			// Optional events look only at the last entry (number EntrySize); earlier entries do
			// not matter.
			if (EventProgressType == EventProgressType.Optional)
			{
				return GetEventEntryState(EntrySize) == QuestState.Success;
			}

			// Progress types other than Linear and Optional never report completion.
			return false;
		}

		/// <summary>
		/// 이벤트가 적어도 1회 이상 완료된 적이 있는지 확인
		/// </summary>
		public bool IsEventCompletedAtLeastOnce()
		{
			bool isCompletedAtLeastOnce = DialogueLua.GetQuestField(MainName, "IsCompletedAtLeastOnce").AsBool;
			return isCompletedAtLeastOnce;
		}

		/// <summary>
		/// 이벤트(Entry)가 적어도 1회 이상 완료된 적이 있는지 확인
		/// </summary>
		public bool IsEntryCompletedAtLeastOnce(int entryNum)
		{
			// The list is a comma-separated string of entry numbers kept up to date by
			// SetEventEntryState.
			var completedList = DialogueLua.GetQuestField(MainName, "EntryCompletedAtLeastOnceList").AsString;
			if (string.IsNullOrEmpty(completedList))
			{
				return false;
			}

			// Tokens are compared whole, so in "1,13" entry 3 is not found, while entry 13 and
			// entry 1 are.
			var completedEntries = completedList.Split(',');
			return completedEntries.Contains(entryNum.ToString());
		}

		public bool IsEndingEvent()
		{
			// Ending events are matched by name: entry 2 of Quest_17, or Quest_105 once
			// IsCompleted holds for it.
			return string.Equals(FullName, "Quest_17_2") || (string.Equals(MainName, "Quest_105") && IsCompleted());
		}

		public QuestState GetEventState()
		{
			return QuestLog.GetQuestState(MainName);
		}

		public QuestState GetEventEntryState(int entryNum)
		{
			return QuestLog.GetQuestEntryState(MainName, entryNum);
		}

		public Lua.Result GetField(string fieldName)
		{
			return DialogueLua.GetQuestField(MainName, fieldName);
		}

		/// <summary>
		/// Counts Success entries among all entries 1..EntrySize, not just a leading run; the
		/// result feeds the Linear check in IsCompleted and the Unassigned check in
		/// SetEventEntryState.
		/// </summary>
		public int GetCompletedEntryCount()
		{
			int count = 0;
			for (int entryNum = 1; entryNum <= EntrySize; entryNum++)
			{
				// If the first entry has never been assigned, the loop stops and the count is 0
				// even when later entries have states.
				if (entryNum == 1 && GetEventEntryState(entryNum) == QuestState.Unassigned)
				{
					break;
				}

				if (GetEventEntryState(entryNum) == QuestState.Success)
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// 이벤트(Entry)가 적어도 1회 이상 완료된 적이 있는 이벤트(Entry) Count 조회
		/// </summary>
		public int GetCompletedEntryAtLeastOnceCount()
		{
			// Counts the tokens in the list. Example: "1,3" gives 2. The count is only correct
			// because SetEventEntryState never appends a number twice.
			var completedList = DialogueLua.GetQuestField(MainName, "EntryCompletedAtLeastOnceList").AsString;
			if (MMTools.IsNullOrEmptyOrNil(completedList))
			{
				return 0;
			}

			var completedEntries = completedList.Split(',');
			return completedEntries.Length;
		}

		/// <summary>
		/// Sets the quest state and, depending on the state, cascades it to the entries. Active and
		/// any other state change only the quest itself.
		/// </summary>
		public void SetEventState(QuestState questState, bool applyToEntryState = false)
		{
			QuestLog.SetQuestState(MainName, questState);
			if (questState == QuestState.Unassigned)
			{
				if (applyToEntryState)
				{
					// Unassigned is written to each entry directly through QuestLog, so the
					// completed-at-least-once list is left unchanged.
					for (int i = 1; i <= EntrySize; i++)
					{
						QuestLog.SetQuestEntryState(MainName, i, questState);
					}
				}
			}
			else if (questState == QuestState.Success)
			{
				if (applyToEntryState)
				{
					for (int i = 1; i <= EntrySize; i++)
					{
						// Success is routed through SetEventEntryState so that each entry number
						// is also added to the completed list. applyToEventState stays false
						// there, which keeps the two methods from calling each other recursively.
						SetEventEntryState(i, questState);
					}
				}

				// The once-completed flag is set on every Success, with or without cascading. No
				// path here clears it.
				DialogueLua.SetQuestField(MainName, "IsCompletedAtLeastOnce", true);
			}
		}

		/// <summary>
		/// Sets one entry's state, records successes in the completed list, and can then derive the
		/// quest state from the entries.
		/// </summary>
		public void SetEventEntryState(int entryNum, QuestState questState, bool applyToEventState = false)
		{
			// The entry state is written first so that GetCompletedEntryCount and IsCompleted
			// below see the new value.
			QuestLog.SetQuestEntryState(MainName, entryNum, questState);
			if (questState == QuestState.Success)
			{
				var v = DialogueLua.GetQuestField(MainName, "EntryCompletedAtLeastOnceList").AsString;
				if (MMTools.IsNullOrEmptyOrNil(v))
				{
					v = entryNum.ToString();
				}
				else
				{
					// Example: list "1,2" with entry 3 becomes "1,2,3"; with entry 2 it stays
					// "1,2", which keeps the list free of duplicates.
					var va = v.Split(',');
					if (!va.Contains(entryNum.ToString()))
					{
						v = v + "," + entryNum;
					}
				}

				DialogueLua.SetQuestField(MainName, "EntryCompletedAtLeastOnceList", v);
			}

			if (applyToEventState)
			{
				// The quest goes back to Unassigned only when this entry was set to Unassigned and
				// no entry is Success. For instance, setting an entry to Active with zero
				// successes makes the quest Active.
				if (GetCompletedEntryCount() == 0 && questState == QuestState.Unassigned)
				{
					SetEventState(QuestState.Unassigned);
				}
				else if (IsCompleted())
				{
					// Success also sets IsCompletedAtLeastOnce through SetEventState.
					SetEventState(QuestState.Success);
				}
				else
				{
					SetEventState(QuestState.Active);
				}
			}
		}

		public void SetField(string fieldName, object value)
		{
			DialogueLua.SetQuestField(MainName, fieldName, value);
		}

		public bool IsIAPEvent()
		{
			return _isIAPEvent;
		}

		public bool IsAdditionalEvent()
		{
			return _isAdditionalEvent;
		}

		public bool IsExperimentJournalEvent()
		{
			return _isExperimentJournal;
		}

		public string GetIAPEventKey()
		{
			return _iapProductID;
		}

		/// <summary>
		/// False when the quest has no entries, which is also the case where the entry loops in
		/// this class do nothing.
		/// </summary>
		public bool HasEntry()
		{
			return EntrySize > 0;
		}

		/// <summary>
		/// An empty string makes IsEntryCompletedAtLeastOnce report false and
		/// GetCompletedEntryAtLeastOnceCount return 0 for every entry. The event-level
		/// once-completed flag is left unchanged.
		/// </summary>
		public void ResetEntryCompletedAtLeastOnceList()
		{
			DialogueLua.SetQuestField(MainName, "EntryCompletedAtLeastOnceList", string.Empty);
		}
	}
	/// <summary>
	/// Registers the game's view model managers, controllers and two named singleton view models
	/// with the uFrame container. Its properties create each instance lazily on first read, and
	/// Load reads them, so Container must be set before Load runs.
	/// </summary>
	public class GameSystemLoaderBase : uFrame.Kernel.SystemLoader
	{
		GameManagerViewModel _GameManager;
		ConversationManagerViewModel _ConversationManager;
		GameManagerController _GameManagerController;
		FieldCamControlController _FieldCamControlController;
		ConversationManagerController _ConversationManagerController;
		QuestManagerController _QuestManagerController;
		DirectionManagerController _DirectionManagerController;

		public GameSystemLoaderBase()
		{
		}

		[uFrame.IOC.Inject(@"GameManager")]
		public virtual GameManagerViewModel GameManager
		{
			get
			{
				if (this._GameManager == null)
				{
					// The view model is created on first read under the name "GameManager" and
					// then reused. There is no setter, so it cannot be replaced.
					this._GameManager = uFrame.MVVM.MVVMKernelExtensions.CreateViewModel<GameManagerViewModel>(this, "GameManager");
				}
				return _GameManager;
			}
		}

		[uFrame.IOC.Inject(@"ConversationManager")]
		public virtual ConversationManagerViewModel ConversationManager
		{
			get
			{
				if (this._ConversationManager == null)
				{
					this._ConversationManager = uFrame.MVVM.MVVMKernelExtensions.CreateViewModel<ConversationManagerViewModel>(this, "ConversationManager");
				}
				return _ConversationManager;
			}
		}

		#region Controllers

		[uFrame.IOC.Inject]
		public virtual GameManagerController GameManagerController
		{
			get
			{
				if (this._GameManagerController == null)
				{
					// On first read the controller is built by the container; a value assigned
					// through the setter beforehand is used instead.
					this._GameManagerController = this.Container.CreateInstance(typeof (GameManagerController)) as GameManagerController;
				}
				return _GameManagerController;
			}
			set { _GameManagerController = value; }
		}

		[uFrame.IOC.Inject]
		public virtual FieldCamControlController FieldCamControlController
		{
			get
			{
				if (this._FieldCamControlController == null)
				{
					this._FieldCamControlController = this.Container.CreateInstance(typeof (FieldCamControlController)) as FieldCamControlController;
				}
				return _FieldCamControlController;
			}
			set { _FieldCamControlController = value; }
		}

		[uFrame.IOC.Inject]
		public virtual ConversationManagerController ConversationManagerController
		{
			get
			{
				if (this._ConversationManagerController == null)
				{
					this._ConversationManagerController = this.Container.CreateInstance(typeof (ConversationManagerController)) as ConversationManagerController;
				}
				return _ConversationManagerController;
			}
			set { _ConversationManagerController = value; }
		}

		[uFrame.IOC.Inject]
		public virtual QuestManagerController QuestManagerController
		{
			get
			{
				if (this._QuestManagerController == null)
				{
					this._QuestManagerController = this.Container.CreateInstance(typeof (QuestManagerController)) as QuestManagerController;
				}
				return _QuestManagerController;
			}
			set { _QuestManagerController = value; }
		}

		[uFrame.IOC.Inject]
		public virtual DirectionManagerController DirectionManagerController
		{
			get
			{
				if (this._DirectionManagerController == null)
				{
					this._DirectionManagerController = this.Container.CreateInstance(typeof (DirectionManagerController)) as DirectionManagerController;
				}
				return _DirectionManagerController;
			}
			set { _DirectionManagerController = value; }
		}
		#endregion

		public override void Load()
		{
		// Each view model type gets its manager before its controller is registered. Reading each
		// controller property here creates the controller if it was not injected.
		this.Container.RegisterViewModelManager<Welravia.GameManagerViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<GameManagerViewModel>());
			this.Container.RegisterController<Welravia.GameManagerController>(this.GameManagerController);
		this.Container.RegisterViewModelManager<Welravia.FieldCamControlViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<FieldCamControlViewModel>());
			this.Container.RegisterController<Welravia.FieldCamControlController>(this.FieldCamControlController);
		this.Container.RegisterViewModelManager<Welravia.ConversationManagerViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<ConversationManagerViewModel>());
			this.Container.RegisterController<Welravia.ConversationManagerController>(this.ConversationManagerController);
		this.Container.RegisterViewModelManager<Welravia.QuestManagerViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<QuestManagerViewModel>());
			this.Container.RegisterController<Welravia.QuestManagerController>(this.QuestManagerController);
		this.Container.RegisterViewModelManager<Welravia.DirectionManagerViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<DirectionManagerViewModel>());
			this.Container.RegisterController<Welravia.DirectionManagerController>(this.DirectionManagerController);

			// The two named view models are registered last, under the same names used when they
			// were created, so both controllers are already registered at this point.
			this.Container.RegisterViewModel<Welravia.GameManagerViewModel>( 
				this.GameManager, 
				"GameManager");
			this.Container.RegisterViewModel<Welravia.ConversationManagerViewModel>( 
				this.ConversationManager, 
				"ConversationManager");
		}
	}
	public class GameSystemLoader : GameSystemLoaderBase
	{
		public GameSystemLoader()
		{
		}


		/// <summary>
		/// Adds nothing to the base registration.
		/// </summary>
		public override void Load()
		{
			base.Load();
		}
	}
	/// <summary>
	/// Command that asks the game manager to remove a game object from one of its collections,
	/// chosen by CollectionType.
	/// </summary>
	public class RemoveItemInGameManagerCollectionCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        private CollectionType _CollectionType;
        private UnityEngine.GameObject _Item;
        public RemoveItemInGameManagerCollectionCommand()
        {
        }
        public CollectionType CollectionType
        {
            get { return _CollectionType; }
            set { _CollectionType = value; }
        }
        public UnityEngine.GameObject Item
        {
            get { return _Item; }
            set { _Item = value; }
        }
    }
	/// <summary>
	/// Command that carries the conversation info to set up conversation data.
	/// </summary>
	public class SetupConversationDataCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        private ConversationInfo _Argument;
        public SetupConversationDataCommand()
        {
        }
        public ConversationInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
	public class ResetCollectionCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public ResetCollectionCommand()
        {
        }
    }
	/// <summary>
	/// The refresh, setup and direction commands below each carry the EventDetailInfo they act on
	/// in Argument; the reset, complete and cancel commands carry no data.
	/// </summary>
	public class RefreshQuestCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        private EventDetailInfo _Argument;
        public RefreshQuestCommand()
        {
        }
        public EventDetailInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
	public class SetupDirectionCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        private EventDetailInfo _Argument;
        public SetupDirectionCommand()
        {
        }
        public EventDetailInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
	public class ResetQuestCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public ResetQuestCommand()
        {
        }
    }
	public class ResetAllConversationDataCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public ResetAllConversationDataCommand()
        {
        }
    }
	public class CompleteDirectionCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public CompleteDirectionCommand()
        {
        }
    }
	public class ResetDirectionCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public ResetDirectionCommand()
        {
        }
    }
	public class CompleteQuestCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public CompleteQuestCommand()
        {
        }
    }
	public class SetupQuestCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        private EventDetailInfo _Argument;
        public SetupQuestCommand()
        {
        }
        public EventDetailInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
	public class ResetConversationDataCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public ResetConversationDataCommand()
        {
        }
    }
	public class RefreshDirectionCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        private EventDetailInfo _Argument;
        public RefreshDirectionCommand()
        {
        }
        public EventDetailInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
	public class CancelQuestCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
        public CancelQuestCommand()
        {
        }
    }
    /// <summary>
    /// These command classes have no members and do not derive from ViewModelCommand.
    /// </summary>
    public class CompleteLevelChangeCommand
    {
        public CompleteLevelChangeCommand()
        {
        }
    }
    public class EventDetailInfoCommand
    {
        public EventDetailInfoCommand()
        {
        }
    }
    public class RefreshLevelChangeCommand
    {
        public RefreshLevelChangeCommand()
        {
        }
    }
    public class ResetAllEventDataCommand
    {
        public ResetAllEventDataCommand()
        {
        }
    }
    public class ResetEventDataCommand
    {
        public ResetEventDataCommand()
        {
        }
    }
    public class ResetLevelChangeCommand
    {
        public ResetLevelChangeCommand()
        {
        }
    }
    public class SetupEventDataCommand
    {
        public SetupEventDataCommand()
        {
        }
    }
    public class SetupLevelChangeCommand
    {
        public SetupLevelChangeCommand()
        {
        }
    }
	#endregion
}
