using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// An entrance of a level ("_GameSceneRoot/Field/Positions/Entrances/..."): the player placed there faces its direction.
    /// </summary>
    public class Entrance : MonoBehaviour
    {
        public ObjectDirection direction;
    }
}
