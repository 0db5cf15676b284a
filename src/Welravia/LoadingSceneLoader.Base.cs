/*
 * Loads and unloads the loading scene for the uFrame kernel. LoadScene and UnloadScene in both
 * layers end at once, without doing any work or reporting progress, so nothing is prepared for a
 * loading scene here.
 */
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.IOC;

namespace  Welravia
{
    public partial class LoadingSceneLoaderBase : SceneLoader<LoadingScene>
    {
        protected override IEnumerator LoadScene (LoadingScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        
        protected override IEnumerator UnloadScene (LoadingScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
    }
    public partial class LoadingSceneLoader : LoadingSceneLoaderBase
        {	
            /// <summary>
            /// This override replaces the base version rather than calling it; both are empty
            /// coroutines.
            /// </summary>
            protected override IEnumerator LoadScene (LoadingScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
            
            protected override IEnumerator UnloadScene (LoadingScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        }
}
