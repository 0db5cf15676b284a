/*
 * Builds the character journal from GDE User_CharacterJournalItem records and unlocks entries by a
 * character-info ID derived from a journal key. LoadCharacterJournalItems fills the collection
 * with locked items, each tagged with one of the four names that InitializeCharacterJournal lists.
 * UnlockCharacterJournalItemInfo finds an item by that ID, unlocks it and appends the ID to the
 * matching Dialogue System actor's CharInfoID field. RestoreCharacterJournal scans completed quest
 * entries for journal keys and republishes them as unlock commands, so unlock state is rebuilt
 * from Lua quest data rather than read from the records.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GameDataEditor;
    using PixelCrushers.DialogueSystem;
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;

    /// <summary>
    /// CharacterJournalUI 컨트롤러
    /// </summary>
    public class CharacterJournalController : CharacterJournalControllerBase
    {
        
        /// <summary>
        /// Injected factory for the CharacterJournalItemViewModel instances added during loading.
        /// </summary>
        [Inject] public CharacterJournalItemController characterJournalItemController;

        /// <summary>
        /// Sets a fixed name list whose four entries are the same substrings
        /// LoadCharacterJournalItems looks for in each charInfoID.
        /// </summary>
        public override void InitializeCharacterJournal(CharacterJournalViewModel characterJournal)
        {
            base.InitializeCharacterJournal(characterJournal);

            //NOTE : CharacterNames 설정
            characterJournal.CharacterNames = new List<string>{"Utterson", "Hyde", "Jekyll", "Lanyon"};
        }

        public override void LoadCharacterJournalItems(CharacterJournalViewModel characterJournal)
        {
            base.LoadCharacterJournalItems(characterJournal);

            //NOTE : json데이터 로드
            List<string> characterJournalGDEKeys;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.User_CharacterJournalItem, out characterJournalGDEKeys);

            if (characterJournalGDEKeys == null)
            {
                // With no keys the existing collection is kept, since the Clear below is skipped.
                return;
            }

            characterJournal.ItemCollection.Clear();

            for (int i = 0; i < characterJournalGDEKeys.Count; ++i)
            {
                var itemData = new GDEUser_CharacterJournalItemData(characterJournalGDEKeys[i]);

                if (itemData == null)
                {
                    continue;
                }

                // The checks that follow match names by substring in the order Utterson, Hyde,
                // Jekyll, Lanyon, so the first contained name wins. An ID containing none of them
                // leaves CharacterName as the factory set it.
                var characterJournalItem = characterJournalItemController.CreateCharacterJournalItem();

                //NOTE : characterJournalItem 초기화
                if (itemData.charInfoID.Contains("Utterson"))
                    characterJournalItem.CharacterName = "Utterson";
                else if (itemData.charInfoID.Contains("Hyde"))
                    characterJournalItem.CharacterName = "Hyde";
                else if (itemData.charInfoID.Contains("Jekyll"))
                    characterJournalItem.CharacterName = "Jekyll";
                else if (itemData.charInfoID.Contains("Lanyon"))
                    characterJournalItem.CharacterName = "Lanyon";
                
                characterJournalItem.CharInfoID = itemData.charInfoID;

                characterJournalItem.PortraitKey = itemData.portraitKey;
                       
                characterJournalItem.DescriptionKey = itemData.descriptionKey;

                // Every item starts locked on load; unlocks are reapplied afterwards by the unlock
                // and restore paths.
                characterJournalItem.IsUnlocked = false;
                
                characterJournal.ItemCollection.Add(characterJournalItem);
            }
        }

        public override void UnlockCharacterJournalItemInfo(CharacterJournalViewModel characterJournal, UnlockCharacterJournalItemInfoCommand cmd)
        {
            base.UnlockCharacterJournalItemInfo(characterJournal, cmd);

            // The key must have at least three '_'-separated parts, or the indexing throws. The
            // second and third parts are joined, so a key like "X_Hyde_2" gives "Hyde2".
            string[] CJGDEKeySplit = cmd.ItemGDEKey.Split('_');
            string charInfoID = string.Format("{0}{1}", CJGDEKeySplit[1], CJGDEKeySplit[2]);

            Debug.LogFormat("Unlock character name and number : {0}", charInfoID);

            // Exact, case-sensitive match against the CharInfoID copied from GDE data during
            // loading.
            CharacterJournalItemViewModel characterJournalItem = characterJournal.ItemCollection.FirstOrDefault(item => string.Equals(item.CharInfoID, charInfoID));

            if (characterJournalItem == null)
            {
                Debug.LogWarning("Can't unlock character journal. Wrong with strings. Check here.");
                return;
            }
            
            //NOTE : 해금 처리
            characterJournalItem.IsUnlocked = true;

            var result = PixelCrushers.DialogueSystem.DialogueLua.GetActorField(characterJournalItem.CharacterName, "CharInfoID");
            string actorsCharInfoID = result.AsString;
             // If the actor's list already contains the ID, the item stays unlocked but the Lua
             // update, character switch and notices are skipped.
             if (actorsCharInfoID.Contains(charInfoID))
             {
                 return;
             }
             
             // Appends with a comma, so a field holding "Hyde1" becomes "Hyde1,Hyde2". IsVerified
             // is cleared on every new append.
             PixelCrushers.DialogueSystem.DialogueLua.SetActorField(characterJournalItem.CharacterName, "CharInfoID", string.Format("{0},{1}", actorsCharInfoID, charInfoID));
             PixelCrushers.DialogueSystem.DialogueLua.SetActorField(characterJournalItem.CharacterName, "IsVerified", false);

             // The current character changes only when the key's second part names a FellowName
             // member.
             this.SetCurrentCharacter(characterJournal, CJGDEKeySplit[1]);
             
             Publish(new ShowJournalUINewNoticeCommand());
             Publish(new ShowNoticeInJournalCommand {ShouldShowCharacterNotice = true});
        }

        
        //NOTE : Restore시에 Welravia 캐릭터 정보 Unlock
        public override void RestoreCharacterJournal(CharacterJournalViewModel charJournal)
        {
            base.RestoreCharacterJournal(charJournal);

            Debug.Log("RestoreCharInfoID");
            
            // Only database items whose Name contains "Quest" or "Direction" are scanned.
            System.Predicate<PixelCrushers.DialogueSystem.Item> isQuestOrDirection = item => item.Name.Contains("Quest") || item.Name.Contains("Direction");
            var list = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.items.FindAll(isQuestOrDirection);

            for (int i = 0; i < list.Count; ++i)
            {
                var result = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(list[i].Name, "IsCompletedAtLeastOnce");
                if (!result.AsBool) continue;

                string searchCJ = null;
                result = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(list[i].Name, "EntryCompletedAtLeastOnceList");

                searchCJ = result.AsString;

                // Quests with no recorded completed entries are skipped.
                if (MMTools.IsNullOrEmptyOrNil(searchCJ)) continue;

                // The entry list holds comma-separated entry numbers; for example "1,3" leads to
                // reading Entry_1_Journal and Entry_3_Journal.
                string[] searchEntrynum = searchCJ.Split(',');
                Debug.Log("complete Entry : " + searchCJ);
                for (int j = 0; j < searchEntrynum.Length; ++j)
                {
                    string searchCJlist = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(list[i].Name, "Entry_" + searchEntrynum[j] + "_Journal").AsString;

                    if (MMTools.IsNullOrEmptyOrNil(searchCJlist)) continue;
                    // Quick filter before splitting: a journal field without "CharacterJournal"
                    // anywhere in it is skipped.
                    if (!searchCJlist.Contains("CharacterJournal"))
                    {
                        continue;
                    }
  
                    string[] searchit = searchCJlist.Split(',');

                    for (int k = 0; k < searchit.Length; ++k)
                    {
                        // Each comma-separated token containing "CharacterJournal" is published
                        // whole as the item key, so it needs the underscore layout the unlock
                        // method splits on.
                        if (searchit[k].Contains("CharacterJournal"))
                        {   
                            Debug.LogFormat("{0} Entry_{1}_Journal : {2}", list[i].Name, searchEntrynum[j], searchCJlist);
                            UnlockCharacterJournalItemInfoCommand cmd = new UnlockCharacterJournalItemInfoCommand();
                            cmd.ItemGDEKey = searchit[k];
                            Publish(cmd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves CurrentCharacter unchanged for a null, empty or non-enum name.
        /// </summary>
        private void SetCurrentCharacter(CharacterJournalViewModel characterJournal, string charName)
        {
            if (string.IsNullOrEmpty(charName) == false)
            {
                if (Enum.IsDefined(typeof(FellowName), charName))
                {
                    characterJournal.CurrentCharacter = MMTools.ConvertStringToEnum<FellowName>(charName);
                }   
            }
        }
    }
}
