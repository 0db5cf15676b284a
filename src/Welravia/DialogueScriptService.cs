/*
 * Exposes five methods of this service to the Dialogue System's Lua environment so dialogue
 * scripts can call them by name. OnEnable registers them and OnDisable removes them, so they exist
 * in Lua only while this component is enabled. The methods either read Lua quest fields and
 * variables or publish commands on the event aggregator.
 */
using System;
using System.ComponentModel;
using DG.Tweening;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UniRx;
using Object = UnityEngine.Object;
using uFrame.IOC;

namespace Welravia
{
    public class DialogueScriptService : DialogueScriptServiceBase
    {
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        void OnEnable()
        {
            // GetMethod finds each method by its name string, so a Lua name must match a public
            // method here; renaming a method means it is no longer found.
            Lua.RegisterFunction("UnlockIAPQuestEvent", this, typeof(DialogueScriptService).GetMethod("UnlockIAPQuestEvent"));
            Lua.RegisterFunction("IsCurIAPQuestEvent", this, typeof(DialogueScriptService).GetMethod("IsCurIAPQuestEvent"));
            Lua.RegisterFunction("IsOnIAPQuestEvent", this, typeof(DialogueScriptService).GetMethod("IsOnIAPQuestEvent"));
            Lua.RegisterFunction("ShowTutorial", this, typeof(DialogueScriptService).GetMethod("ShowTutorial"));
            Lua.RegisterFunction("IsFieldAdsAvailable", this, typeof(DialogueScriptService).GetMethod("IsFieldAdsAvailable"));
        }

        void OnDisable()
        {
            Lua.UnregisterFunction("UnlockIAPQuestEvent");
            Lua.UnregisterFunction("IsCurIAPQuestEvent");
            Lua.UnregisterFunction("IsOnIAPQuestEvent");
            Lua.UnregisterFunction("ShowTutorial");
            Lua.UnregisterFunction("IsFieldAdsAvailable");
        }

        /// <summary>
        /// Publishes the unlock command only while the quest's IsEventUnlocked field reads false,
        /// so repeated script calls for an unlocked quest do nothing.
        /// </summary>
        public void UnlockIAPQuestEvent(string questMainName)
        {
            if (!DialogueLua.GetQuestField(questMainName, "IsEventUnlocked").AsBool)
            {
                this.Publish(new UnlockIAPQuestEventCommand { QuestMainName = questMainName});
            }
        }

        /// <summary>
        /// Ordinal comparison: true only when the Lua variable CurAdditionalQuestEventMainName
        /// equals the given name exactly.
        /// </summary>
        public bool IsCurIAPQuestEvent(string eventMainName)
        {
            return string.Equals(DialogueLua.GetVariable("CurAdditionalQuestEventMainName").AsString, eventMainName);
        }

        public bool IsOnIAPQuestEvent()
        {
            return JHTools.IsOnAddtionalQuestEvent();
        }

        public void ShowTutorial(string category)
        {
            // Returns without doing anything unless MMTools.DidNotSeeFirstEnding returns true.
            if (MMTools.DidNotSeeFirstEnding() == false)
                return;

            var openTutorialCommand = new OpenTutorialCommand();
            openTutorialCommand.Category = category;
            openTutorialCommand.TutorialOpenType = TutorialOpenType.Accumulated;

            var normalStatusActionInfo = new NormalStatusActionInfo();
            normalStatusActionInfo.NormalStatusActionType = NormalStatusActionType.Tutorial;
            // The tutorial command is not published here. It is wrapped in an action of type
            // Tutorial and queued through AddActionToNormalStatusActionCommand, and it is
            // published only when that action runs.
            normalStatusActionInfo.Action = () => { this.Publish(openTutorialCommand); };

            var addActionToNormalStatusActionCommand = new AddActionToNormalStatusActionCommand();
            addActionToNormalStatusActionCommand.NormalStatusActionInfo = normalStatusActionInfo;
            this.Publish(addActionToNormalStatusActionCommand);
        }

        public bool IsFieldAdsAvailable()
        {
            // Returns false if either of the two store products is recorded as purchased, and true
            // otherwise.
            if (EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.package1") ||
                EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.package1dc") )
                return false;

            return true;
        }       
    }
}
