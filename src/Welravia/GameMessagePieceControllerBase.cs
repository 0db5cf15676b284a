/*
 * Registers GameMessagePieceViewModel instances for a controller derived from
 * BaseGameMessagePieceController. Initialize adds each view model to an injected, named manager
 * after the base class's own initialization, and DisposingViewModel removes it after base
 * disposal. New pieces come from the base Create with a fresh GUID identifier.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;

namespace Welravia
{
    public class GameMessagePieceControllerBase : BaseGameMessagePieceController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<GameMessagePieceViewModel> _GameMessagePieceViewModelManager;

        public GameMessagePieceControllerBase()
        {
        }

        /// <summary>
        /// The container supplies this under the name GameMessagePiece. All registry operations
        /// here depend on it.
        /// </summary>
        [uFrame.IOC.Inject("GameMessagePiece")]
        public uFrame.MVVM.ViewModels.IViewModelManager<GameMessagePieceViewModel> GameMessagePieceViewModelManager
        {
            get
            {
                return _GameMessagePieceViewModelManager;
            }
            set
            {
                _GameMessagePieceViewModelManager = value;
            }
        }

        public IEnumerable<GameMessagePieceViewModel> GameMessagePieceViewModels
        {
            get
            {
                return GameMessagePieceViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Base initialization first. The as-cast gives null if the view model is not a
        /// GameMessagePieceViewModel.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeGameMessagePiece(viewModel as GameMessagePieceViewModel);
        }

        /// <summary>
        /// Each call uses a new GUID string as the identifier. The cast yields null if Create
        /// returns another type.
        /// </summary>
        public virtual GameMessagePieceViewModel CreateGameMessagePiece()
        {
            return Create(Guid.NewGuid().ToString()) as GameMessagePieceViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new GameMessagePieceViewModel(EventAggregator);
        }

        /// <summary>
        /// No commands exist, so initialization only registers the piece.
        /// </summary>
        public virtual void InitializeGameMessagePiece(GameMessagePieceViewModel viewModel)
        {

            // add item to collection
            GameMessagePieceViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Reverses the Add from InitializeGameMessagePiece once base disposal has run.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            GameMessagePieceViewModelManager.Remove(viewModel);
        }
    }
}
