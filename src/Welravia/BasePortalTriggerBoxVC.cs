/*
 * Shows a portal trigger icon when the player's trigger box is inside this collider, the game
 * status is Normal and the portal is unlocked. Tapping the icon resolves the next level and
 * publishes a scene transition. Trigger enter and exit set _isPlayerInTriggerBox, and game status
 * events re-evaluate the icon only while the player is inside. CheckAndSetTriggerIconActive
 * switches between the icon and the portal's name canvas. The next level is the only entry in
 * NextLevelCollections, or otherwise the first entry whose Lua SceneLoadCondition is true.
 */
using UnityEngine;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using UniRx;
using System;

namespace Welravia
{
	public class BasePortalTriggerBoxVC : BasePortalTriggerBoxVCBase
	{
		#region Private Variables
		private const float _operatingDistance = 0.6f;
		private bool _canShowTriggerIcon;
		private bool _isPlayerInTriggerBox;
		private bool _isInitialized;
		private TriggerIconNewVC _triggerIconVC;
		private BasePortalView _basePortalView;
		private Transform _triggerIcon;
		#endregion

		#region Inherited Members

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public override void Awake ()
		{
			base.Awake ();
			View = GetComponentInParent<BasePortalView>();

			if (View == null) {
				Debug.LogError ("Could not find OZTeleportView in parent");
			}

			_basePortalView = View as BasePortalView;
			// TriggerIcon is looked up as a sibling under this object's parent.
			_triggerIcon = transform.parent.Find ("TriggerIcon");
			_triggerIconVC = _triggerIcon.GetComponent<TriggerIconNewVC> ();
		}

		public void Initialize ()
		{
			if (!_isInitialized) {
				SubscribeEvent ();
				_isInitialized = true;
			}
			// Runs on every call, not only the first, so each Initialize refreshes the icon.
			CheckAndSetTriggerIconActive ();
		}

		private void SubscribeEvent ()
		{
			// Filtered to when the player is inside; on exit the icon was already hidden.
			_basePortalView.OnEvent<GameStatusChangedEvent> ()
			  .Where (a => a.Status == GameStatus.Normal && _basePortalView.isObjectInUse && _isPlayerInTriggerBox)
	          .Subscribe (_ => {
				CheckAndSetTriggerIconActive();
			}).DisposeWith (_basePortalView);

			_basePortalView.OnEvent<GameStatusChangedEvent> ()
			  .Where (a => a.Status != GameStatus.Normal && _basePortalView.isObjectInUse && _isPlayerInTriggerBox)
				.Subscribe (_ => {
				_triggerIconVC.SetTriggerIconActive(false);
			}).DisposeWith (_basePortalView);
		}
		#endregion

		#region Implemented
		private void OnTriggerEnter2D (Collider2D col)
		{
			Debug.Log ("OnTriggerEnter2D : " + col.name);
			// Only the player tag sets the flag, but other colliders still reach the refresh below
			// after initialization.
			if (col.CompareTag ("PlayerTriggerBox")) {
				_isPlayerInTriggerBox = true;
			}
			// Before Initialize, the flag is still recorded, so the later Initialize shows the
			// icon.
			if (!_isInitialized) {
				return;
			}
			CheckAndSetTriggerIconActive ();
		}

		private void OnTriggerExit2D (Collider2D col)
		{
			Debug.Log ("OnTriggerExit2D", transform.parent.gameObject);
			if (!col.CompareTag ("PlayerTriggerBox")) {
				return;
			}
			_isPlayerInTriggerBox = false;
			_triggerIconVC.SetTriggerIconActive (false);

			// The name canvas is restored only for unlocked portals.
			if (_basePortalView.BasePortal.IsUnlocked)
				_basePortalView.SetNameCanvasActive (true);
		}

		public void CheckAndSetTriggerIconActive ()
		{
			if (CanShowTriggerIcon ()) {
				Debug.Log ("can active trigger icon", transform.parent.gameObject);
				// No ConversationInfo is passed; tapping the icon runs GoToNextLevel.
				_triggerIconVC.SetupTriggerIcon (null, GoToNextLevel);
				_triggerIconVC.SetTriggerIconActive (true);
				// The icon and the name canvas are shown alternately, never together here.
				_basePortalView.SetNameCanvasActive (false);
			} else {
				Debug.Log ("can't active trigger icon", transform.parent.gameObject);
				_triggerIconVC.SetTriggerIconActive (false);
				if(_basePortalView.BasePortal.IsUnlocked)
					_basePortalView.SetNameCanvasActive (true);
			}
		}

		private bool CanShowTriggerIcon ()
		{
			return _isPlayerInTriggerBox && MMTools.GameManager.GameStatus == GameStatus.Normal && _basePortalView.BasePortal.IsUnlocked;
		}

		private void GoToNextLevel ()
		{
			Debug.Log ("[GoToNextLevel]");
			var nextLevelName = GetNextLevel ();
			Debug.Log ("nextLevelName : " + nextLevelName);
			// Empty when no entry exists or no condition evaluated true.
			if (string.IsNullOrEmpty (nextLevelName)) {
				Debug.LogError ("nextscene is null, should check nextscene");
				return;
			}
			TransitionLevelForInnerPortal (nextLevelName);
		}

		private void TransitionLevelForInnerPortal (string nextLevelName)
		{
			Debug.Log ("[TransitionLevelForInnerPortal] " + nextLevelName);
			// For example, next level "Forest" loads "Level_Forest", unloads the current
			// LevelScene's scene and passes that scene as prevSceneName.
			var oldLevelName = FindObjectOfType<LevelScene> ().sceneName;
			var loadSceneName = "Level_" + nextLevelName;
			_basePortalView.Publish (new SceneTransitionCommand () {
				UnloadSceneName = oldLevelName,
				LoadSceneName = loadSceneName,
				LoadingType = LoadingType.BlackScreen,
				IsFadeOut = true,
				SceneSettings = new LevelSceneSettings () {
					prevSceneName = oldLevelName
				},
				FadeOutDuration = 1.5f
			});
		}

		private string GetNextLevel ()
		{
			Debug.Log ("[GetNextLevel]");
			string nextLevelName = null;
			Debug.Log ("nextLevelCollections Count : " + BasePortal.NextLevelCollections.Count);
			// A single entry is taken without checking its condition. With zero entries the loop
			// doesn't run and null is returned.
			if (BasePortal.NextLevelCollections.Count == 1) {
				Debug.LogFormat ("LevelName : {0}, LevelGroup : {1}", BasePortal.NextLevelCollections[0].LevelName, BasePortal.NextLevelCollections[0].LevelGroup);
				nextLevelName = BasePortal.NextLevelCollections[0].LevelName;
			} else {
				for (int i = 0; i < BasePortal.NextLevelCollections.Count; i++) {
					var levelName = BasePortal.NextLevelCollections[i].LevelName;
					Debug.Log ("levelName : " + levelName);
					// Reads the condition string from the Dialogue System's Lua location table.
					// Entries are tested in list order, and the first true one wins.
					var sceneLoadCondition = DialogueLua.GetLocationField (levelName, "SceneLoadCondition").AsString;
					Debug.Log ("sceneLoadCondition : " + sceneLoadCondition);
					var isTrue = Lua.IsTrue (sceneLoadCondition);
					if (isTrue) {
						nextLevelName = BasePortal.NextLevelCollections[i].LevelName;
						break;
					}
				}
			}

			return nextLevelName;
		}

		private void ShowPortalPopupForOuterPortal ()
		{
			Debug.Log ("[ShowPopupPortalForOuterPortal]");
		}

		private void TransitionLevelForOuterLevel ()
		{
			Debug.Log ("[TransitionOuterLevel]");

		}
		#endregion
	}
}
