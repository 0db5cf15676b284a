/*
 * Connects a ConversationManagerViewModel to the scene: inspector-set values are copied into the
 * view model when it is initialized, and the Execute methods push commands into the view model's
 * signals with the view model set as Sender. Two of the inspector fields hold other views, from
 * which the quest and direction manager view models are looked up through the view service.
 * Commands with no argument are created here; commands passed in are reused after their Sender is
 * overwritten.
 */
using System;

using UniRx;
using UnityEngine;
using GameDataEditor;

using uFrame.MVVM.Attributes;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.Views;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.Kernel.Serialization;

// ReSharper disable once CheckNamespace
namespace Welravia
{
    public class ConversationManagerViewBase : ViewBase
    {
        #region Members

        #region View Model Properties
        /// <summary>
        /// Initial conversation info handed to the view model by InitializeViewModel; hidden in the
        /// inspector but still serialized.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public ConversationInfo _CurConversationInfo;
        /// <summary>
        /// A view whose view model becomes the QuestManager; left null, the view model's
        /// QuestManager stays null.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public ViewBase _QuestManager;
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public ViewBase _DirectionManager;
        #endregion

        #endregion
        
        public override string DefaultIdentifier
        {
            get
            {
                return "ConversationManager";
            }
        }

        /// <summary>
        /// Gets ConversationManagerViewModel
        /// </summary>
        public ConversationManagerViewModel ConversationManager
        {
            get
            {
                // Direct cast, so a bound view model of another type throws InvalidCastException
                // instead of returning null.
                return (ConversationManagerViewModel)ViewModelObject;
            }
        }

        /// <summary>
        /// Gets model type for ConversationManagerViewModel
        /// </summary>
        public override Type ViewModelType
        {
            get
            {
                return typeof(ConversationManagerViewModel);
            }
        }
    
        /// <summary>
        /// Initialize ConversationManagerViewModel's private variables with default values
        /// </summary>
        /// <param name="model">A new instance of ConversationManagerViewModel</param>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
                var viewModel = (ConversationManagerViewModel) model;
            viewModel.CurConversationInfo = _CurConversationInfo;
            // The as cast yields null when no view is assigned or when the fetched view model is
            // not a QuestManagerViewModel; the same holds for DirectionManager below.
            viewModel.QuestManager = _QuestManager == null ? null : ViewService.FetchViewModel(_QuestManager) as QuestManagerViewModel;
            viewModel.DirectionManager = _DirectionManager == null ? null : ViewService.FetchViewModel(_DirectionManager) as DirectionManagerViewModel;
        }
        
        /// <summary>
        /// Bind method called after this view gets initialized view's private variables with default values
        /// </summary>
        public override void Bind()
        {
            base.Bind();
        }

        #region Command Executors
        /// <summary>
        /// Builds a fresh command on each call, so nothing carries over between executions.
        /// </summary>
        public virtual void ExecuteResetAllConversationData()
        {
            ConversationManager.ResetAllConversationData.OnNext(new ResetAllConversationDataCommand()
            {
                 Sender = ConversationManager						
            });
        }
        
        public virtual void ExecuteResetConversationData()
        {
            ConversationManager.ResetConversationData.OnNext(new ResetConversationDataCommand()
            {
                 Sender = ConversationManager						
            });
        }
        
        /// <summary>
        /// The caller's command object is changed: its Sender is replaced before it is pushed.
        /// </summary>
        public virtual void ExecuteSetupConversationData(SetupConversationDataCommand command)
        {
            command.Sender = ConversationManager;
            ConversationManager.SetupConversationData.OnNext(command);
        }
        
        public virtual void ExecuteResetAllConversationData(ResetAllConversationDataCommand command)
        {
            command.Sender = ConversationManager;
            ConversationManager.ResetAllConversationData.OnNext(command);
        }
        
        public virtual void ExecuteResetConversationData(ResetConversationDataCommand command)
        {
            command.Sender = ConversationManager;
            ConversationManager.ResetConversationData.OnNext(command);
        }
        
        /// <summary>
        /// Wraps the conversation info as the command Argument, so SetupConversationData receives
        /// it with the view model as Sender.
        /// </summary>
        public virtual void ExecuteSetupConversationData(ConversationInfo arg)
        {
            ConversationManager.SetupConversationData.OnNext(new SetupConversationDataCommand()
            {
                 Sender = ConversationManager,
                 Argument = arg						
            });
        }
        
        #endregion
    




        #region Collection Changed Handlers
        #endregion
    }
}
