// Replacement for the Pixel Crushers Dialogue System's small scene components: OverrideActorName (the name a
// participant shows instead of the actor's), Selector and LuaTrigger (present on the game's objects, with nothing
// that the game calls), and the GetOrAddComponent helper.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class OverrideActorName : MonoBehaviour
    {
        /// <summary>The shown name; empty means the actor's own.</summary>
        public string overrideName;

        /// <summary>The actor's name in the database.</summary>
        public string internalName;
    }

    public class Selector : MonoBehaviour
    {
    }

    public class LuaTrigger : MonoBehaviour
    {
    }

}
