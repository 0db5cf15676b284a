/*
 * Gives each data schema a name, held in a public static string whose value is the field's own
 * name spelled exactly. The data classes in this namespace write the same text under "_gdeSchema"
 * in SaveToDict. For example, GDEUser_InfoData writes "User_Info".
 */
namespace GameDataEditor
{
    public class GDESchemaKeys
    {
		/// <summary>
		/// The User_ values match the "_gdeSchema" literals written by GDEUser_InfoData,
		/// GDEUser_CharacterJournalItemData and GDEUser_AchievementItemData, so changing one here
		/// without changing that class's SaveToDict would leave the two names out of step.
		/// </summary>
		public static string User_Info = "User_Info";
		public static string User_LondonJournalItem = "User_LondonJournalItem";
		public static string User_QuestJournalItemInfo = "User_QuestJournalItemInfo";
		public static string User_CharacterJournalItem = "User_CharacterJournalItem";
		public static string User_AchievementItem = "User_AchievementItem";
		/// <summary>
		/// The Game_ entries follow the same rule: each value repeats its field name, prefix
		/// included.
		/// </summary>
		public static string Game_ChapterDirection = "Game_ChapterDirection";
		public static string Game_DialogueIllustration = "Game_DialogueIllustration";
		public static string Game_DialogueItem = "Game_DialogueItem";
		public static string Game_BGM = "Game_BGM";
		public static string Game_EnvBGM = "Game_EnvBGM";
		public static string Game_IllustData = "Game_IllustData";
		public static string Game_LevelInfo = "Game_LevelInfo";
		public static string Game_LevelObjectSetting = "Game_LevelObjectSetting";
		public static string Game_LoadingMessage = "Game_LoadingMessage";
		public static string Game_LocalizedText = "Game_LocalizedText";
		public static string Game_LocalizedTextList = "Game_LocalizedTextList";
		public static string Game_MinigameMessage = "Game_MinigameMessage";
		public static string Game_ObjectStatusData = "Game_ObjectStatusData";
		public static string Game_SaveData = "Game_SaveData";
		public static string Game_Sprite = "Game_Sprite";
		public static string Game_SequenceTrigger = "Game_SequenceTrigger";
		public static string Game_StoryReviewData = "Game_StoryReviewData";
		public static string Game_SoundEffect = "Game_SoundEffect";
		public static string Game_TimeInfo = "Game_TimeInfo";
		public static string Game_Tutorial = "Game_Tutorial";
		public static string Game_StoreProduct = "Game_StoreProduct";
		public static string Game_NonConsumableIAPProduct = "Game_NonConsumableIAPProduct";
		public static string Game_ConsumableIAPProduct = "Game_ConsumableIAPProduct";
		public static string Game_NonRepeatableRewardProduct = "Game_NonRepeatableRewardProduct";
		public static string Game_RepeatableRewardProduct = "Game_RepeatableRewardProduct";
		public static string Game_CrownEvent = "Game_CrownEvent";
		public static string Game_Promotion = "Game_Promotion";
    }
}
