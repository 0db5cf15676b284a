/*
 * Event-tile controller that fixes the object type to Tile rather than reading it from the actor
 * field.
 */
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class BaseEventTileController : BaseEventTileControllerBase
    {
        public BaseEventTileController()
        {
        }

        protected override ObjectType GetObjectType(BaseObjectViewModel viewModel)
        {
            return ObjectType.Tile;
        }
    }
}
