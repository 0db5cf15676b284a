/*
 * Shows the in-game quest date and location in a UI panel, and builds the date-and-location or
 * elapsed-time message shown when a level starts. It keeps two dates, the current quest date and
 * the next one, and uses DateTime.MinValue to mean unset. The current date is read from and
 * written back to the Dialogue System Lua variable CurQuestDate. The next date arrives through
 * SetNextQuestDateCommand or is computed from quest entry fields. Loading data, time shifts, IAP
 * quest events and returning to the main menu reset the dates and re-arm the full message, which
 * the next level start then shows before committing the next date as current.
 */
using UnityEngine;
using uFrame.MVVM;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using TMPro;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using DG.Tweening;

namespace Welravia
{
    public class DateAndLocationUIView : DateAndLocationUIViewBase
    {
        private Button _timelineUIButton;
        private Image _timelineUIButtonImage;
        private TextMeshProUGUI _levelName;
        private TextMeshProUGUI _questDate;
        private GameObject _timelineUIUINewNotice;

        /// <summary>
        /// The date treated as the present quest date; MinValue means not yet known, and both
        /// LocalizeQuestDate and SetNextQuestDate test for that value.
        /// </summary>
        private System.DateTime _curQuestDateTime = System.DateTime.MinValue;
        /// <summary>
        /// The date of the upcoming quest entry; MinValue means no pending time change, which
        /// IsTimeChange relies on.
        /// </summary>
        private System.DateTime _nextQuestDateTime = System.DateTime.MinValue;

        /// <summary>
        /// Set by ShowTimelineUINewNoticeCommand and cleared by CheckAndShowNoticeAnimation once
        /// the badge has been handled.
        /// </summary>
        private bool _shouldShowTimelineUINotice = false;

        /// <summary>
        /// Chooses the full date-and-location message over the elapsed-time message. It starts
        /// true, is re-armed by data loading, time shifts, IAP quest events and returning to the
        /// main menu, and is cleared after the message is shown at a level start.
        /// </summary>
        private bool _shouldShowDateAndLocationMessageWhenLevelStart = true;

        protected override void Awake()
        {
            base.Awake();
            Debug.Log("Awake");

            // Children are found by name under uiContainer, so renaming ButtonTimeline,
            // TextLevelName, TextQuestDate or the button's ImageNotice child makes Awake throw a
            // null reference.
            _timelineUIButton = uiContainer.transform.Find("ButtonTimeline").GetComponent<Button>();
            _timelineUIButtonImage = _timelineUIButton.GetComponent<Image>();
            _levelName = uiContainer.transform.Find("TextLevelName").GetComponent<TextMeshProUGUI>();
            _questDate = uiContainer.transform.Find("TextQuestDate").GetComponent<TextMeshProUGUI>();

            // The date text stays blank until one of the handlers below writes a date.
            _questDate.text = string.Empty;
            _timelineUIUINewNotice = _timelineUIButton.transform.Find("ImageNotice").gameObject;
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_timelineUIButton, OnTimelineUIButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // The text is re-rendered because month names depend on Localization.Language.
            OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeQuestDate();
            }).DisposeWith(this);

            OnEvent<ShowTimelineUINewNoticeCommand>().Subscribe(_ =>
            {
                _shouldShowTimelineUINotice = true;

                CheckAndShowNoticeAnimation();
            }).DisposeWith(this);

            OnEvent<TimeShiftEvent>().Subscribe(OnTimeShiftEvent).DisposeWith(this);

            OnEvent<IAPQuestEventEvent>().Subscribe(OnIAPQuestEvent).DisposeWith(this);

            OnEvent<SetNextQuestDateCommand>().Subscribe(SetNextQuestDate).DisposeWith(this);

            OnEvent<StartShowTimeMessageCommand>().Subscribe(_ =>
            {
                StartShowTimeMessage();
            }).DisposeWith(this);

            // This handler is subscribed only in development builds, and only for condition
            // changes of type Event.
            if (Debug.isDebugBuild)
            {
                OnEvent<EventConditionDataChangedFromDebugEvent>().Where(a => a.EventConditionType == EventConditionType.Event)
                    .Subscribe(OnEventConditionDataChangedFromDebugEvent).DisposeWith(this);
            }

        }

        /// <summary>
        /// Stores the upcoming date. If no current date is known yet, the current date takes the
        /// same value, so IsTimeChange stays false and no elapsed time is reported.
        /// </summary>
        private void SetNextQuestDate(SetNextQuestDateCommand cmd)
        {
            Debug.Log("SetNextQuestDate : " + cmd.NextQuestDateTime);

            _nextQuestDateTime = cmd.NextQuestDateTime;

            if (_curQuestDateTime == System.DateTime.MinValue)
            {
                _curQuestDateTime = _nextQuestDateTime;
            }
        }

        /// <summary>
        /// Redraws only when a current date exists, and always with the current date, never the
        /// next one.
        /// </summary>
        private void LocalizeQuestDate()
        {
            if (_curQuestDateTime != System.DateTime.MinValue)
            {
                _questDate.text = GetLocalizedQuestDate(_curQuestDateTime);
            }
        }

        /// <summary>
        /// During an additional quest event, the button opens a popup whose first button publishes
        /// ReturnToMainStoryCommand with IsCanceled set and whose second button only closes the
        /// popup. Otherwise the button opens the timeline UI and hides the notice badge.
        /// </summary>
        private void OnTimelineUIButtonClicked()
        {
            if (JHTools.IsOnAddtionalQuestEvent())
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_GoBack),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_TimeUI_ReturnToMainQuest_Description),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_GoBack),
                    Button1Callback = () =>
                    {
                        this.Publish(new ReturnToMainStoryCommand()
                        {
                            IsCanceled = true
                        });
                    },
                    Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
                });
            }
            else
            {
                this.Publish(new OpenTimelineUICommand());

                _timelineUIUINewNotice.SetActive(false);
            }
        }

        /// <summary>
        /// Works out the date of the quest entry after the one named in the Lua variable
        /// LastSavedQuestFullName. It returns MinValue when that name, or the date it finds, is
        /// empty or nil.
        /// </summary>
        private System.DateTime GetNextQuestDateTime()
        {
            Debug.Log("GetNextQuestDateTime");

            var lastSavedQuestFullName = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;
            Debug.Log("lastSavedQuestFullName : " + lastSavedQuestFullName);

            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestFullName))
            {
                return System.DateTime.MinValue;
            }

            EventDetailInfo eventConditionCurEvent = null;
            eventConditionCurEvent = new EventDetailInfo(lastSavedQuestFullName);

            string nextQuestDate = null;
            // When the saved entry is the last of its quest (EntryNum equals EntrySize), the next
            // date is Entry_1_Date of the following quest by QuestGameOrder, skipping additional
            // quests and experiment journals.
            if (eventConditionCurEvent.EntrySize == eventConditionCurEvent.EntryNum)
            {
                var curQuestGameOrder = DialogueLua.GetQuestField(eventConditionCurEvent.MainName, "QuestGameOrder").AsInt;
                var nextQuestGameOrder = DSHelper.GetNextQuestGameOrderExceptAdditionalQuestAndExperimentJournal(curQuestGameOrder);
                var nextQuestMainName = DSHelper.GetItemByQuestGameOrder(nextQuestGameOrder).Name;

                nextQuestDate = DialogueLua.GetQuestField(nextQuestMainName, "Entry_1_Date").AsString;
                Debug.LogFormat("NextQuestGameOrder : {0}, NextQuestMainName : {1}, NextQuestDate : {2}",
                    nextQuestGameOrder, nextQuestMainName, nextQuestDate);
                
                {
                     if (MMTools.IsNullOrEmptyOrNil(nextQuestDate))
                    {
                        Debug.Log("nextQuestDate is null or empty or nil");
                        return System.DateTime.MinValue;
                    }
                }
            }
            else
            {
                // Otherwise the next entry of the same quest is used: for EntryNum 2 of 5, the
                // field read is Entry_3_Date.
                var curEntryNum = eventConditionCurEvent.EntryNum + 1;
                nextQuestDate = DialogueLua.GetQuestField(eventConditionCurEvent.MainName, "Entry_" + curEntryNum + "_Date").AsString;
            }

            if (MMTools.IsNullOrEmptyOrNil(nextQuestDate))
            {
                Debug.Log("nextQuestDate is null or empty or nil");
                return System.DateTime.MinValue;
            }

            // Quest date fields are parsed with the invariant culture whatever the player's
            // language is, and text that does not parse throws a FormatException.
            return System.Convert.ToDateTime(nextQuestDate, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Follows the same lookup as GetNextQuestDateTime but reads the Entry_N_Level field. It
        /// returns null and logs an error when no level name is found.
        /// </summary>
        private string GetNextStoneLevelName()
        {
            Debug.Log("GetNextStoneLevelName");
            var lastSavedQuestFullName = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;
            Debug.Log("lastSavedQuestFullName : " + lastSavedQuestFullName);

            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestFullName))
            {
                return null;
            }

            string nextstoneLevelName = null;

            EventDetailInfo eventConditionCurEvent = null;
            eventConditionCurEvent = new EventDetailInfo(lastSavedQuestFullName);

            if (eventConditionCurEvent.EntrySize == eventConditionCurEvent.EntryNum)
            {
                var curGameOrder = DialogueLua.GetQuestField(eventConditionCurEvent.MainName, "QuestGameOrder").AsInt;
                var nextQuestGameOrder = DSHelper.GetNextQuestGameOrderExceptAdditionalQuestAndExperimentJournal(curGameOrder);
                var nextQuestMainName = DSHelper.GetItemByQuestGameOrder(nextQuestGameOrder).Name;
                nextstoneLevelName = DialogueLua.GetQuestField(nextQuestMainName, "Entry_1_Level").AsString;

                Debug.LogFormat("NextQuestGameOrder : {0}, NextQuestMainName : {1}, nextStoneLevel : {2}",
                    nextQuestGameOrder, nextQuestMainName, nextstoneLevelName);
            }
            else
            {
                var curEntryNum = eventConditionCurEvent.EntryNum + 1;
                nextstoneLevelName = DialogueLua.GetQuestField(eventConditionCurEvent.MainName, "Entry_" + curEntryNum + "_Level").AsString;
            }

            if (MMTools.IsNullOrEmptyOrNil(nextstoneLevelName))
            {
                Debug.LogError("stoneInfo is null or empty or nill. There must be text here");
                return null;
            }

            Debug.Log("nextstoneLevel : " + nextstoneLevelName);

            return nextstoneLevelName;
        }

        /// <summary>
        /// While the flag is set, the message is the date and location; otherwise it is the time
        /// between the current and next dates.
        /// </summary>
        private void ShowTimeMessage()
        {
            this.Publish(new ShowTimeMessageCommand()
            {
                Message = _shouldShowDateAndLocationMessageWhenLevelStart ? GetFormattedDateAndLocationMessage() : GetFormattedElapsedTimeMessage()
            });
        }

        private string GetFormattedElapsedTimeMessage()
        {
            string message = string.Empty;

            // The span is positive when the next date is later: current 1 March and next 4 March
            // give 3 days.
            var eventTimeSpan = _nextQuestDateTime.Subtract(_curQuestDateTime);
            message = string.Format("{0}", GetFormattedElapsedTimeText(eventTimeSpan));

            return message;
        }

        private string GetFormattedDateAndLocationMessage()
        {
            string message = string.Empty;

            // The location name comes from the Lua variable CurLevelName, looked up among the
            // master database's locations; its LocalizedName fills placeholder {2}.
            var stoneLevelName = DialogueLua.GetVariable("CurLevelName").AsString;

            // For these six languages, {1} is the month abbreviation in the matching culture
            // (format MMM); any other language gets the month number. {0} is the year.
            if (string.Equals(Localization.Language, "en")
            || string.Equals(Localization.Language, "de")
            || string.Equals(Localization.Language, "fr")
            || string.Equals(Localization.Language, "es")
            || string.Equals(Localization.Language, "it")
            || string.Equals(Localization.Language, "ru"))
            {
                message = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_TimeUI_TimeMessage),
                _curQuestDateTime.Year,
                _curQuestDateTime.ToString("MMM",
                    new CultureInfo(GetCultureCode(Localization.Language))),
                DialogueManager.MasterDatabase.GetLocation(stoneLevelName).LocalizedName);
            }
            else
            {
                 message = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_TimeUI_TimeMessage),
                _curQuestDateTime.Year,
                _curQuestDateTime.Month,
                DialogueManager.MasterDatabase.GetLocation(stoneLevelName).LocalizedName);
            }

            return message;
        }

        /// <summary>
        /// When the full message is pending and no time change is pending, the current date is
        /// shown; otherwise the next date, which StartShowTimeMessage is about to make current.
        /// </summary>
        private void SetQuestDate()
        {
            if (_shouldShowDateAndLocationMessageWhenLevelStart && !IsTimeChange())
            {
                _questDate.text = GetLocalizedQuestDate(_curQuestDateTime);
            }
            else
            {
                _questDate.text = GetLocalizedQuestDate(_nextQuestDateTime);
            }
        }

        private void SetLevelName()
        {
            // Maps the Lua CurLevelName to its localized location name in the master database.
            var stoneLevelName = DialogueLua.GetVariable("CurLevelName").AsString;
            _levelName.text = DialogueManager.MasterDatabase.GetLocation(stoneLevelName).LocalizedName;
        }

        /// <summary>
        /// Prefers the date saved in Lua CurQuestDate. When that is empty or nil, it falls back to
        /// the computed next quest date, which can itself be MinValue.
        /// </summary>
        private System.DateTime GetCurQuestDateTime()
        {
            System.DateTime curQuestDateTime = System.DateTime.MinValue;

            var curQuestDate = DialogueLua.GetVariable("CurQuestDate").AsString;
            Debug.Log("curQuestDate : " + curQuestDate);
            if (MMTools.IsNullOrEmptyOrNil(curQuestDate))
            {
                curQuestDateTime = GetNextQuestDateTime();
            }
            else
            {
                // Parsed with the current culture, the same culture ToShortDateString uses when
                // SetCurQuestDateTime writes the value.
                curQuestDateTime = System.Convert.ToDateTime(curQuestDate);
            }

            return curQuestDateTime;
        }

        private void SetCurQuestDateTime(System.DateTime datetime)
        {
            _curQuestDateTime = datetime;

            // Stores the date in Lua so that GetCurQuestDateTime can restore it after a reload.
            DialogueLua.SetVariable("CurQuestDate", _curQuestDateTime.ToShortDateString());
        }

        /// <summary>
        /// Turns a signed span into text. TimeSpan.Days drops partial days, and the sign of Days
        /// chooses between the later and ago wordings.
        /// </summary>
        private string GetFormattedElapsedTimeText(System.TimeSpan timeSpan)
        {
            int time = 0;
            string timeText = string.Empty;
            string agoOrLater = string.Empty;
            string formattedText = string.Empty;

            Debug.Log("timeSpan.days : " + timeSpan.Days);

            int days = Mathf.Abs(timeSpan.Days);
            // From 1 to 6 days ahead, a fixed phrase is returned: 1 day gives NextDay and 2 to 6
            // days give AFewDaysLater. Going back 1 to 6 days falls through, so -3 builds 3 with
            // the Days unit and the Ago text.
            if (days > 0 && days < 7)
            {
                time = days;
                timeText = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Days);

                if (timeSpan.Days > 0)
                {
                    if (days == 1)
                    {
                        return ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_NextDay);
                    }
                    else
                    {
                        return ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AFewDaysLater);
                    }
                }
            }
            else if (days < 30)
            {
                time = days / 7;
                timeText = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Weeks);
            }
            else if (days >= 30 && days < 365)
            {
                // Months are counted as 30-day blocks: 95 days gives 3.
                time = days / 30;
                timeText = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Months);
            }
            else if (days >= 365)
            {
                // Years are counted as 365-day blocks: 800 days gives 2.
                time = days / 365;
                timeText = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Years);
            }

            // Only a positive Days value picks Later, so a span of zero counts as ago.
            if (timeSpan.Days > 0)
            {
                agoOrLater = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Later);
            }
            else
            {
                agoOrLater = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Ago);
            }

            // The number and unit are joined with no space, and a space goes before the later or
            // ago text, as in 2 followed by the Weeks text, a space, and the Later text.
            formattedText = string.Format("{0}{1} {2}", time, timeText, agoOrLater);

            return formattedText;
        }

        /// <summary>
        /// Fills the TimeUI_Date template with year {0}, month {1} and day {2}. For the six listed
        /// languages the month is an abbreviation, so a March date in en gives Mar; any other
        /// language gets 3.
        /// </summary>
        private string GetLocalizedQuestDate(System.DateTime questDate)
        {
            Debug.Log("GetLocalizedQuestDate : " + questDate);
            Debug.Log("Localization.Language : " + Localization.Language);

            if (string.Equals(Localization.Language, "en")
            || string.Equals(Localization.Language, "de")
            || string.Equals(Localization.Language, "fr")
            || string.Equals(Localization.Language, "es")
            || string.Equals(Localization.Language, "it")
            || string.Equals(Localization.Language, "ru"))
            {
                 return string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_TimeUI_Date),
                questDate.Year, questDate.ToString("MMM",
                new CultureInfo(GetCultureCode(Localization.Language))), questDate.Day);
            }

            return string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_TimeUI_Date),
            questDate.Year, questDate.Month, questDate.Day);
        }

        /// <summary>
        /// Reads the first entry's date of the named quest with the invariant culture; used when an
        /// IAP quest starts.
        /// </summary>
        private System.DateTime GetQuestDateTime(string questMainName)
        {
            var questDate = DialogueLua.GetQuestField(questMainName, "Entry_1_Date").AsString;
            Debug.Log("questDate : " + questDate);
            return System.Convert.ToDateTime(questDate, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the Entry_1_Level field of the named quest, with no empty check.
        /// </summary>
        private string GetStoneLevelName(string questMainName)
        {
            var stoneLevelName = DialogueLua.GetQuestField(questMainName, "Entry_1_Level").AsString;
            Debug.Log("stoneLevelName : " + stoneLevelName);
            return stoneLevelName;
        }

        /// <summary>
        /// Reloads the current date and clears the next one, so no time change is pending until a
        /// new SetNextQuestDateCommand arrives.
        /// </summary>
        private void SetQuestDateTime()
        {
            Debug.Log("SetupQuestDateTime");
            _curQuestDateTime = GetCurQuestDateTime();
            _nextQuestDateTime = System.DateTime.MinValue;
            Debug.LogFormat("curQuestDateTime : {0}, nextQuestDateTime : {1}",
                _curQuestDateTime, _nextQuestDateTime);
        }

        /// <summary>
        /// Consumes a pending notice request. The badge is activated and punched only if it is not
        /// already active in the hierarchy, and the request is cleared in either case.
        /// </summary>
        private void CheckAndShowNoticeAnimation()
        {
            Debug.Log("[CheckAndShowNoticeAnimation]");
            Debug.Log("_shouldShowTimelineUINotice : " + _shouldShowTimelineUINotice);

            if (_shouldShowTimelineUINotice)
            {
                if (!_timelineUIUINewNotice.activeInHierarchy)
                {
                    _timelineUIUINewNotice.gameObject.SetActive(true);

                    // Punches the scale by 0.6 on x and y over 0.5 seconds, with 6 vibrations and
                    // elasticity 1.
                    _timelineUIUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6, 1f);
                }

                _shouldShowTimelineUINotice = false;
            }
        }

        /// <summary>
        /// Also runs the notice check whenever the game status changes to normal.
        /// </summary>
        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            CheckAndShowNoticeAnimation();
        }

        /// <summary>
        /// True only when a next date is set and it differs from the current date.
        /// </summary>
        private bool IsTimeChange()
        {
            return _nextQuestDateTime != System.DateTime.MinValue && _curQuestDateTime != _nextQuestDateTime;
        }

        /// <summary>
        /// Order matters here. The date text and the message are built from the dates as they
        /// stand, and only then is the current date advanced to the next one (if they differ) and
        /// saved to Lua. After this call IsTimeChange returns false.
        /// </summary>
        private void StartShowTimeMessage()
        {
            SetQuestDate();
            ShowTimeMessage();

            SetCurQuestDateTime(!IsTimeChange() ? _curQuestDateTime : _nextQuestDateTime);
        }

        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusGameToMainMenuChanged(data);

            // Re-arms the full message so that re-entering a level from the main menu shows the
            // date and location again.
            _shouldShowDateAndLocationMessageWhenLevelStart = true;
        }
        protected override void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
            base.OnLevelStartReadyEvent(data);

            // Only the Start state acts. A 4-second duration is published before the message is
            // shown, and the level name is refreshed on every start, even when no message is due.
            if (data.State == LevelStartReadyEventState.Start)
            {
                if (_shouldShowDateAndLocationMessageWhenLevelStart || IsTimeChange())
                {
                    this.Publish(new SetTimeBetweenLevelReadyStartAndEndCommand()
                    {
                        DurationTime = 4.0f
                    });

                    StartShowTimeMessage();

                    _shouldShowDateAndLocationMessageWhenLevelStart = false;
                }

                SetLevelName();
            }
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();

            // After loading, the next level start shows the full message using the dates restored
            // from Lua.
            _shouldShowDateAndLocationMessageWhenLevelStart = true;

            SetQuestDateTime();
        }

        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();

            // Clears both the pending request and the visible badge.
            _shouldShowTimelineUINotice = false;
            _timelineUIUINewNotice.SetActive(false);
        }

        private void OnIAPQuestEvent(IAPQuestEventEvent data)
        {
            Debug.Log("state : " + data.State);

            // On an IAP quest start, the button switches to the return sprite and the current date
            // jumps to that quest's first entry date. Any other state restores the timeline sprite
            // and reloads the date from Lua. Both paths re-arm the full message.
            if (data.State == IAPQuestEventState.Start)
            {
                _timelineUIButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Game_Sprite_Sprite_UI_Time_ReturnMainStoryButton, ResourceManager.CacheLifeTime.None);
                _shouldShowDateAndLocationMessageWhenLevelStart = true;
                _curQuestDateTime = GetQuestDateTime(data.IAPQuestEventMainName);
                _nextQuestDateTime = System.DateTime.MinValue;
               
            }
            else
            {
                _timelineUIButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Game_Sprite_Sprite_UI_Time_TimelineButton, ResourceManager.CacheLifeTime.None);
                _shouldShowDateAndLocationMessageWhenLevelStart = true;

                SetQuestDateTime();
            }
        }

        private void OnTimeShiftEvent(TimeShiftEvent data)
        {
            // The target quest name is only logged; the dates are reloaded from Lua.
            Debug.Log("targetQuestMainName : " + data.TargetQuestMainName);
            _shouldShowDateAndLocationMessageWhenLevelStart = true;

            SetQuestDateTime();
        }

        /// <summary>
        /// Sets the current date to the date of the last saved entry, or to the first entry of the
        /// quest in the event when that date is missing. It then redraws the text and recomputes
        /// the next date.
        /// </summary>
        private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            Debug.Log("data.EventDetailInfo.EntryNum : " + data.EventDetailInfo.EntryNum);
            var lastSavedQuestFullName = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;

            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestFullName))
            {
                return;
            }

            EventDetailInfo prevEventDetailInfo = new EventDetailInfo(lastSavedQuestFullName);

            // Unlike GetNextQuestDateTime, this reads the saved entry itself (Entry_EntryNum)
            // rather than the one after it.
            var eventDate = DialogueLua.GetQuestField(prevEventDetailInfo.MainName, "Entry_" + prevEventDetailInfo.EntryNum + "_Date").AsString;

            if (MMTools.IsNullOrEmptyOrNil(eventDate))
            {
                eventDate = DialogueLua.GetQuestField(data.EventDetailInfo.MainName, "Entry_1_Date").AsString;

                if (MMTools.IsNullOrEmptyOrNil(eventDate))
                {
                    Debug.LogError("this event dont have evetDate. quest event must have eventdate");
                    return;
                }
            }

            Debug.Log("curEventDate : " + eventDate);

            {
                var curEventDate = System.Convert.ToDateTime(eventDate, CultureInfo.InvariantCulture);

                SetCurQuestDateTime(curEventDate);

                _questDate.text = GetLocalizedQuestDate(_curQuestDateTime);

                _nextQuestDateTime = GetNextQuestDateTime();
            }
        }

        /// <summary>
        /// Maps a language code to a culture name; any other code falls back to en-US.
        /// </summary>
        private string GetCultureCode(string language)
        {
            if (string.Equals(language, "en"))
            {
                return "en-US";
            }
            else if (string.Equals(language, "de"))
            {
                return "de-DE";
            }
            else if (string.Equals(language, "fr"))
            {
                return "fr-FR";
            }
            else if (string.Equals(language, "es"))
            {
                return "es-ES";
            }
            else if (string.Equals(language, "it"))
            {
                return "it-IT";
            }
            else if (string.Equals(language, "ru"))
            {
                return "ru-RU";
            }

            return "en-US";
        }
    }

}
