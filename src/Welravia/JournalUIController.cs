/*
 * Controller whose only member is an empty constructor, adding nothing to its base.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// JournalUI 컨트롤러
    /// </summary>
    public class JournalUIController : JournalUIControllerBase
    {
        public JournalUIController()
        {
            
        }
    }
}
