using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// Put on an item's "TriggerIcon" during the search item minigame: choosing the icon (a click, or the
    /// controller's submit on the focused icon) touches the item it belongs to, as a touch on the item does.
    /// </summary>
    public class TriggerIconFocusHelper : MonoBehaviour
    {
        private SearchItemMinigameUIView _target;
        private Button _button;

        public void SetTarget(SearchItemMinigameUIView target)
        {
            _target = target;

            // The listener is added only on the first call. Later calls just change the target and
            // don't stack onClick handlers.
            if (_button == null)
            {
                _button = GetComponent<Button>();
                // Without a Button on this object, the icon never reacts.
                if (_button != null)
                {
                    _button.onClick.AddListener(OnIconSelected);
                }
            }
        }

        private void OnIconSelected()
        {
            // The item is the icon's parent. A choice without a target or parent is ignored.
            if (_target == null || transform.parent == null) return;

            _target.ItemTouched(transform.parent.gameObject);
        }

        /// <summary>
        /// Removes the listener this helper added.
        /// </summary>
        private void OnDestroy()
        {
            if (_button != null)
            {
                _button.onClick.RemoveListener(OnIconSelected);
            }
        }
    }
}
