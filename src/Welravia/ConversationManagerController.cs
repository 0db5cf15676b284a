/*
 * Connects the conversation view model to a quest sub-manager and a direction sub-manager, and
 * sends each conversation's details to one of them by conversation type.
 * InitializeConversationManager gives every conversation view model its own quest and direction
 * managers. SetupConversationData stores the info on the view model and forwards its
 * EventDetailInfo to the matching sub-manager. Setup listens for global events that reset the
 * injected ConversationManager, including the PostEnd stage of a conversation.
 * ResetAllConversationData clears the current info and then resets both sub-managers.
 */
using System;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia {
    public class ConversationManagerController : ConversationManagerControllerBase {
        /// <summary>
        /// Injected factories; InitializeConversationManager uses both, so they must be injected
        /// before any conversation view model is initialized.
        /// </summary>
        [Inject] public QuestManagerController questManagerController;
        [Inject] public DirectionManagerController directionManagerController;

        public override void Setup() {
            base.Setup();

            // Each subscription is disposed together with the injected ConversationManager view
            // model, and each acts only on that instance, not on every registered conversation
            // manager.
            this.OnEvent<ResetAllEventDataCommand>().Subscribe(_ => { ConversationManager.ExecuteResetAllConversationData(); }).DisposeWith(ConversationManager);
            this.OnEvent<ResetEventDataCommand>().Subscribe(_ => { ConversationManager.ExecuteResetConversationData(); }).DisposeWith(ConversationManager);
            // Only the PostEnd state clears the current conversation; every other
            // ConversationEventState is filtered out.
            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.PostEnd).Subscribe(_ => ConversationManager.ExecuteResetConversationData()).DisposeWith(ConversationManager);
        }
        
        public override void InitializeConversationManager(ConversationManagerViewModel ConversationManager) {
            base.InitializeConversationManager(ConversationManager);
            // The setup and reset methods below dereference QuestManager and DirectionManager, so
            // they rely on both being created here first.
            ConversationManager.QuestManager = questManagerController.CreateQuestManager();
            ConversationManager.DirectionManager = directionManagerController.CreateDirectionManager();
        }

        public override void SetupConversationData(ConversationManagerViewModel conversationManager, ConversationInfo conversationInfo)
        {
            Debug.Log("[SetupEventData]");
            base.SetupConversationData(conversationManager, conversationInfo);

            conversationManager.CurConversationInfo = conversationInfo;

            // Any type other than Quest or Direction only stores the info and forwards nothing.
            if (conversationManager.CurConversationInfo.Type == ConversationType.Quest)
            {
                conversationManager.QuestManager.ExecuteSetupQuest(conversationManager.CurConversationInfo.EventDetailInfo);
            }
            else if (conversationManager.CurConversationInfo.Type == ConversationType.Direction)
            {
                conversationManager.DirectionManager.ExecuteSetupDirection(conversationManager.CurConversationInfo.EventDetailInfo);                
            }
        }
        

        public override void ResetAllConversationData(ConversationManagerViewModel conversationManager)
        {
            base.ResetAllConversationData(conversationManager);
            Debug.Log("[ResetAllConverstaionData]");
            // The current info is cleared before the sub-managers reset, so it is already null
            // while they run.
            ResetConversationData(conversationManager);

            conversationManager.QuestManager.ExecuteResetQuest();
            conversationManager.DirectionManager.ExecuteResetDirection();
        }
        
        public override void ResetConversationData(ConversationManagerViewModel conversationManager)
        {
            base.ResetConversationData(conversationManager);
            Debug.Log("[ResetConversationData]");
            // After this, CurConversationInfo is set again only by SetupConversationData.
            conversationManager.CurConversationInfo = null;
        }
    }
}
