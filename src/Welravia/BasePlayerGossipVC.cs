/*
 * Decides whether the current player character has a gossip conversation to offer, and if so shows
 * a trigger icon whose tap starts it as a bark. Initialize subscribes to the view's events once.
 * CheckAndSetTriggerIconActive then asks CanShowTriggerIcon, which goes through HasPlayerGossip (a
 * cached database lookup of "GossipTouch/" plus the player name) and HasValidPlayerGossip
 * (publishes FindValidConversationCommand with this instance as Sender, then reads
 * ConversationInfo). Two flags cache these checks and are cleared on character change, game data
 * reset, return to Normal status and bark end. Start entry IDs of barks already started are kept,
 * so the same gossip is not offered again until a level start clears them.
 */
using UnityEngine;
using UniRx;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
	public class BasePlayerGossipVC : BasePlayerGossipVCBase, IConversationTrigger
	{
		#region Static and Constant
		#endregion

		#region Global Variables
		#endregion

		#region Private Variables
		/// <summary>
		/// One sequential history is passed into every StartPlayerGossipCommand, so bark order
		/// carries over between gossip starts of this component.
		/// </summary>
		private BarkHistory _playerGossipBarkHistory = new BarkHistory (BarkOrder.Sequential);
		private bool _isInitialized;
		private bool _isGossiping;
		private bool _hasPlayerGossip;
		/// <summary>
		/// While true, HasPlayerGossip returns _hasPlayerGossip without querying the database
		/// again.
		/// </summary>
		private bool _didCheckedEventExists;
		/// <summary>
		/// While true, HasValidPlayerGossip keeps the current ConversationInfo instead of
		/// publishing another search.
		/// </summary>
		private bool _didCheckedValidGossipExists;
		private string _availablePlayerGossipName;
		private TriggerIconNewVC _triggerIconVC;
		private BasePlayerView _basePlayerView;
		private string _gossipTouchConversationTitle;
		/// <summary>
		/// Start entry IDs of barks begun since the last level start.
		/// </summary>
		private System.Collections.Generic.List<int> _usedGossipIDList = new System.Collections.Generic.List<int> ();
		#endregion

		#region Public Functions
		/// <summary>
		/// Filled for the FindValidConversationCommand sent with this instance as Sender; null
		/// means there is no gossip to offer.
		/// </summary>
		public ConversationInfo ConversationInfo{ get; set; }
		#endregion

		#region Inherited Members

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public override void Awake ()
		{
			base.Awake ();
			this.View = transform.GetComponent<BasePlayerView> ();
			_basePlayerView = this.View as BasePlayerView;
			// Requires a child named "TriggerIcon" carrying TriggerIconNewVC; if transform.Find
			// returns null, the GetComponent call throws.
			_triggerIconVC = transform.Find ("TriggerIcon").GetComponent<TriggerIconNewVC> ();
		}

		public void Initialize ()
		{
			Debug.Log("Initialize. _isInitialized : " + _isInitialized, transform.gameObject);
			// The guard prevents duplicate event subscriptions when Initialize is called more than
			// once.
			if (!_isInitialized) {
				SubscribeEvent ();
				// For example, a NameInDB of "Hero" gives the title "GossipTouch/Hero".
				_gossipTouchConversationTitle = "GossipTouch/" + BasePlayer.NameInDB;
				_isInitialized = true;
			}
		}
		#endregion

		#region Implemented
		private void StartPlayerGossip ()
		{
			Debug.Log ("[StartPlayerGossip]");
			_basePlayerView.Publish (new StartPlayerGossipCommand () {
				conversationTitle = _availablePlayerGossipName,
				speaker = transform,
				barkHistory = _playerGossipBarkHistory
			});
		}

		public void CheckAndSetTriggerIconActive ()
		{
			_triggerIconVC.SetTriggerIconActive (CanShowTriggerIcon ());
		}

		private bool CanShowTriggerIcon ()
		{
			// The status and _isGossiping checks short-circuit first, so no lookup or command is
			// sent outside Normal status or during a bark.
			return MMTools.GameManager.GameStatus == GameStatus.Normal && !_isGossiping && HasValidPlayerGossip ();
		}

		private bool HasPlayerGossip ()
		{
			if (!_didCheckedEventExists) {
				// A null result means the master database has no conversation with this title.
				_hasPlayerGossip = DialogueManager.MasterDatabase.GetConversation (_gossipTouchConversationTitle) != null;
				if (_hasPlayerGossip) {
					_availablePlayerGossipName = _gossipTouchConversationTitle;
				} else {
					_availablePlayerGossipName = null;
				}
				_didCheckedEventExists = true;
			}
			return _hasPlayerGossip;
		}

		private bool HasValidPlayerGossip ()
		{
			if (HasPlayerGossip ()) {
				Debug.Log ("has available player gossip", transform.gameObject);
				if (!_didCheckedValidGossipExists) {
					_basePlayerView.Publish (new FindValidConversationCommand () {
						AvailableConversationList = _availablePlayerGossipName,
						Sender = this
					});
					if (ConversationInfo != null) {
						Debug.LogFormat (transform.gameObject, "Found valid gossip. conversationTitle : {0}, StartDialogueEntryID : {1}", _gossipTouchConversationTitle, ConversationInfo.StartDialogueEntryID);
						// A start entry already used this level clears ConversationInfo, so the
						// icon stays hidden until a flag-resetting event causes a new search.
						if (_usedGossipIDList.Contains (ConversationInfo.StartDialogueEntryID)) {
							ConversationInfo = null;
						} else {
							_triggerIconVC.SetupTriggerIcon (ConversationInfo, delegate {
                                StartPlayerGossip();
                            });
						}
					} else {
						Debug.Log ("Didn't find valid gossip", transform.gameObject);
					}
					// Set even when nothing was found, so repeated icon checks don't publish again
					// until something resets the flag.
					_didCheckedValidGossipExists = true;
				} else {
					Debug.Log ("Has already checked valid gossip", transform.gameObject);
				}
			} else {
				Debug.Log ("Has not available player gossip", transform.gameObject);
				// Clears info left over from an earlier character or check.
				ConversationInfo = null;
			}
			return ConversationInfo != null;
		}


		private void SubscribeEvent ()
		{
			_basePlayerView.OnEvent<LevelStartReadyEvent> ()
			.Where (_ => _basePlayerView.isObjectInUse)
			.Where (a => a.State == LevelStartReadyEventState.Start)
			.Subscribe (_ => {
				// A level start makes previously used gossips available again.
				_usedGossipIDList.Clear();
			}).DisposeWith (_basePlayerView);

			_basePlayerView.OnEvent<PlayerCharacterChangedEvent> ().Subscribe (a => {
				// For example, switching to "Rin" gives "GossipTouch/Rin". Both caches are cleared
				// so the next check looks the title up and searches again.
				_gossipTouchConversationTitle = "GossipTouch/" + a.nextPlayerName;
				_didCheckedEventExists = false;
				_didCheckedValidGossipExists = false;
			}).DisposeWith (_basePlayerView);

			_basePlayerView.OnEvent<ResetGameDataCommand> ().Subscribe (_ => {
				OnResetGameData ();
			}).DisposeWith (_basePlayerView);

			// Leaving Normal status makes CanShowTriggerIcon false, which hides the icon.
			_basePlayerView.OnEvent<GameStatusChangedEvent>()
			.Where(_ => _basePlayerView.isObjectInUse)
			.Where(a => a.Status != GameStatus.Normal)
			.Subscribe(_ => {
				CheckAndSetTriggerIconActive();
			}).DisposeWith (_basePlayerView);

			_basePlayerView.OnEvent<GameStatusChangedEvent>()
			.Where(_ => _basePlayerView.isObjectInUse)
			.Where(a => a.Status == GameStatus.Normal)
			.Subscribe(_ => {
				// The validity cache is reset so conditions are searched again on return to Normal
				// status.
				_didCheckedValidGossipExists = false;
				CheckAndSetTriggerIconActive();
			}).DisposeWith (_basePlayerView);

			// This subscription exists only in debug builds.
			if (Debug.isDebugBuild) {
				_basePlayerView.OnEvent<EventConditionDataChangedFromDebugEvent>()
					.Where(_ => _basePlayerView.isObjectInUse)
					.Subscribe(_ => {
						_didCheckedValidGossipExists = false;
						CheckAndSetTriggerIconActive();
					}).DisposeWith (_basePlayerView);
			}
		}

		private void OnResetGameData ()
		{
			ConversationInfo = null;
			_didCheckedEventExists = false;
			_didCheckedValidGossipExists = false;
		}

		private void OnBarkStart (Transform actor)
		{
            Debug.Log("OnBarkStart", transform.gameObject);
			_isGossiping = true;
			// ConversationInfo must be non-null here. Recording its start entry keeps this gossip
			// from being offered again this level.
			_usedGossipIDList.Add (ConversationInfo.StartDialogueEntryID);
			_triggerIconVC.SetTriggerIconActive (false);
		}

		private void OnBarkEnd (Transform actor)
		{
            Debug.Log("OnBarkEnd", transform.gameObject);
			_isGossiping = false;
			// Forces a new search so the next gossip, if any, can show its icon.
			_didCheckedValidGossipExists = false;
			CheckAndSetTriggerIconActive ();
		}
		#endregion
	}
}
