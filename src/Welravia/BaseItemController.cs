/*
 * Item controller that fixes the object type to Item rather than reading it from the actor field.
 */
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class BaseItemController : BaseItemControllerBase
    {
        public BaseItemController()
        {
        }

        protected override ObjectType GetObjectType(BaseObjectViewModel viewModel)
        {
            return ObjectType.Item;
        }
    }
}
