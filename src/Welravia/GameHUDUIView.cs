/*
 * Runs the in-game HUD. Awake finds a row of top-side buttons by fixed child paths, and Bind wires
 * each button to a click handler. Most handlers publish an open-UI command and hide that button's
 * "ImageNotice" badge. ButtonActive opens or closes the bottom group and background together,
 * plays or rewinds a tween, moves controller focus, and switches the HintUIView on the same object
 * the opposite way. Event subscriptions only set pending-notice flags, which become visible badges
 * when the game status turns normal, just before the HUD is shown directly. Controller input
 * arrives through OnControllDialog, registered while the view is active.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using uFrame.IOC;
using UniRx;
using uFrame.MVVM;
using PixelCrushers.DialogueSystem;
using UnityEngine.EventSystems;

namespace Welravia
{
    public class GameHUDUIView : GameHUDUIViewBase
    {
		[Inject("GameManager")]
		public GameManagerViewModel gameManager;

        /// <summary>
        /// Root of the HUD under uiContainer; every button below is looked up relative to it.
        /// </summary>
        Transform _groupGameHUD = null;
        Button _pauseUIButton = null;
        Button _journalUIButton = null;
        Button _mapUIButton = null;
        Button _storyReviewUIButton = null;
        Button _achievementUIButton = null;
        Button _illustGalleryUIButton = null;
        Button _rbButton = null;

        /// <summary>
        /// Badge objects, each a child named "ImageNotice" of its button; the pause and RB buttons
        /// have no badge.
        /// </summary>
        GameObject _mapUINewNotice = null;
        GameObject _journalUINewNotice = null;
        GameObject _achievementUINewNotice = null;
        GameObject _storyReviewUINewNotice = null;
        GameObject _illustGalleryUINewNotice = null;

        /// <summary>
        /// Its activeSelf is what the RB button and the controller handler read to decide whether
        /// to open or close the menu.
        /// </summary>
        [SerializeField]
        GameObject _bottomGroup = null;
        [SerializeField]
        GameObject _backgroundImage = null;

        HintUIView _hintUIView = null;

        /// <summary>
        /// Selection to restore on ChangeFocus or when the menu opens; null means fall back to the
        /// achievement button.
        /// </summary>
        GameObject focusGameObject = null;

        /// <summary>
        /// Played when the menu opens and rewound when it closes.
        /// </summary>
        [SerializeField]
        DOTweenAnimation _tweenButtonParent = null;

        protected override void Awake()
        {
            base.Awake();

            // The paths are fixed strings; if a child is renamed, Find returns null and the
            // following GetComponent call throws.
            _groupGameHUD = uiContainer.transform.Find("GroupGameHUD");
            _mapUIButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonMap").GetComponent<Button>();
            _journalUIButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonJournal").GetComponent<Button>();
            _storyReviewUIButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonStoryReview").GetComponent<Button>();
            _pauseUIButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonPause").GetComponent<Button>();
            _achievementUIButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonAchievement").GetComponent<Button>();
            _illustGalleryUIButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonIllustGallery").GetComponent<Button>();
            _rbButton = _groupGameHUD.Find("GroupTopSideUI/TweenParent/ButtonRB").GetComponent<Button>();

            // ButtonActive calls this without a null check, so a HintUIView must sit on the same
            // GameObject.
            _hintUIView = GetComponent<HintUIView>();

            // Starts with the menu closed, focus memory cleared and the hint shown.
            ButtonActive(false);

            _mapUINewNotice = _mapUIButton.gameObject.transform.Find("ImageNotice").gameObject;
            _journalUINewNotice = _journalUIButton.transform.Find("ImageNotice").gameObject;
            _achievementUINewNotice = _achievementUIButton.transform.Find("ImageNotice").gameObject;
            _storyReviewUINewNotice = _storyReviewUIButton.transform.Find("ImageNotice").gameObject;
            _illustGalleryUINewNotice = _illustGalleryUIButton.transform.Find("ImageNotice").gameObject;
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Registration here is paired with the unregister in OnInactive, so the handler
            // receives input only while the HUD is active.
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);

        }

        protected override void OnInactive()
        {
            base.OnInactive();
            // Unlike OnActive, this guards against the controller instance being null.
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Returns true only when Cancel closes an open menu; every other input, including RB,
        /// returns false.
        /// </summary>
        bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.PressRB)
            {
                if (!_bottomGroup.activeSelf)
                    ButtonActive(true);
                else
                    ButtonActive(false);
            }
            else if (controllNumber == XBoxControll.Cancel)
            {
                if (_bottomGroup.activeSelf)
                {
                    ButtonActive(false);
                    return true;
                }
            }
            else if (controllNumber == XBoxControll.Start)
            {
                // Start records the current selection so that a later ChangeFocus can return to
                // it.
                focusGameObject = EventSystem.current.currentSelectedGameObject;
            }
            else if (controllNumber == XBoxControll.ChangeFocus)
            {
                // Same fallback as ButtonActive: with nothing remembered, focus goes to the
                // achievement button.
                if (focusGameObject == null)
                {
                    GUIRefocus.SetGUIFocus(_achievementUIButton.gameObject);
                }
                else
                {
                    GUIRefocus.SetGUIFocus(focusGameObject);
                }
            }

            return false;            
        }

        public override void Bind()
        {
            base.Bind();

            // Each button gets exactly one handler; the notice badges are changed by these
            // handlers, not here.
            this._mapUIButton.BindButtonToHandler(this, this.OnMapUIButtonClicked);
            this._journalUIButton.BindButtonToHandler(this, this.OnJournalUIButtonClicked);
            this._storyReviewUIButton.BindButtonToHandler(this, this.OnStoryReviewUIButtonClicked);
            this._pauseUIButton.BindButtonToHandler(this, this.OnPauseUIButtonClicked);
            this._achievementUIButton.BindButtonToHandler(this, this.OnAchievementUIButtonClicked);
            this._illustGalleryUIButton.BindButtonToHandler(this, this.OnIllustGalleryUIButtonClicked);
            this._rbButton.BindButtonToHandler(this, this.OnRBButtonClicked);
        }

        /// <summary>
        /// Pending-badge flags. Events set them, CheckAndShowNoticeForAnimEvent turns them into
        /// badges and clears them, and ClearUIUpdateNotification resets them.
        /// </summary>
        bool _shouldShowMapUINewNotice = false;
        bool _shouldShowJournalUINotice = false;
        bool _shouldShowAchievementUINotice = false;
        bool _shouldShowStoryReviewUINotice = false;
        bool _shouldShowIllustGalleryUINotice = false;
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // None of these subscriptions touches a badge directly, so a notice raised during an
            // event or popup waits until the status returns to normal.
            this.OnEvent<ShowJournalUINewNoticeCommand>()
                .Subscribe(_ =>
                {
                    _shouldShowJournalUINotice = true;
                }).DisposeWith(this);

            this.OnEvent<ShowAchievementUINewNoticeCommand>()
                .Subscribe(_ =>
                {
                    _shouldShowAchievementUINotice = true;
                }).DisposeWith(this);

            // The map badge follows a level-group unlock event rather than a show-notice command.
            this.OnEvent<LevelGroupUnlockedEvent>()
                .Subscribe(_ =>
                {
                    _shouldShowMapUINewNotice = true;
                }).DisposeWith(this);

            this.OnEvent<ShowStoryReviewUINewNoticeCommand>()
                .Subscribe(_ =>
                {
                    _shouldShowStoryReviewUINotice = true;
                }).DisposeWith(this);

            this.OnEvent<ShowIllustGalleryUINewNoticeCommand>()
                .Subscribe(_ =>
                {
                    _shouldShowIllustGalleryUINotice = true;
                }).DisposeWith(this);
        }

        public Button GetPauseButton()
        {
            return _pauseUIButton;
        }

        /// <summary>
        /// Opening and closing must go through here so the group, background, tween, focus and hint
        /// stay in step.
        /// </summary>
        public void ButtonActive(bool isActive)
        {
            _bottomGroup.SetActive(isActive);
            _backgroundImage.SetActive(isActive);

            if (isActive)
            {
                _tweenButtonParent.DOPlay();

                if (focusGameObject == null)
                {
                    GUIRefocus.SetGUIFocus(_achievementUIButton.gameObject);
                }
                else
                {
                    GUIRefocus.SetGUIFocus(focusGameObject);
                }

                // The hint is hidden while the menu is open; on close, ShowHintUI displays it only
                // if the saved teatime setting is on.
                _hintUIView.HideHintUI();
            }
            else
            {
                // Clearing the remembered focus makes the next open start at the achievement
                // button again.
                focusGameObject = null;
                _tweenButtonParent.DORewind();
                GUIRefocus.SetGUIFocus(null);

                _hintUIView.ShowHintUI();
            }
        }

        void OnMapUIButtonClicked()
        {
            Debug.Log("[OnMapUIButtonClicked]");
            Publish(new ShowMapUICommand());

            // Hides the badge but leaves its pending flag alone; CheckAndShowNoticeForAnimEvent
            // clears flags after each pass anyway.
            _mapUINewNotice.SetActive(false);
        }

        void OnJournalUIButtonClicked()
        {
            Debug.Log("[OnJournalUIBtnClicked]");
            Publish(new OpenJournalUICommand());
            _journalUINewNotice.SetActive(false);
        }

        void OnStoryReviewUIButtonClicked()
        {
            Debug.Log("[OnStoryReviewUIButtonClicked]");
            Publish(new OpenStoryReviewUICommand());
            _storyReviewUINewNotice.SetActive(false);
        }

        void OnPauseUIButtonClicked()
        {
            Debug.Log("[OnPauseClicked]");
            Publish(new OpenPauseUICommand());
        }

        void OnAchievementUIButtonClicked()
        {
            Debug.Log("[OnAchievementUIButtonClicked]");
            // Opens the achievement UI with an empty category.
            Publish(new OpenAchievementUICommand() { AchievementCategory = string.Empty });
            _achievementUINewNotice.SetActive(false);
        }

        void OnIllustGalleryUIButtonClicked()
        {
            Debug.Log("[OnIllustButtonClicked]");
            Publish(new OpenIllustGalleryUICommand());
            _illustGalleryUINewNotice.SetActive(false);
        }

        void OnRBButtonClicked()
        {
            Debug.Log("[OnRBButtonClicked]");
            // Same toggle as RB on the controller, driven by the group's current activeSelf.
            ButtonActive(!_bottomGroup.activeSelf);
        }

        /// <summary>
        /// Clears both layers, the pending flags and the visible badges, so nothing reappears at
        /// the next normal status.
        /// </summary>
        public void ClearUIUpdateNotification()
        {
            _shouldShowJournalUINotice = false;
            _shouldShowAchievementUINotice = false;

			_shouldShowMapUINewNotice = false;
            _shouldShowStoryReviewUINotice = false;
            _shouldShowIllustGalleryUINotice = false;

            _journalUINewNotice.SetActive(false);
            _achievementUINewNotice.SetActive(false);
            _mapUINewNotice.SetActive(false);
            _storyReviewUINewNotice.SetActive(false);
            _illustGalleryUINewNotice.SetActive(false);
        }

        /// <summary>
        /// For each badge in turn: if its flag is set and the badge is not active in the hierarchy,
        /// the badge is shown with a punch scale of 0.6 on x and y for 0.5 s at vibrato 6. The flag
        /// is then cleared either way, so a badge that is already showing is not punched again.
        /// </summary>
        void CheckAndShowNoticeForAnimEvent()
        {
            if (_shouldShowJournalUINotice)
            {
                if (!_journalUINewNotice.activeInHierarchy)
                {
                    _journalUINewNotice.SetActive(true);
                    _journalUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6);
                }

                _shouldShowJournalUINotice = false;
            }

            if (_shouldShowAchievementUINotice)
            {
                if (!_achievementUINewNotice.activeInHierarchy)
                {
                    _achievementUINewNotice.SetActive(true);
                    _achievementUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6);
                }

                _shouldShowAchievementUINotice = false;
            }

            if (_shouldShowMapUINewNotice)
            {
                if (!_mapUINewNotice.activeInHierarchy)
                {
                    _mapUINewNotice.SetActive(true);
                    _mapUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6);
                }

                _shouldShowMapUINewNotice = false;
            }

            if (_shouldShowStoryReviewUINotice)
            {
                if (!_storyReviewUINewNotice.activeInHierarchy)
                {
                    _storyReviewUINewNotice.SetActive(true);
                    _storyReviewUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6);
                }

                _shouldShowStoryReviewUINotice = false;
            }

            if (_shouldShowIllustGalleryUINotice)
            {
                if (!_illustGalleryUINewNotice.activeInHierarchy)
                {
                    _illustGalleryUINewNotice.SetActive(true);
                    _illustGalleryUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6);
                }

                _shouldShowIllustGalleryUINotice = false;
            }
        }

        public override void ExecuteShowDirectly()
        {
            base.ExecuteShowDirectly();

            // Makes sure the base UI is active before the animator trigger is set.
            if (!BaseUI.IsActive)
            {
                BaseUI.IsActive = true;
            }

            if (_animator != null)
            {
                // Clears pending triggers first, so a stale trigger set earlier cannot fire after
                // ShowDirectly.
                ResetAniamtorTrigger();

                _animator.SetTrigger("ShowDirectly");
            }
        }

        protected override void ResetAniamtorTrigger()
        {
            base.ResetAniamtorTrigger();

            // Adds the ShowDirectly trigger to the triggers the base resets.
            _animator.ResetTrigger("ShowDirectly");
        }

        #region Game Status Changed Event
        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();

            // After all data is reset, no badge or pending notice from the old data remains.
            ClearUIUpdateNotification();
        }

        protected override void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
            base.OnLevelStartReadyEvent(data);

            if (data.State == LevelStartReadyEventState.Start)
            {
                // The map button is usable only when the current level's Lua location has IsGate
                // true and no additional quest event is running. For example, a gate level during
                // an additional quest leaves it disabled.
                string curLevelName = DialogueLua.GetVariable("CurLevelName").AsString;
                _mapUIButton.interactable = DialogueLua.GetLocationField(curLevelName, "IsGate").AsBool && !JHTools.IsOnAddtionalQuestEvent();
            }
        }

        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);

            if (data.State == LevelEndReadyEventState.Start)
            {
                // Hides the HUD as soon as a level-end sequence starts.
                ExecuteHidden();
            }
        }

        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusGameToMainMenuChanged(data);

            // Leaving for the main menu closes the HUD instead of hiding it.
            ExecuteClose();
        }

        protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);

            ExecuteHidden();
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            Debug.Log("Normal");

            // Badges are resolved before the HUD is shown, so a notice raised while hidden appears
            // with the show.
            CheckAndShowNoticeForAnimEvent();

            ExecuteShowDirectly();
        }

        protected override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            ExecuteHidden();
        }
        #endregion
    }
}
