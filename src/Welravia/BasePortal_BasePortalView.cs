/*
 * Drives a level portal's view. Awake finds the name text, name canvas, arrow sprite and particle
 * system among the children, and Initialize starts an endless bobbing tween on the name text that
 * OnDisable and OnDestroy kill. Whether the portal is unlocked is worked out again from the
 * actor's "PortalUnlockCondition" Lua value on level start, after events, and on debug condition
 * changes, and each change is copied to a Lua actor field. The name and arrow are hidden during
 * level start and events, and in Normal status they are shown only when the portal is unlocked. On
 * reset, a command removes the portal from the game manager's portal collection.
 */
using DG.Tweening;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;

namespace Welravia
{
    public class BasePortalView : BasePortalViewBase
    {
        BasePortalTriggerBoxVC _basePortalTriggerBoxVC = null;
        TextMeshProUGUI _nameText = null;
        Canvas _nameCanvas = null;
        SpriteRenderer _arrowSprite = null;
        ParticleSystem _particleSystem = null;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The yoyo tween loops forever and never completes on its own, so it is killed by its
            // transform.
            _nameText.transform.DOKill();
        }
        protected override void OnDisable()
        {
            base.OnDisable();

            _nameText.transform.DOKill();
        }

        public override void Awake()
        {
            base.Awake();

            // These child paths must exist, because Find results are used without null checks.
            _nameText = transform.Find("NameUI/TextName").GetComponent<TextMeshProUGUI>();
            _nameCanvas = transform.Find("NameUI").GetComponent<Canvas>();
            _arrowSprite = transform.Find("Arrow").GetComponent<SpriteRenderer>();
            _particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        public override void Bind()
        {
            base.Bind();

            // Subscribes only in debug builds, filters to Event-type condition changes, and is
            // disposed with the view.
            if (Debug.isDebugBuild)
            {
                this.OnEvent<EventConditionDataChangedFromDebugEvent>()
                    .Where(a => a.EventConditionType == EventConditionType.Event)
                    .Subscribe(OnEventConditionDataChangedFromDebugEvent)
                    .DisposeWith(this);
            }
        }
        public override void Initialize()
        {
            base.Initialize();

            // Moves the text's local y to 8 over 1 second and back again without end, at linear
            // speed.
            _nameText.transform.DOLocalMoveY(8f, 1f)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.Linear)
                    .SetAutoKill();
        }

        public override void IsUnlockedChanged(bool isUnlocked)
        {
            base.IsUnlockedChanged(isUnlocked);

            // Values from before binding has finished are not written to Lua.
            if (BasePortal.IsUFrameBindingFinished == false)
                return;

            Debug.Log("IsUnlockedChanged : " + isUnlocked, gameObject);

            DialogueLua.SetActorField(BasePortal.Name, "IsUnlocked", isUnlocked);
        }

        protected override void AssignTriggerVariable()
        {
            base.AssignTriggerVariable();

            if (_trTriggerBox != null)
            {
                // SetupViewComponent uses this reference, so this must run before it.
                _basePortalTriggerBoxVC = _trTriggerBox.GetComponent<BasePortalTriggerBoxVC>();
            }
        }
        protected override void SetupViewComponent()
        {
            base.SetupViewComponent();

            if (_trTriggerBox != null)
            {
                _basePortalTriggerBoxVC.Initialize();
            }
        }

        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();

            Debug.Log("SetupOverrideActorName", gameObject);

            // The portal's name is the localized name of the database actor with the same name.
            BasePortal.LocalizedName = DialogueManager.MasterDatabase.GetActor(BasePortal.Name).LocalizedName;
            _nameText.text = BasePortal.LocalizedName;
        }

        public override void ResetObject()
        {
            base.ResetObject();

            // Removes the portal from the game manager's Portal collection when it is reset.
            var command = new RemoveItemInGameManagerCollectionCommand();
            command.CollectionType = CollectionType.Portal;
            command.Item = this.gameObject;
            Publish(command);
        }

        void CheckAndShowPortal()
        {
            Debug.Log("CheckAndPlayPortalFx");
            Debug.Log("BasePortal.IsUnlocked : " + BasePortal.IsUnlocked);

            // The name and arrow are shown together and hidden together.
            if (BasePortal.IsUnlocked)
            {
                _nameCanvas.enabled = true;
                _arrowSprite.enabled = true;
            }
            else
            {
                _nameCanvas.enabled = false;
                _arrowSprite.enabled = false;
            }
        }

        public void SetNameCanvasActive(bool active)
        {
            _nameCanvas.enabled = active;
        }

        protected override void OnResetAllDataReadyEvent(ResetAllDataEvent data)
        {
            base.OnResetAllDataReadyEvent(data);

            // Clears the next-level collections when all data is reset.
            BasePortal.NextLevelCollections.Clear();
        }

        public override void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
            base.OnLevelStartReadyEvent(data);

            if (data.State == LevelStartReadyEventState.Start)
            {
                // Unlock state is evaluated only for the Start state, but the visuals below are
                // hidden in every state until Normal status shows them.
                BasePortal.IsUnlocked = Lua.IsTrue(DialogueManager.MasterDatabase.GetActor(BasePortal.Name).LookupValue("PortalUnlockCondition"));
            }

            _arrowSprite.enabled = false;
            _nameCanvas.enabled = false;
        }

        public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            _arrowSprite.enabled = false;
            _nameCanvas.enabled = false;
        }

        public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            CheckAndShowPortal();
        }

        public override void OnEventEndEvent()
        {
            base.OnEventEndEvent();

            // The condition is checked again after an event, since the event may have changed the
            // Lua state it reads.
            BasePortal.IsUnlocked = Lua.IsTrue(DialogueManager.MasterDatabase.GetActor(BasePortal.Name).LookupValue("PortalUnlockCondition"));
        }

        private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            // Same check as after an event, then the visuals are refreshed at once because no
            // status change will do it.
            BasePortal.IsUnlocked = Lua.IsTrue(DialogueManager.MasterDatabase.GetActor(BasePortal.Name).LookupValue("PortalUnlockCondition"));

            CheckAndShowPortal();
        }
    }
}
