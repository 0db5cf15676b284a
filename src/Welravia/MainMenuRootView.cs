using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// The root view of the main menu scene. When the main menu scene has loaded (through the loading scene, on the
    /// way back from a level) it tells the loading scene that the scene is set up, as the level manager does for a level.
    /// </summary>
    public class MainMenuRootView : MainMenuRootViewBase
    {
        public override void Bind()
        {
            base.Bind();

            // Only the loaded event of the scene named "MainMenuScene" counts; loads of other
            // scenes are ignored. Publishing End reports the scene as set up, and the subscription
            // ends with the view.
            this.OnEvent<SceneLoaderEvent>().Where(a => a.State == SceneState.Loaded && string.Equals(a.SceneRoot.Name, "MainMenuScene"))
                .Subscribe(_ =>
                {
                    Debug.Log("---- MainMenuScene SetupSceneEvent - End ----", gameObject);
                    this.Publish(new SceneSetupEvent() { State = SceneSetupEventState.End });
                }).DisposeWith(this);
        }
    }
}
