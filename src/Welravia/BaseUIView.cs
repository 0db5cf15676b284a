namespace Welravia
{
    using System.Collections;
    using UnityEngine;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Views;

    /// <summary>
    /// The view every screen, popup and HUD part derives from. Its content lives under the child "UIContainer",
    /// which is shown while the view model is active (after Close, until the animator's close animation ends).
    /// Show, Close and Hidden set the view model's IsActive (Hidden and ShowDirectly are the instant forms of Close
    /// and Show) and play the animator's trigger of the same name. The view subscribes the game's events once the
    /// kernel is loaded and hands each to its hook.
    /// </summary>
    public class BaseUIView : BaseUIViewBase
    {
        protected GameObject uiContainer;

        protected Animator _animator;

        private bool _isInitialized;

        private bool _isClosing;

        protected new virtual void Awake()
        {
            base.Awake();

            var container = transform.Find("UIContainer");
            uiContainer = container != null ? container.gameObject : null;
            _animator = GetComponent<Animator>();
        }

        public override void KernelLoaded()
        {
            base.KernelLoaded();

            if (_isInitialized)
            {
                return;
            }

            SubscribeEvent();
            _isInitialized = true;
            Initialize();
        }

        public override void AfterBind()
        {
            base.AfterBind();
            BaseUI.IsUFrameBindingFinished = true;
        }

        /// <summary>
        /// Called once, after the view is bound and has subscribed its events.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        protected virtual void SubscribeEvent()
        {
            this.OnEvent<GameStatusChangedEvent>().Subscribe(OnGameStatusChangedEvent).DisposeWith(this);

            this.OnEvent<LoadGameDataEvent>().Where(a => a.State == LoadGameDataEventState.Completed)
                .Subscribe(_ => OnLoadGameDataCompletedEvent()).DisposeWith(this);

            this.OnEvent<LoadGDEDataCommand>().Subscribe(OnLoadGDEData).DisposeWith(this);

            this.OnEvent<ConversationEvent>().Where(a => a.ConversationType == ConversationType.Quest && a.State == ConversationEventState.End)
                .Subscribe(OnQuestEndEvent).DisposeWith(this);

            this.OnEvent<ResetGDEDataEvent>().Where(a => a.State == ResetGDEDataEventState.Reset)
                .Subscribe(OnResetGDEDataResetEvent).DisposeWith(this);

            this.OnEvent<ResetAllDataEvent>().Where(a => a.State == ResetAllDataEventState.Completed)
                .Subscribe(_ => OnResetAllDataCompletedEvent()).DisposeWith(this);

            this.OnEvent<ResetGameDataEvent>().Where(a => a.State == ResetGameDataEventState.Completed)
                .Subscribe(OnResetGameDataCompletedEvent).DisposeWith(this);

            this.OnEvent<LevelStartReadyEvent>().Subscribe(OnLevelStartReadyEvent).DisposeWith(this);

            this.OnEvent<LevelEndReadyEvent>().Subscribe(OnLevelEndReadyEvent).DisposeWith(this);
        }

        private void OnGameStatusChangedEvent(GameStatusChangedEvent data)
        {
            switch (data.Status)
            {
                case GameStatus.Normal:
                    OnGameStatusNormalChanged(data);
                    break;
                case GameStatus.Popup:
                    OnGameStatusPopupChanged(data);
                    break;
                case GameStatus.Event:
                    OnGameStatusEventChanged(data);
                    break;
                case GameStatus.GameToMainMenu:
                    OnGameStatusGameToMainMenuChanged(data);
                    break;
            }
        }

        /// <summary>
        /// Shows or hides the container and tells the view it became active or inactive; the value the binding
        /// hands over before the view is set up is the initial one and changes nothing.
        /// </summary>
        public override void IsActiveChanged(bool active)
        {
            base.IsActiveChanged(active);

            if (!_isInitialized || !BaseUI.IsUFrameBindingFinished)
            {
                return;
            }

            if (uiContainer != null)
            {
                if (_isClosing)
                {
                    StartCoroutine(HideContainerAfterClose());
                }
                else
                {
                    uiContainer.SetActive(active);
                }
            }

            if (active)
            {
                OnActive();
            }
            else
            {
                OnInactive();
            }
        }

        /// <summary>
        /// Is called when the view becomes active.
        /// </summary>
        protected virtual void OnActive()
        {
        }

        /// <summary>
        /// Is called when the view is no longer active.
        /// </summary>
        protected virtual void OnInactive()
        {
        }

        public override void ShowExecuted(ShowCommand command)
        {
            base.ShowExecuted(command);

            if (!BaseUI.IsActive)
            {
                BaseUI.IsActive = true;
            }

            SetAnimatorTrigger("Show");
        }

        public override void CloseExecuted(CloseCommand command)
        {
            base.CloseExecuted(command);

            SetAnimatorTrigger("Close");

            _isClosing = _animator != null && _animator.isActiveAndEnabled;
            BaseUI.IsActive = false;
            _isClosing = false;
        }

        /// <summary>
        /// Keeps the container shown while the animator plays the close animation, then hides it unless the view
        /// was shown again.
        /// </summary>
        private IEnumerator HideContainerAfterClose()
        {
            yield return null;

            while (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }

            uiContainer.SetActive(BaseUI.IsActive);
        }

        public override void HiddenExecuted(HiddenCommand command)
        {
            base.HiddenExecuted(command);

            SetAnimatorTrigger("Hidden");

            BaseUI.IsActive = false;
        }

        private void SetAnimatorTrigger(string trigger)
        {
            if (_animator == null)
            {
                return;
            }

            ResetAniamtorTrigger();
            _animator.SetTrigger(trigger);
        }

        /// <summary>
        /// Clears the animator's pending show and hide triggers.
        /// </summary>
        protected virtual void ResetAniamtorTrigger()
        {
            if (_animator == null)
            {
                return;
            }

            _animator.ResetTrigger("Show");
            _animator.ResetTrigger("Close");
            _animator.ResetTrigger("Hidden");
        }

        #region Game Events
        protected virtual void OnLoadGameDataCompletedEvent()
        {
        }

        protected virtual void OnLoadGDEData(LoadGDEDataCommand command)
        {
        }

        protected virtual void OnQuestEndEvent(ConversationEvent data)
        {
        }

        protected virtual void OnResetGDEDataResetEvent(ResetGDEDataEvent data)
        {
        }

        protected virtual void OnResetAllDataCompletedEvent()
        {
        }

        protected virtual void OnResetGameDataCompletedEvent(ResetGameDataEvent data)
        {
        }

        protected virtual void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
        }

        protected virtual void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
        }

        protected virtual void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
        }
        #endregion
    }
}
