/*
 * Keeps the game manager's character, item and portal collections in step with scene setup and
 * removal commands. Setup empties all three collections each time a level scene reaches
 * SetupStart. It hands every RemoveItemInGameManagerCollectionCommand to GameManager.Execute, and
 * the removal itself is done in RemoveItemInGameManagerCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class GameManagerController : GameManagerControllerBase
    {
        public GameManagerController()
        {
        }

        public override void Setup()
        {
            base.Setup();

            // Clearing at SetupStart drops the references collected during the previous level each
            // time a new level scene begins setup.
            this.OnEvent<LevelSceneSetupEvent>().Where(a => a.State == LevelSceneSetupEventState.SetupStart)
                .Subscribe(_ => ResetCollection(GameManager))
                .DisposeWith(GameManager);

            this.OnEvent<RemoveItemInGameManagerCollectionCommand>()
                .Subscribe(a => {
                    GameManager.Execute(a);
                })
                .DisposeWith(GameManager);
        }

        public override void InitializeGameManager(GameManagerViewModel gameManager)
        {
            base.InitializeGameManager(gameManager);

            Debug.Log("[InitializeGameManager]");
        }

        public override void ResetCollection(GameManagerViewModel gameManager)
        {
            base.ResetCollection(gameManager);

            gameManager.CharacterCollection.Clear();
            gameManager.ItemCollection.Clear();
            gameManager.PortalCollection.Clear();
        }

        public override void RemoveItemInGameManagerCollection(GameManagerViewModel gameManager, RemoveItemInGameManagerCollectionCommand data)
        {
            base.RemoveItemInGameManagerCollection(gameManager, data);

            // Only the collection named by CollectionType is changed; a type other than Character,
            // Item or Portal removes nothing.
            if (data.CollectionType == CollectionType.Character)
            {
                gameManager.CharacterCollection.Remove(data.Item);
            }
            else if (data.CollectionType == CollectionType.Item)
            {
                gameManager.ItemCollection.Remove(data.Item);
            }
            else if (data.CollectionType == CollectionType.Portal)
            {
                gameManager.PortalCollection.Remove(data.Item);
            }
        }
    }
}
