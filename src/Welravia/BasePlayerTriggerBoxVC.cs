/*
 * Makes sure this object has a BoxCollider2D and links to the BasePlayerView in its parents.
 * Initialize only sets a one-time flag.
 */
using UnityEngine;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using UniRx;

namespace Welravia
{
	public class BasePlayerTriggerBoxVC : BasePlayerTriggerBoxVCBase
	{
		#region Global Variables
		#endregion

		#region Private Variables
		private bool _isInitialized;
		public TriggerBoxOffsetInfo[] triggerBoxOffsetInfos;
		[HideInInspector]
		public BoxCollider2D boxCollider2D;
		#endregion

		#region Inherited Members

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public override void Awake ()
		{
			base.Awake ();
			// Reuses an existing BoxCollider2D or adds one.
			boxCollider2D = transform.GetOrAddComponent<BoxCollider2D>();
			View = GetComponentInParent<BasePlayerView>();
		}

		public void Initialize ()
		{
			if (!_isInitialized) {
				_isInitialized = true;
			}
		}
		#endregion
	}
}
