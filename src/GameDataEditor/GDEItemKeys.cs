/*
 * Holds the key strings of the game data, grouped under a comment naming each schema. Each field's
 * name is its schema name, an underscore and its value, so
 * Game_StoreProduct_StoreProduct_IllustPackage holds "StoreProduct_IllustPackage". The groups
 * follow the ordinal order of their schema names, and the entries in each group follow the ordinal
 * order of their values, with uppercase letters sorting before the underscore and lowercase
 * letters after it.
 */
namespace GameDataEditor
{
    /// <summary>
    /// The members are static string fields, not const, so they cannot be used as switch case
    /// labels or attribute arguments; compare against them with == or string.Equals instead.
    /// </summary>
    public class GDEItemKeys
    {
		// Game_ConsumableIAPProduct
		public static string Game_ConsumableIAPProduct_C_IAP_HintMessage = "C_IAP_HintMessage";

		// Game_LocalizedText
		public static string Game_LocalizedText_Local_AFewDaysLater = "Local_AFewDaysLater";
		/// <summary>
		/// Every value in this group starts with Local_; AFewDaysLater comes before Achievement
		/// because 'F' (70) sorts below 'c' (99).
		/// </summary>
		public static string Game_LocalizedText_Local_Achievement = "Local_Achievement";
		/// <summary>
		/// A key that extends another with an underscore suffix sorts directly after it, because
		/// the shorter string is a prefix of the longer one.
		/// </summary>
		public static string Game_LocalizedText_Local_Achievement_Acquirement_NoticeText = "Local_Achievement_Acquirement_NoticeText";
		public static string Game_LocalizedText_Local_AdditionalCase = "Local_AdditionalCase";
		public static string Game_LocalizedText_Local_AdditionalCaseOpen = "Local_AdditionalCaseOpen";
		/// <summary>
		/// AdditionalCaseOpen and its _Description key come before AdditionalCaseWillBeReset
		/// because 'O' (79) sorts below 'W' (87).
		/// </summary>
		public static string Game_LocalizedText_Local_AdditionalCaseOpen_Description = "Local_AdditionalCaseOpen_Description";
		public static string Game_LocalizedText_Local_AdditionalCaseWillBeReset = "Local_AdditionalCaseWillBeReset";
		public static string Game_LocalizedText_Local_Ago = "Local_Ago";
		public static string Game_LocalizedText_Local_AppName_Dorvivex = "Local_AppName_Dorvivex";
		public static string Game_LocalizedText_Local_Cancel = "Local_Cancel";
		/// <summary>
		/// CharacterJournalItem comes before CharacterJournal_ because 'I' (73) sorts below the
		/// underscore (95).
		/// </summary>
		public static string Game_LocalizedText_Local_CharacterJournalItem_Utterson_Default = "Local_CharacterJournalItem_Utterson_Default";
		public static string Game_LocalizedText_Local_CharacterJournal_Utterson_FullName = "Local_CharacterJournal_Utterson_FullName";
		public static string Game_LocalizedText_Local_Close = "Local_Close";
		public static string Game_LocalizedText_Local_CloudService = "Local_CloudService";
		public static string Game_LocalizedText_Local_Confirm = "Local_Confirm";
		public static string Game_LocalizedText_Local_Continue = "Local_Continue";
		public static string Game_LocalizedText_Local_DataReset = "Local_DataReset";
		public static string Game_LocalizedText_Local_Days = "Local_Days";
		public static string Game_LocalizedText_Local_DoYouBuyAdditionalCase = "Local_DoYouBuyAdditionalCase";
		public static string Game_LocalizedText_Local_DoYouBuyMainCase = "Local_DoYouBuyMainCase";
		/// <summary>
		/// DontStreamingFromNowOn follows the DoYou keys because uppercase 'Y' (89) sorts below
		/// lowercase 'n' (110).
		/// </summary>
		public static string Game_LocalizedText_Local_DontStreamingFromNowOn = "Local_DontStreamingFromNowOn";
		public static string Game_LocalizedText_Local_ExperimentLog = "Local_ExperimentLog";
		public static string Game_LocalizedText_Local_FreeTrial = "Local_FreeTrial";
		public static string Game_LocalizedText_Local_GameMessage_Achievement = "Local_GameMessage_Achievement";
		public static string Game_LocalizedText_Local_GameMessage_LevelGroup = "Local_GameMessage_LevelGroup";
		public static string Game_LocalizedText_Local_GameMessage_QuestJournal = "Local_GameMessage_QuestJournal";
		public static string Game_LocalizedText_Local_GoBack = "Local_GoBack";
		public static string Game_LocalizedText_Local_Guide = "Local_Guide";
		public static string Game_LocalizedText_Local_Hint = "Local_Hint";
		public static string Game_LocalizedText_Local_Illust_AchievementWarning = "Local_Illust_AchievementWarning";
		public static string Game_LocalizedText_Local_Illust_CanBeViewdAfterCompletingAParticularCase = "Local_Illust_CanBeViewdAfterCompletingAParticularCase";
		public static string Game_LocalizedText_Local_Illust_JekyllAndHyde = "Local_Illust_JekyllAndHyde";
		public static string Game_LocalizedText_Local_Illust_PurchaseQuestion = "Local_Illust_PurchaseQuestion";
		public static string Game_LocalizedText_Local_Illust_TheCaseContainsAIllust = "Local_Illust_TheCaseContainsAIllust";
		public static string Game_LocalizedText_Local_Illust_UttersonIllustGuide = "Local_Illust_UttersonIllustGuide";
		public static string Game_LocalizedText_Local_Internet = "Local_Internet";
		public static string Game_LocalizedText_Local_InternetConnectionCheck = "Local_InternetConnectionCheck";
		public static string Game_LocalizedText_Local_InternetConnectionFailed = "Local_InternetConnectionFailed";
		public static string Game_LocalizedText_Local_Later = "Local_Later";
		public static string Game_LocalizedText_Local_LetterGame_GuideText = "Local_LetterGame_GuideText";
		/// <summary>
		/// LondonJournalItem comes before the LondonJournal_ keys for the same reason: 'I' sorts
		/// below the underscore.
		/// </summary>
		public static string Game_LocalizedText_Local_LondonJournalItem_Desc_Empty = "Local_LondonJournalItem_Desc_Empty";
		public static string Game_LocalizedText_Local_LondonJournal_AcquisitionInfo_Temp = "Local_LondonJournal_AcquisitionInfo_Temp";
		public static string Game_LocalizedText_Local_LondonJournal_TimelineAcquisitionInfo_Temp = "Local_LondonJournal_TimelineAcquisitionInfo_Temp";
		public static string Game_LocalizedText_Local_LondonJournal_Title = "Local_LondonJournal_Title";
		public static string Game_LocalizedText_Local_MainCase = "Local_MainCase";
		public static string Game_LocalizedText_Local_MainMenu = "Local_MainMenu";
		public static string Game_LocalizedText_Local_MakeDrugGame_GuideText = "Local_MakeDrugGame_GuideText";
		public static string Game_LocalizedText_Local_Months = "Local_Months";
		public static string Game_LocalizedText_Local_Move = "Local_Move";
		public static string Game_LocalizedText_Local_NextDay = "Local_NextDay";
		public static string Game_LocalizedText_Local_NotEnoughCrowns = "Local_NotEnoughCrowns";
		/// <summary>
		/// NotEnoughCrowns and its _Description key come before Nothing because 'E' (69) sorts
		/// below 'h' (104).
		/// </summary>
		public static string Game_LocalizedText_Local_NotEnoughCrowns_Description = "Local_NotEnoughCrowns_Description";
		public static string Game_LocalizedText_Local_Nothing = "Local_Nothing";
		public static string Game_LocalizedText_Local_Notification = "Local_Notification";
		public static string Game_LocalizedText_Local_PriceWithGoldCrownIcon = "Local_PriceWithGoldCrownIcon";
		public static string Game_LocalizedText_Local_PriceWithSilverCrownIcon = "Local_PriceWithSilverCrownIcon";
		public static string Game_LocalizedText_Local_PriceWithText = "Local_PriceWithText";
		public static string Game_LocalizedText_Local_Promotion_AdditionalDiscount = "Local_Promotion_AdditionalDiscount";
		public static string Game_LocalizedText_Local_Purchase = "Local_Purchase";
		public static string Game_LocalizedText_Local_PurchaseIllust = "Local_PurchaseIllust";
		public static string Game_LocalizedText_Local_PuzzleGame_GuideText = "Local_PuzzleGame_GuideText";
		public static string Game_LocalizedText_Local_QuestJournal_Empty_Title = "Local_QuestJournal_Empty_Title";
		public static string Game_LocalizedText_Local_QuestJournal_Warning_Description = "Local_QuestJournal_Warning_Description";
		public static string Game_LocalizedText_Local_QuestJournal_Warning_Header = "Local_QuestJournal_Warning_Header";
		public static string Game_LocalizedText_Local_QuestLeft = "Local_QuestLeft";
		public static string Game_LocalizedText_Local_QuestLeftUntilChapterIsCompleted = "Local_QuestLeftUntilChapterIsCompleted";
		public static string Game_LocalizedText_Local_QuitGame = "Local_QuitGame";
		public static string Game_LocalizedText_Local_QuitGame_Description = "Local_QuitGame_Description";
		public static string Game_LocalizedText_Local_RequiredCrown = "Local_RequiredCrown";
		public static string Game_LocalizedText_Local_ResetData = "Local_ResetData";
		public static string Game_LocalizedText_Local_ResetData_Description = "Local_ResetData_Description";
		public static string Game_LocalizedText_Local_RestorePurchase = "Local_RestorePurchase";
		public static string Game_LocalizedText_Local_RestorePurchase_Description = "Local_RestorePurchase_Description";
		public static string Game_LocalizedText_Local_SearchItemGame_GuideText = "Local_SearchItemGame_GuideText";
		public static string Game_LocalizedText_Local_SharingImage_DefaultText = "Local_SharingImage_DefaultText";
		public static string Game_LocalizedText_Local_StreamerWarning = "Local_StreamerWarning";
		public static string Game_LocalizedText_Local_SystemMessage_AllDataResetDone = "Local_SystemMessage_AllDataResetDone";
		public static string Game_LocalizedText_Local_Teatime = "Local_Teatime";
		public static string Game_LocalizedText_Local_Teatime_Description = "Local_Teatime_Description";
		public static string Game_LocalizedText_Local_Teatime_DrinkTea = "Local_Teatime_DrinkTea";
		/// <summary>
		/// The TimeUI keys come before the Timeline keys because 'U' (85) sorts below 'l' (108).
		/// </summary>
		public static string Game_LocalizedText_Local_TimeUI_Date = "Local_TimeUI_Date";
		public static string Game_LocalizedText_Local_TimeUI_ReturnToMainQuest_Description = "Local_TimeUI_ReturnToMainQuest_Description";
		public static string Game_LocalizedText_Local_TimeUI_TimeMessage = "Local_TimeUI_TimeMessage";
		public static string Game_LocalizedText_Local_Timeline_CanPlayItInTimeline_Description = "Local_Timeline_CanPlayItInTimeline_Description";
		public static string Game_LocalizedText_Local_Timeline_ExperimentJournal = "Local_Timeline_ExperimentJournal";
		public static string Game_LocalizedText_Local_Timeline_Popup_CanMoveToThisChapterAfterFirstEnding_Description = "Local_Timeline_Popup_CanMoveToThisChapterAfterFirstEnding_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_CanMoveToThisQuestAfterFirstEnding_Description = "Local_Timeline_Popup_CanMoveToThisQuestAfterFirstEnding_Description";
		/// <summary>
		/// CantTimeShift follows the two CanMove keys because 'M' (77) sorts below 't' (116).
		/// </summary>
		public static string Game_LocalizedText_Local_Timeline_Popup_CantTimeShiftToExperimentJournal_Description = "Local_Timeline_Popup_CantTimeShiftToExperimentJournal_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_DoYouMoveToThisChapter_Description = "Local_Timeline_Popup_DoYouMoveToThisChapter_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_DoYouMoveToThisQuest_Description = "Local_Timeline_Popup_DoYouMoveToThisQuest_Description";
		/// <summary>
		/// HiddenQuestOnQuestWarning comes before HiddenQuest_Description because 'O' (79) sorts
		/// below the underscore (95).
		/// </summary>
		public static string Game_LocalizedText_Local_Timeline_Popup_DoYouPlayHiddenQuestOnQuestWarning_Description = "Local_Timeline_Popup_DoYouPlayHiddenQuestOnQuestWarning_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_DoYouPlayHiddenQuest_Description = "Local_Timeline_Popup_DoYouPlayHiddenQuest_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_MustCompletedACertainQuestToStartHiddenQuest_Description = "Local_Timeline_Popup_MustCompletedACertainQuestToStartHiddenQuest_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_ThisChapterHasNotBeenStarted_Description = "Local_Timeline_Popup_ThisChapterHasNotBeenStarted_Description";
		public static string Game_LocalizedText_Local_Timeline_Popup_ThisMainQuestHasNotBeenStarted_Description = "Local_Timeline_Popup_ThisMainQuestHasNotBeenStarted_Description";
		public static string Game_LocalizedText_Local_ToMainMenu_Description = "Local_ToMainMenu_Description";
		public static string Game_LocalizedText_Local_Warning = "Local_Warning";
		public static string Game_LocalizedText_Local_WatchAds = "Local_WatchAds";
		public static string Game_LocalizedText_Local_Weeks = "Local_Weeks";
		public static string Game_LocalizedText_Local_Years = "Local_Years";
		/// <summary>
		/// nStart and vStart close the group because lowercase first letters sort after every
		/// uppercase one.
		/// </summary>
		public static string Game_LocalizedText_Local_nStart = "Local_nStart";
		public static string Game_LocalizedText_Local_vStart = "Local_vStart";

		// Game_NonRepeatableRewardProduct
		public static string Game_NonRepeatableRewardProduct_NR_Reward_FacebookLike = "NR_Reward_FacebookLike";
		/// <summary>
		/// Values here start with NR_ and those in the repeatable group below with R_, so the
		/// prefix of a value alone tells which of the two schemas it comes from.
		/// </summary>
		public static string Game_NonRepeatableRewardProduct_NR_Reward_InstagramFollow = "NR_Reward_InstagramFollow";
		public static string Game_NonRepeatableRewardProduct_NR_Reward_NavercafeSign = "NR_Reward_NavercafeSign";
		public static string Game_NonRepeatableRewardProduct_NR_Reward_SinaSign = "NR_Reward_SinaSign";
		public static string Game_NonRepeatableRewardProduct_NR_Reward_TapTapSign = "NR_Reward_TapTapSign";
		public static string Game_NonRepeatableRewardProduct_NR_Reward_TwitterFollow = "NR_Reward_TwitterFollow";
		public static string Game_NonRepeatableRewardProduct_NR_Reward_YoutubeSubscription = "NR_Reward_YoutubeSubscription";

		// Game_RepeatableRewardProduct
		public static string Game_RepeatableRewardProduct_R_Reward_Ads = "R_Reward_Ads";

		// Game_SaveData
		public static string Game_SaveData_SaveData = "SaveData";

		// Game_Sprite
		public static string Game_Sprite_Sprite_UI_DI_Utterson_Normal = "Sprite_UI_DI_Utterson_Normal";
		/// <summary>
		/// Sprite values repeat the Sprite_ prefix, so each field name in this group carries it
		/// twice.
		/// </summary>
		public static string Game_Sprite_Sprite_UI_IllustGallery_EmptyPageCircle = "Sprite_UI_IllustGallery_EmptyPageCircle";
		public static string Game_Sprite_Sprite_UI_IllustGallery_FilledPageCircle = "Sprite_UI_IllustGallery_FilledPageCircle";
		public static string Game_Sprite_Sprite_UI_Time_ReturnMainStoryButton = "Sprite_UI_Time_ReturnMainStoryButton";
		public static string Game_Sprite_Sprite_UI_Time_TimelineButton = "Sprite_UI_Time_TimelineButton";

		// Game_StoreProduct
		public static string Game_StoreProduct_StoreProduct_AllinonePackage = "StoreProduct_AllinonePackage";
		/// <summary>
		/// GoldCrown1350 comes before GoldCrown600 because the digits are compared as characters,
		/// '1' before '6', not as numbers.
		/// </summary>
		public static string Game_StoreProduct_StoreProduct_GoldCrown1350 = "StoreProduct_GoldCrown1350";
		public static string Game_StoreProduct_StoreProduct_GoldCrown600 = "StoreProduct_GoldCrown600";
		public static string Game_StoreProduct_StoreProduct_IllustPackage = "StoreProduct_IllustPackage";
		public static string Game_StoreProduct_StoreProduct_StoryPackage = "StoreProduct_StoryPackage";
		public static string Game_StoreProduct_StoreProduct_TeatimePackage = "StoreProduct_TeatimePackage";

		// User_Info
		public static string User_Info_User = "User";
    }
}
