/*
 * Scene loader for the experiment journal scene whose load and unload coroutines do no work. Each
 * one ends at once with yield break, so nothing is loaded or unloaded and progressDelegate is
 * never called.
 */
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.IOC;

namespace  Welravia
{
    public partial class ExperimentJournalSceneLoaderBase : SceneLoader<ExperimentJournalScene>
    {
        protected override IEnumerator LoadScene (ExperimentJournalScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        
        protected override IEnumerator UnloadScene (ExperimentJournalScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
    }
    public partial class ExperimentJournalSceneLoader : ExperimentJournalSceneLoaderBase
        {	
            /// <summary>
            /// The subclass overrides both coroutines with the same immediate yield break.
            /// </summary>
            protected override IEnumerator LoadScene (ExperimentJournalScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
            
            protected override IEnumerator UnloadScene (ExperimentJournalScene scene, System.Action<float, string> progressDelegate )
            {	
                yield break;
            }
        }
}
