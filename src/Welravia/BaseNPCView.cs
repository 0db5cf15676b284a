/*
 * An NPC view that extends the object view with an optional second trigger box found under the
 * child "AutoGossipTriggerBox". It reacts to object-status changes by writing the status into the
 * dialogue Lua actor table and then either fading out or calling SetupCharacter with a key built
 * from the status. Initialization is inherited: Awake caches the trigger transforms, and
 * Initialize runs ExecuteSetupObject, SetupOverrideActorName and SetupViewComponent. A coroutine
 * places the trigger icon, fits the trigger box collider and positions the gossip UI from the
 * body's renderer bounds. ResetObject sends pooled NPCs back to the pool and clears their state so
 * the next enable rebuilds them.
 */
namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UniRx;
    using TMPro;
    using PixelCrushers.DialogueSystem;
    using SmoothMoves;
    using GameDataEditor;

    public class BaseNPCView : BaseNPCViewBase
    {
        Transform _trAutoGossipTriggerBox;
        BaseNPCTriggerBoxVC _baseNPCTriggerBoxVC;
        BaseNPCAutoGossipTriggerBoxVC _baseNPCAutoGossipTriggerBoxVC;
        LuaTrigger _triggerBoxLuaTrigger;
        LuaTrigger _triggerIconLuaTrigger;
        LuaTrigger _autoGossipTriggerBoxLuaTrigger;

        /// <summary>
        /// Initialize runs here only for an object that was initialized once and later had
        /// _isInitialized cleared, as ResetObject does for pooled objects; the first initialization
        /// comes through KernelLoaded.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if (_didFirstInitialization && !_isInitialized)
            {
                Initialize();
            }
        }
        
		/// <summary>
		/// Takes over another character's body: it reparents dest.body under this transform,
		/// keeping the body's local pose, and copies its type and iso position. It then re-reads
		/// BoneAnimation and CharacterAutoAction from the new body before rerunning setup, the name
		/// override and the view components.
		/// </summary>
		public override void SwapCharacter(SwapCharacterInfo dest)
		{
			base.SwapCharacter(dest);
            Debug.Log("[SwapCharacter]", gameObject);
            // When dest is named "Player", the name is read from the Player actor's CharacterType
            // field in the Lua table instead of the literal name.
            BaseCharacter.Name = string.Equals(dest.name, "Player") ? DialogueLua.GetActorField("Player", "CharacterType").AsString : dest.name;
            body = dest.body;
            body.SetParent(transform, false);
            bodyType = dest.bodyType;
            IsoObject.Position = dest.isoPosition;
            _boneAni = body.GetComponent<BoneAnimation>();
            characterAutoAction = body.GetComponent<CharacterAutoAction>();
            ExecuteSetupObject(gameObject);
            SetupOverrideActorName();
            SetupViewComponent();
        }

        public override void ObjectStatusChanged(ObjectStatus value)
        {
			// Values pushed before AfterBind sets IsUFrameBindingFinished are ignored entirely, so
			// binding does not overwrite the Lua status.
			if (!BaseNPC.IsUFrameBindingFinished)
			{
                return;
			}
            Debug.Log("status: " + value, gameObject);
            // The status is mirrored into the actor's Lua "Status" field unless
            // JHTools.IsOnAddtionalQuestEvent returns true.
            if (!JHTools.IsOnAddtionalQuestEvent())
            {
                DialogueLua.SetActorField(BaseNPC.NameInDB, "Status", value.ToString());
            }

			// Until Initialize has finished, only the Lua field changes and the visuals are left
			// alone.
			if (!_isInitialized)
			{
                return;
			}
			// Any status other than Status_0 selects a character key offset by one: a status with
			// integer value 3 on an NPC whose NameInDB is "Guard" loads "Guard_2".
			if (value == ObjectStatus.Status_0)
			{
                StartCoroutine(FadeOut());
			}
            else
            {
                SetupCharacter(BaseNPC.NameInDB + "_" + ((int)value - 1));
            }
        }

        /// <summary>
        /// triggerBox 따로 작업
        /// </summary>
        protected override void AssignTriggerVariable()
        {
            // The auto-gossip transform is looked up only once and then cached, but its component
            // is fetched again on every call.
            base.AssignTriggerVariable();
            if (_trAutoGossipTriggerBox == null)
            {
                _trAutoGossipTriggerBox = transform.Find("AutoGossipTriggerBox");
            }

            if (_trAutoGossipTriggerBox != null)
            {
                _baseNPCAutoGossipTriggerBoxVC = _trAutoGossipTriggerBox.GetComponent<BaseNPCAutoGossipTriggerBoxVC>();
            }
            if (_trTriggerBox != null)
            {
                _baseNPCTriggerBoxVC = _trTriggerBox.GetComponent<BaseNPCTriggerBoxVC>();
            }
        }

        /// <summary>
        /// Each trigger transform that was found must carry its view-component script, because the
        /// cached component is used here without a null check.
        /// </summary>
        protected override void SetupViewComponent()
        {
            base.SetupViewComponent();
            if (_trTriggerBox != null)
            {
                _baseNPCTriggerBoxVC.Initialize();
            }
            if (_trAutoGossipTriggerBox != null)
            {
                _baseNPCAutoGossipTriggerBoxVC.Initialize();
            }
        }

        /// <summary>
        /// Waits a frame before reading renderer bounds, then a second frame after enabling
        /// updateWhenOffscreen so the bounds are recomputed even when off camera; the flag is
        /// switched off again at the end.
        /// </summary>
        protected override IEnumerator SetupTriggerIconAndTriggerBoxAndGossipUI()
        {
            yield return null;
            Debug.Log("[SetupTriggerIconAndTriggerBoxAndGossipUI]", gameObject);
            // The cast yields null when the bark UI has no RectTransform, and the gossip UI step
            // at the end is then skipped.
            var rtGossipUI = _barkUI.transform as RectTransform;
            var smr = body.GetComponent<SkinnedMeshRenderer>();
            smr.updateWhenOffscreen = true;
            yield return null;
            if (_trTriggerIcon != null)
            {
                // Ends the whole coroutine, including the trigger box and gossip UI placement,
                // when the dialogue database has no actor for NameInDB.
                if (DialogueManager.MasterDatabase.GetActor(BaseNPC.NameInDB) == null) yield break;
                // The GDE key follows the same NameInDB_(status - 1) form as ObjectStatusChanged,
                // using the status read back from the Lua "Status" field.
                GDEGame_ObjectStatusDataData objectStatusData = new GDEGame_ObjectStatusDataData(string.Format("{0}_{1}", BaseNPC.NameInDB, ((int)DialogueLua.GetActorField(BaseNPC.NameInDB, "Status").AsString.ConvertStringToEnum<ObjectStatus>() - 1)));
                if (objectStatusData == null)
                {
                    Debug.LogWarning("Wrong with GDE Key. plz check it.");
                }

				// A nonzero offset from the data sets the icon's local x and y. Otherwise the icon
				// is centred above the bounds in world space: with a centre y of 1, extents y of
				// 0.8 and the 0.1 offset, it lands at y 1.9.
				if (objectStatusData.triggerIconOffset != Vector2.zero)
				{
                    _trTriggerIcon.localPosition = new Vector3(objectStatusData.triggerIconOffset.x, objectStatusData.triggerIconOffset.y, smr.bounds.center.z);
				}
                else
                {
                    _trTriggerIcon.position = new Vector3(smr.bounds.center.x, smr.bounds.center.y + smr.bounds.extents.y + TRIGGER_ICON_OFFSET, smr.bounds.center.z);
                }
            }
            if (_trTriggerBox != null)
            {
                var isFinded = false;
				// The first offset entry whose objStatus equals the current ObjectStatus supplies
				// the collider's offset, size and rotation.
				if (_baseNPCTriggerBoxVC.triggerBoxOffsetInfos != null && _baseNPCTriggerBoxVC.triggerBoxOffsetInfos.Length > 0)
				{
                    for (int i = 0; i < _baseNPCTriggerBoxVC.triggerBoxOffsetInfos.Length; i++)
                    {
                        if (_baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].objStatus == BaseNPC.ObjectStatus)
                        {
                            _baseNPCTriggerBoxVC.boxCollider2D.offset = _baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].offset;
                            _baseNPCTriggerBoxVC.boxCollider2D.size = _baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].size;
                            _baseNPCTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(_baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].rotation);
                            isFinded = true;
                            break;
                        }
                    }
                }
				if (!isFinded)
				{
                    // Without a matching entry, the offset and size of a temporary BoxCollider2D
                    // freshly added to the body serve as the starting box, and that collider is
                    // destroyed afterwards.
                    var newBoxCollider2D = body.gameObject.AddComponent<BoxCollider2D>();
                    _baseNPCTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(Vector3.zero);
                    _baseNPCTriggerBoxVC.boxCollider2D.offset = newBoxCollider2D.offset;
                    _baseNPCTriggerBoxVC.boxCollider2D.size = newBoxCollider2D.size;
                    // Lowers the box by half the height that is trimmed away, so the bottom edge
                    // stays put. Example: a temporary size of (1.5, 3) moves the offset down by 3
                    // × 0.4 / 2 = 0.6, and the next line sets the size to (max(1.5, 2), max(1.8,
                    // 1.2)) = (2, 1.8).
                    _baseNPCTriggerBoxVC.boxCollider2D.offset = new Vector2(_baseNPCTriggerBoxVC.boxCollider2D.offset.x, _baseNPCTriggerBoxVC.boxCollider2D.offset.y - (newBoxCollider2D.size.y * (1f - TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT)) / 2);
                    _baseNPCTriggerBoxVC.boxCollider2D.size = new Vector2(Mathf.Max(_baseNPCTriggerBoxVC.boxCollider2D.size.x * TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT, TRIGGER_BOX_SIZE_X_MIN), Mathf.Max(_baseNPCTriggerBoxVC.boxCollider2D.size.y * TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT, TRIGGER_BOX_SIZE_Y_MIN));
                    Destroy(newBoxCollider2D);
                }
            }
            if (rtGossipUI != null)
            {
                // Places the gossip UI right of centre by 85% of the half-width and above centre
                // by 60% of the half-height, keeping its own z.
                rtGossipUI.position = new Vector3(smr.bounds.center.x + smr.bounds.extents.x * 0.85f, smr.bounds.center.y + smr.bounds.extents.y * TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT, rtGossipUI.position.z);
            }
            smr.updateWhenOffscreen = false;
        }

        /// <summary>
        /// Copies the localized name of the dialogue actor matching BaseNPC.Name into the override,
        /// BaseNPC.LocalizedName and the name label. The lookup uses Name rather than NameInDB, and
        /// an empty string is used when no actor matches.
        /// </summary>
        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();
            Debug.Log("[SetupOverrideActorName]", gameObject);

            if (_overrideActorName == null) return;
            _overrideActorName.internalName = BaseNPC.Name;
            if (DialogueManager.MasterDatabase.GetActor(BaseNPC.Name) != null)
            {
                _overrideActorName.overrideName = DialogueManager.MasterDatabase.GetActor(BaseNPC.Name).LocalizedName;
            }
            else
            {
                _overrideActorName.overrideName = string.Empty;
            }
            BaseNPC.LocalizedName = _overrideActorName.overrideName;

            // The label is found lazily at the child path "NameUI/TextName" and cached on BaseNPC.
            if (BaseNPC.TextName == null)
            {
                BaseNPC.TextName = transform.Find("NameUI/TextName").GetComponent<TextMeshProUGUI>();
            }
            BaseNPC.TextName.text = _overrideActorName.overrideName;
        }

        public override void ResetObject()
        {
            base.ResetObject();
            Debug.Log("ResetObject", gameObject);

            // Only pooled objects are reset. Clearing _isInitialized makes the next OnEnable rerun
            // Initialize, and the object is pushed to the pool under its bodyType.
            if (_isObjectPoolObj)
            {
                Debug.Log("bodyType : " + bodyType, gameObject);
                _isInitialized = false;
                ObjectPoolingManager.Instance.PushToObjectPool(bodyType, gameObject, gameObject.name);
                var customSetting = transform.Find("CustomSetting");
                if (customSetting != null)
                {
                    Destroy(customSetting.gameObject);
                }

                // The trigger box component is reset without a null check, whereas the auto-gossip
                // one is optional.
                _baseNPCTriggerBoxVC.Reset();
                if (_baseNPCAutoGossipTriggerBoxVC != null)
                {
                    _baseNPCAutoGossipTriggerBoxVC.Reset();
                }
            }
        }
    }
}
