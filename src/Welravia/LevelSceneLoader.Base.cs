/*
 * Loads level scenes for the uFrame kernel in two layers. The base loader's LoadScene and
 * UnloadScene end at once. LevelSceneLoader's LoadScene fills in a level scene's missing names,
 * then ends without reporting progress. It uses the scene object's name when sceneName is empty,
 * then takes levelName from the part after a "Level_" prefix.
 */
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.IOC;

namespace  Welravia
{
    public partial class LevelSceneLoaderBase : SceneLoader<LevelScene>
    {
        protected override IEnumerator LoadScene (LevelScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        
        protected override IEnumerator UnloadScene (LevelScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
    }
    public partial class LevelSceneLoader : LevelSceneLoaderBase
        {	
            protected override IEnumerator LoadScene (LevelScene scene, System.Action<float, string> progressDelegate )
            {	
                // A level scene is named "Level_" + its level name: fill what the scene does not set itself.
                if (string.IsNullOrEmpty(scene.sceneName))
                {
                    scene.sceneName = scene.Name;
                }
                // A levelName that is already set wins, and a scene name without the prefix leaves
                // levelName unset. For example, "Level_Pub" gives "Pub".
                if (string.IsNullOrEmpty(scene.levelName) && !string.IsNullOrEmpty(scene.sceneName) && scene.sceneName.StartsWith("Level_"))
                {
                    scene.levelName = scene.sceneName.Substring("Level_".Length);
                }
                yield break;
            }
            
            protected override IEnumerator UnloadScene (LevelScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        }
}
