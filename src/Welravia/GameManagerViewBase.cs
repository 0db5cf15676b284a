/*
 * Connects a GameManagerViewModel to the scene: the inspector-set event manager name and the
 * current and previous game status are copied into the view model when it is initialized. The
 * Execute methods push ResetCollection and RemoveItemInGameManagerCollection commands into the
 * view model's signals, each time with the view model as Sender.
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
    public class GameManagerViewBase : ViewBase
    {
        #region Members

        #region View Model Properties
        /// <summary>
        /// Serialized but hidden in the inspector, like the two status fields; copied as is into
        /// the view model.
        /// </summary>
        [SerializeField]
        [UFGroup("View Model Properties")]
        [HideInInspector]
        public string _EventManager;
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public GameStatus _GameStatus;
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public GameStatus _PrevGameStatus;
        #endregion

        #endregion
        
        public override string DefaultIdentifier
        {
            get
            {
                // Fixed identifier returned instead of the base class's default.
                return "GameManager";
            }
        }

        /// <summary>
        /// Gets GameManagerViewModel
        /// </summary>
        public GameManagerViewModel GameManager
        {
            get
            {
                // Direct cast: a bound view model of another type throws InvalidCastException.
                return (GameManagerViewModel)ViewModelObject;
            }
        }

        /// <summary>
        /// Gets model type for GameManagerViewModel
        /// </summary>
        public override Type ViewModelType
        {
            get
            {
                return typeof(GameManagerViewModel);
            }
        }
    
        /// <summary>
        /// Initialize GameManagerViewModel's private variables with default values
        /// </summary>
        /// <param name="model">A new instance of GameManagerViewModel</param>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
                var viewModel = (GameManagerViewModel) model;
            // Plain value copies; the view model's own initial values are overwritten by whatever
            // the inspector held.
            viewModel.EventManager = _EventManager;
            viewModel.GameStatus = _GameStatus;
            viewModel.PrevGameStatus = _PrevGameStatus;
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
        /// Creates a new command on each call with no content besides the sender.
        /// </summary>
        public virtual void ExecuteResetCollection()
        {
            GameManager.ResetCollection.OnNext(new ResetCollectionCommand()
            {
                 Sender = GameManager						
            });
        }
        
        /// <summary>
        /// Reuses the caller's command, overwriting its Sender before pushing it.
        /// </summary>
        public virtual void ExecuteRemoveItemInGameManagerCollection(RemoveItemInGameManagerCollectionCommand command)
        {
            command.Sender = GameManager;
            GameManager.RemoveItemInGameManagerCollection.OnNext(command);
        }
        
        /// <summary>
        /// Same as the argument-less overload, but for a command the caller built.
        /// </summary>
        public virtual void ExecuteResetCollection(ResetCollectionCommand command)
        {
            command.Sender = GameManager;
            GameManager.ResetCollection.OnNext(command);
        }
        
        #endregion
    




        #region Collection Changed Handlers
        #endregion
    }
}
