/*
 * Initializes an event tile's trigger box by finding its "TriggerBox" child during variable
 * assignment, then initializing that component during view setup.
 */
using UnityEngine;

namespace Welravia
{
	public class BaseEventTileView : BaseEventTileViewBase
	{ 
		BaseEventTileTriggerBoxVC _baseEventTileTriggerBoxVC;

		public BaseEventTileView()
			: base()
		{
		}

		protected override void AssignTriggerVariable()
		{
			base.AssignTriggerVariable();

			_baseEventTileTriggerBoxVC = transform.Find("TriggerBox").GetComponent<BaseEventTileTriggerBoxVC>();
		}

		protected override void SetupViewComponent()
		{
			base.SetupViewComponent();
			_baseEventTileTriggerBoxVC.Initialize();
		}
	}
}
