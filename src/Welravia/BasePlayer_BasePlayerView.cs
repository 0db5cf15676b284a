/*
 * Drives the player character's view in Unity. Awake forces the "Player" tag and caches sibling
 * components, and the main camera's AudioListener is turned off while this view is enabled.
 * Object-status and character-type changes are copied into Dialogue System Lua actor fields and
 * used to pick which body to set up. After setup, a coroutine places the trigger icon, trigger box
 * and bark UI from the body's skinned-mesh bounds. Game-status and level events set
 * BasePlayer.BlockControl, with one shared coroutine handle so a pending delayed release can be
 * cancelled. On reset the object goes back to the pool.
 */
using System.Collections;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using PolyNav;
using GameDataEditor;
using SmoothMoves;

namespace Welravia
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Selector))]
    [RequireComponent(typeof(PolyNavAgent))]
    public class BasePlayerView : BasePlayerViewBase
    {
        /// <summary>
        /// Cached in Awake; used as the new parent in SwapCharacter and to find the BarkUI child.
        /// </summary>
        private Transform _transform = null;
        BasePlayerTouchControllerVC _basePlayerTouchControllerVC = null;
        BasePlayerGossipVC _basePlayerGossipVC = null;
        BasePlayerTriggerBoxVC _basePlayerTriggerBoxVC = null;

        protected override void OnEnable()
        {
            base.OnEnable();
            // The main camera's listener is off while this player is enabled, and OnDisable turns
            // it back on.
            SetCameraListener(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            SetCameraListener(true);
        }

        public override void Awake()
        {
            base.Awake();

            // The tag is set whatever the prefab carries.
            if (CompareTag("Player") == false)
                tag = "Player";

            _basePlayerTouchControllerVC = GetComponent<BasePlayerTouchControllerVC>();
            _basePlayerGossipVC = GetComponent<BasePlayerGossipVC>();
            // _trTriggerBox is used without a null check here, so it must already be assigned when
            // Awake runs.
            _basePlayerTriggerBoxVC = _trTriggerBox.GetComponent<BasePlayerTriggerBoxVC>();
            _transform = transform;
        }

        public override void ObjectStatusChanged(ObjectStatus value)
        {
            // Changes that arrive before uFrame binding has finished are ignored, including the
            // Lua write below.
            if (BasePlayer.IsUFrameBindingFinished == false)
                return;

            Debug.Log("status : " + value.ToString(), gameObject);

            // The Lua Status field is updated unless an additional quest event is running; the
            // body change below still happens.
            if (JHTools.IsOnAddtionalQuestEvent() == false)
                DialogueLua.SetActorField(BasePlayer.NameInDB, "Status", value.ToString());

            // The Lua field is kept current even before initialization, but fading and body
            // changes wait for it.
            if (_isInitialized == false)
                return;

            // Status_0 fades the player out over 1.5 seconds and sets up no body.
            if (value == ObjectStatus.Status_0)
            {
                StartCoroutine(FadeOut(false, 1.5f));
                return;
            }

            if (MMTools.IsCharacterInField(gameObject.name))
            {
                // Status values map to body keys one lower, e.g. NameInDB "A" with status value 3
                // gives "A_2".
                SetupCharacter(BasePlayer.NameInDB + "_" + ((int)value - 1));
            }
        }

        public override void CharacterTypeChanged(FellowName value)
        {
            if (BasePlayer.IsUFrameBindingFinished == false)
                return;

            Debug.Log("characterType : " + value.ToString());

            var valueString = value.ToString();
            DialogueLua.SetActorField("Player", "CharacterType", valueString);
            // NameInDB is set before ObjectStatus is assigned, so a status handler that builds a
            // body key reads the new character's name.
            BasePlayer.NameInDB = valueString;
            BasePlayer.ObjectStatus = MMTools.ConvertStringToEnum<ObjectStatus>(
                DialogueLua.GetActorField(valueString, "Status").AsString);
            // Speed comes from the database actor's "Speed" field, and SpeedChanged then passes it
            // on to the nav agent.
            BasePlayer.Speed = DialogueManager.MasterDatabase.GetActor(valueString).LookupFloat("Speed");
            SetupOverrideActorName();
        }

        public override void SpeedChanged(float speed)
        {
            base.SpeedChanged(speed);

            if (BasePlayer.IsUFrameBindingFinished == false)
                return;

            // Keeps the PolyNav agent's top speed equal to the model's Speed.
            if (_polyNav != null)
            {
                _polyNav.maxSpeed = speed;
            }
        }

        public override void StopMove()
        {
            base.StopMove();

            // _basePlayerTouchControllerVC comes from Awake and has no null check, so the
            // component is required.
            _basePlayerTouchControllerVC.CloseTouchPointerUI();
        }

        public override void SwapCharacter(SwapCharacterInfo dest)
        {
            base.SwapCharacter(dest);

            Debug.Log("SwapCharacter");
            Debug.LogFormat("old : {0}, new : {1}", bodyType, dest.bodyType);

            // The new body is re-parented with worldPositionStays false, so it keeps its local
            // offset under this player.
            IsoObject.Position = dest.isoPosition;
            body = dest.body;
            body.SetParent(_transform, false);
            bodyType = dest.bodyType;
            // Cached body components are refreshed because the old ones belonged to the previous
            // body.
            characterAutoAction = body.GetComponent<CharacterAutoAction>();
            _boneAni = body.GetComponent<BoneAnimation>();
        }

        protected override void SetupBody(GDEGame_ObjectStatusDataData gdeGameObjectStatus)
        {
            base.SetupBody(gdeGameObjectStatus);

            // Removes the body's polygon collider and its PolyNavObstacle, so the player's own
            // body is not an obstacle on the nav mesh.
            if (_polygonCollider2D != null)
            {
                Destroy(_polygonCollider2D);
                Destroy(body.GetComponent<PolyNavObstacle>());
            }
        }

        protected override void SetupViewComponent()
        {
            base.SetupViewComponent();

            // Each VC is initialized only after base setup, and a missing one is skipped.
            if (_basePlayerTriggerBoxVC != null)
            {
                _basePlayerTriggerBoxVC.Initialize();
            }

            if (_basePlayerGossipVC != null)
            {
                _basePlayerGossipVC.Initialize();
            }
        }
        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();

            Debug.Log("[SetupOverrideActorName]", gameObject);

            if (_overrideActorName == null)
                return;

            _overrideActorName.internalName = BasePlayer.Name;
            // The displayed name is the database actor matching CharacterType, while internalName
            // stays the model's Name.
            _overrideActorName.overrideName = DialogueManager.MasterDatabase.GetActor(BasePlayer.CharacterType.ToString()).LocalizedName;

            BasePlayer.LocalizedName = _overrideActorName.overrideName;
        }
        protected override IEnumerator SetupTriggerIconAndTriggerBoxAndGossipUI()
        {
            Debug.Log("SetupTriggerIconAndTriggerBoxAndGossipUI", gameObject);

            // Waits one frame so the body set up earlier is in place before its renderer is read.
            yield return null;

            RectTransform rtGossipUI = _transform.Find("BarkUI") as RectTransform;
            SkinnedMeshRenderer smr = body.GetComponent<SkinnedMeshRenderer>();

            // Bounds are updated even when offscreen so the placement below works for an offscreen
            // body; this is undone at the end.
            smr.updateWhenOffscreen = true;

            yield return null;

            if (_trTriggerIcon != null)
            {
                // Puts the icon above the top of the mesh bounds by TRIGGER_ICON_OFFSET, centred
                // on x and z.
                _trTriggerIcon.position = new Vector3(smr.bounds.center.x,
                    smr.bounds.center.y + smr.bounds.extents.y + TRIGGER_ICON_OFFSET,
                    smr.bounds.center.z);
            }

            if (_trTriggerBox != null)
            {
                bool corpIsBlank = false;

                // Looks for an offset entry whose objStatus equals the current ObjectStatus; the
                // first match sets offset, size and rotation, and the loop stops.
                if (_basePlayerTriggerBoxVC.triggerBoxOffsetInfos != null &&
                    _basePlayerTriggerBoxVC.triggerBoxOffsetInfos.Length > 0)
                {
                    for (int i = 0; i < _basePlayerTriggerBoxVC.triggerBoxOffsetInfos.Length; i++)
                    {
                        if (_basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].objStatus == BasePlayer.ObjectStatus)
                        {
                            _basePlayerTriggerBoxVC.boxCollider2D.offset = _basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].offset;
                            _basePlayerTriggerBoxVC.boxCollider2D.size = _basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].size;
                            _basePlayerTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(_basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].rotation);
                            corpIsBlank = true;
                            break;
                        }
                    }
                }

                // With no matching entry, a temporary BoxCollider2D on the body supplies the
                // starting offset and size.
                if (corpIsBlank == false)
                {
                    BoxCollider2D boxCollider2D = body.gameObject.AddComponent<BoxCollider2D>();

                    _basePlayerTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(Vector3.zero);
                    _basePlayerTriggerBoxVC.boxCollider2D.offset = boxCollider2D.offset;
                    _basePlayerTriggerBoxVC.boxCollider2D.size = boxCollider2D.size;

                    // The box is lowered by 20% of the temporary height, e.g. height 5 gives y
                    // about 2 and moves offset.y down by 1.
                    var y = boxCollider2D.size.y * 0.39999998f;
                    _basePlayerTriggerBoxVC.boxCollider2D.offset = new Vector2(
                        _basePlayerTriggerBoxVC.boxCollider2D.offset.x,
                        _basePlayerTriggerBoxVC.boxCollider2D.offset.y - y / 2.0f);

                    // Width is at least 2 (width 3 stays 3, width 1 becomes 2), and height is
                    // scaled by the damping percent with TRIGGER_BOX_SIZE_Y_MIN as its floor.
                    _basePlayerTriggerBoxVC.boxCollider2D.size = new Vector2(
                        Mathf.Max(_basePlayerTriggerBoxVC.boxCollider2D.size.x * 1.0f, 2.0f),
                        Mathf.Max(_basePlayerTriggerBoxVC.boxCollider2D.size.y * TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT, TRIGGER_BOX_SIZE_Y_MIN));

                    // Only the measurement was needed; Unity removes the temporary collider at the
                    // end of the frame.
                    Destroy(boxCollider2D);
                }
            }

            if (rtGossipUI != null)
            {
                // The bark UI goes to the right side at 85% of the half-width; z is left as it
                // was.
                rtGossipUI.position = new Vector3(
                    smr.bounds.center.x + (smr.bounds.extents.x * 0.85f),
                    smr.bounds.center.y + (smr.bounds.extents.y * TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT),        // BarkUI가 너무 머리위로 올라는거 같아서 좀 낮게 조절.
                    rtGossipUI.position.z);
            }

            smr.updateWhenOffscreen = false;
        }
        /// <summary>
        /// Walks MainCamera tag, then Camera, then AudioListener, and returns quietly if any of
        /// them is missing.
        /// </summary>
        private void SetCameraListener(bool active)
        {
            Debug.Log("[SetCameraListener] " + active, gameObject);

            var objCamera = GameObject.FindWithTag("MainCamera");

            if (objCamera == null)
                return;

            var camera = objCamera.GetComponent<Camera>();

            if (camera == null)
                return;

            var audioListener = camera.GetComponent<AudioListener>();

            if (audioListener == null)
                return;

            audioListener.enabled = active;
        }

        /// <summary>
        /// Shared by every game-status handler, so a new status can cancel a release that is still
        /// waiting.
        /// </summary>
        Coroutine _releasePlayerCoroutine = null;

        IEnumerator ReleasePlayerCoroutine()
        {
            // Control stays blocked for 0.7 seconds before it is handed back.
            yield return new WaitForSeconds(.7f);

            BasePlayer.BlockControl = false;
        }

        public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            if (_releasePlayerCoroutine != null)
                StopCoroutine(_releasePlayerCoroutine);

            // Coming from EventEnd, control returns after the delay; any other previous status
            // releases it at once.
            if (data.PrevStatus == GameStatus.EventEnd)
                _releasePlayerCoroutine = StartCoroutine(ReleasePlayerCoroutine());
            else
                BasePlayer.BlockControl = false;
        }
        public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            // Events stop movement, cancel any pending release and block control until a later
            // status releases it.
            StopMove();

            if (_releasePlayerCoroutine != null)
                StopCoroutine(_releasePlayerCoroutine);

            BasePlayer.BlockControl = true;
        }

        public override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);

            StopMove();

            if (_releasePlayerCoroutine != null)
                StopCoroutine(_releasePlayerCoroutine);

            BasePlayer.BlockControl = true;
        }

        public override void OnGameStatusMinigameChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusMinigameChanged(data);

            // Minigame status does not block; it only restarts the delayed release.
            if (_releasePlayerCoroutine != null)
                StopCoroutine(_releasePlayerCoroutine);

            _releasePlayerCoroutine = StartCoroutine(ReleasePlayerCoroutine());
        }

        public override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);

            // Only the Start state blocks; other states leave BlockControl as it is.
            if (data.State == LevelEndReadyEventState.Start)
            {
                StopMove();

                if (_releasePlayerCoroutine != null)
                    StopCoroutine(_releasePlayerCoroutine);

                BasePlayer.BlockControl = true;
            }
        }

        public override void ResetObject()
        {
            base.ResetObject();

            Debug.Log("[ResetObjectForPooling]", gameObject);

            // Pushes the object into the pool under the "Player" key instead of destroying it.
            ObjectPoolingManager.Instance.PushToObjectPool("Player", this.gameObject, "Player");
        }
    }
}
