/*
 * A base view for iso-positioned objects, bound to a uFrame view model, that gives subclasses a
 * two-stage initialization and a set of virtual event hooks. Awake caches the IsoObject and the
 * trigger transforms, and KernelLoaded calls Initialize. Initialize subscribes to events only on
 * its first call but reruns the setup steps whenever _isInitialized has been cleared. Every
 * subscription is filtered by isObjectInUse, which follows the enabled state, so events arriving
 * while the object is disabled are dropped. A level-end event in its End state calls ResetObject,
 * which subclasses use to return objects to a pool.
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

    [RequireComponent(typeof(IsoObject))]
    public class BaseObjectView : BaseObjectViewBase, IObjectPoolingAble
    {
        /// <summary>
        /// Gap in world units between the top of the body's bounds and the trigger icon.
        /// </summary>
        protected const float TRIGGER_ICON_OFFSET = 0.1f;
        protected const float TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT = 1f;
        /// <summary>
        /// Fraction of the fitted box's height that is kept; subclasses also use it to place the
        /// gossip UI.
        /// </summary>
        protected const float TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT = 0.6f;
        protected const float ITEM_TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT = 3f;
        protected const float ITEM_TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT = 1.8f;
        /// <summary>
        /// Minimum width and height for a fitted trigger box, applied after damping.
        /// </summary>
        protected const float TRIGGER_BOX_SIZE_X_MIN = 2f;
        protected const float TRIGGER_BOX_SIZE_Y_MIN = 1.2f;
        protected Transform _trTriggerBox;
        protected Transform _trTriggerIcon;
        /// <summary>
        /// Becomes true on the first Initialize and is never cleared here, so event subscriptions
        /// are never duplicated.
        /// </summary>
        protected bool _didFirstInitialization;
        protected bool _isInitialized;
        protected bool _isObjectPoolObj;
        /// <summary>
        /// True only between OnEnable and OnDisable; subclasses overriding those methods must call
        /// base to keep it accurate.
        /// </summary>
        [HideInInspector] public bool isObjectInUse;

        public IsoObject IsoObject { get; set; }


        protected virtual void OnEnable()
        {
            isObjectInUse = true;
        }

        protected virtual void OnDisable()
        {
            isObjectInUse = false;
        }
        /// <summary>
        /// Must run before Initialize, since SetupViewComponent in subclasses reads the trigger
        /// transforms cached here.
        /// </summary>
        public virtual void Awake()
        {
            IsoObject = GetComponent<IsoObject>();
            AssignTriggerVariable();
        }
        
		public override void KernelLoaded()
		{
			base.KernelLoaded();
            Initialize();
		}

        public override void AfterBind()
        {
            base.AfterBind();
            // This flag gates NameChanged here and ObjectStatusChanged in subclasses, so values
            // pushed during binding are ignored.
            BaseObject.IsUFrameBindingFinished = true;
        }

        public override void NameChanged(string value)
        {
            base.NameChanged(value);
			if (!BaseObject.IsUFrameBindingFinished)
			{
                return;
			}

            // The view-model name drives the GameObject name; Initialize reads it back after
            // stripping "(Clone)".
            gameObject.name = value;
        }

        public override void SetupObjectExecuted(SetupObjectCommand command)
        {
        }

        public virtual void Initialize()
        {
            Debug.Log("Initialize", gameObject);
            Debug.LogFormat(gameObject, "_didFirstInitialization : {0}, _isInitialized : {1}", _didFirstInitialization, _isInitialized);
            if (!_didFirstInitialization)
            {
                SubscribeEvent();
                _didFirstInitialization = true;
            }

            if (!_isInitialized)
            {
                // An instantiated "Chest(Clone)" becomes "Chest" before setup runs, so the setup
                // steps see the clean name.
                BaseObject.Name = gameObject.name.Replace("(Clone)", string.Empty);

                Debug.Log("BaseObject.Name : " + BaseObject.Name, gameObject);
                // Order matters: the object is set up first, and the name override and view
                // components then read its state.
                ExecuteSetupObject(gameObject);
                SetupOverrideActorName();
                SetupViewComponent();
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Both fade coroutines finish immediately here, so callers get no delay unless a subclass
        /// overrides them.
        /// </summary>
        public virtual IEnumerator FadeIn(float duration = 1.5f)
        {
            yield break;
        }

        public virtual IEnumerator FadeOut(bool dontDestroy = false, float duration = 1.5f)
        {
            yield break;
        }

        public virtual void SetVisible(bool visible)
        {

        }

        /// <summary>
        /// triggerIcon, triggerBox 따로 작업
        /// </summary>
        protected virtual void AssignTriggerVariable()
        {
            if (_trTriggerBox == null)
            {
                _trTriggerBox = transform.Find("TriggerBox");
            }
            if (_trTriggerIcon == null)
            {
                _trTriggerIcon = transform.Find("TriggerIcon");
            }
        }

        protected virtual void SubscribeEvent()
        {
            // DisposeWith(this) ties each subscription's lifetime to this view; SubscribeEvent
            // runs once per object.
            this.OnEvent<GameStatusChangedEvent>().Where(_ => isObjectInUse).Subscribe(a =>
            {
                switch (a.Status)
                {
                    case GameStatus.Normal:
                        OnGameStatusNormalChanged(a);
                        break;
                    case GameStatus.Event:
                        OnGameStatusEventChanged(a);
                        break;
                    case GameStatus.Popup:
                        OnGameStatusPopupChanged(a);
                        break;
                    case GameStatus.Minigame:
                        OnGameStatusMinigameChanged(a);
                        break;
                    default:
                        break;
                }
            }).DisposeWith(this);

            // After a save is loaded, the setup command runs again so the object reflects the
            // loaded data.
            this.OnEvent<LoadGameDataEvent>().Where(a => isObjectInUse && a.State == LoadGameDataEventState.Completed).Subscribe(_ => OnLoadGameDataCompletedEvent()).DisposeWith(this);

            this.OnEvent<ResetAllDataEvent>().Where(a => isObjectInUse && a.State == ResetAllDataEventState.Ready).Subscribe(OnResetAllDataReadyEvent).DisposeWith(this);

            this.OnEvent<LevelStartReadyEvent>().Where(_ => isObjectInUse).Subscribe(OnLevelStartReadyEvent).DisposeWith(this);
            this.OnEvent<LevelEndReadyEvent>().Where(_ => isObjectInUse).Subscribe(OnLevelEndReadyEvent).DisposeWith(this);

            // The two ConversationEvent filters overlap: a quest conversation that also counts as
            // an event triggers both OnQuestEndEvent and OnEventEndEvent.
            this.OnEvent<ConversationEvent>().Where(a => isObjectInUse && a.ConversationType == ConversationType.Quest && a.State == ConversationEventState.End).Subscribe(_ => OnQuestEndEvent()).DisposeWith(this);
            this.OnEvent<ConversationEvent>().Where(a => isObjectInUse && a.State == ConversationEventState.End && a.ConversationInfo.IsEvent()).Subscribe(_ => OnEventEndEvent()).DisposeWith(this);
        }

        protected virtual void SetupViewComponent() { }

        protected virtual void SetupOverrideActorName() { }

        public virtual void OnConversationStart(Transform actor) { }

        public virtual void OnConversationEnd(Transform actor) { }

        public virtual void OnConversationCancelled(Transform actor) { }

        protected virtual void OnResetAllDataReadyEvent(ResetAllDataEvent data)
        {
        }

        protected virtual void OnSaveGameDataReadyEvent()
        {
        }

        protected virtual void OnLoadGameDataCompletedEvent()
        {
            ExecuteSetupObject(gameObject);
        }
        public virtual void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusMinigameChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
        }

        public virtual void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            // Other level-end states are ignored; only End resets the object.
            if (data.State == LevelEndReadyEventState.End)
            {
                ResetObject();
            }
        }

        public virtual void OnQuestEndEvent()
        {
        }

        public virtual void OnEventEndEvent()
        {
        }

		public virtual void ResetObject()
		{
		}

	}
}
