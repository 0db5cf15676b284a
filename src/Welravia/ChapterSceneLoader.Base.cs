/*
 * Loader for ChapterScene in which both layers override LoadScene and UnloadScene with coroutines
 * that end at once. Loading and unloading a chapter scene therefore do no work here, and
 * progressDelegate is never called.
 */
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.IOC;

namespace  Welravia
{
    public partial class ChapterSceneLoaderBase : SceneLoader<ChapterScene>
    {
        protected override IEnumerator LoadScene (ChapterScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        
        protected override IEnumerator UnloadScene (ChapterScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
    }
    public partial class ChapterSceneLoader : ChapterSceneLoaderBase
        {	
            /// <summary>
            /// Overrides the base layer without calling it, so the base coroutine is not run for
            /// ChapterSceneLoader; both bodies only end the coroutine.
            /// </summary>
            protected override IEnumerator LoadScene (ChapterScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
            
            protected override IEnumerator UnloadScene (ChapterScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        }
}
