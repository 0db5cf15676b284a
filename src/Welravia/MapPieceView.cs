/*
 * Drives one location marker on the map. On first wake it finds its child widgets by fixed names,
 * fills the name text from the dialogue database and hides the notice badge. PreBind runs that
 * same setup so the fields are ready before binding. The unlock and player-here handlers ignore
 * changes until AfterBind sets `MapPiece.IsUFrameBindingFinished`; after that they show or hide
 * the point, the button, the notice and the pulsing player icon. A level-group unlock event shows
 * the notice, and a click hides it and runs `ExecuteSelectMapPiece`.
 */
using System;
using System.Linq;
using DG.Tweening;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class MapPieceView : MapPieceViewBase
    {
        private Button _btnMapPiece;
        private Image _imgPlayerIcon;
        private TextMeshProUGUI _locationName;
        private Image _imgPoint;
        private Image _imgNotice;

        /// <summary>
        /// Set at the end of the first Awake pass, so a second call (Unity's own or the one from
        /// PreBind) skips the lookups.
        /// </summary>
        private bool _didAwake;

        private void OnDisable()
        {
            // `DOKill(false)` stops the looping scale tween without jumping it to its end value;
            // OnEnable starts a fresh loop.
            _imgPlayerIcon.transform.DOKill(false);
        }

        private void OnEnable()
        {
            // Restarts the pulse only when the icon is visible, that is, when the player is at
            // this location.
            if (_imgPlayerIcon.gameObject.activeInHierarchy)
                _imgPlayerIcon.transform.DOScale(1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
        }

        private void Awake()
        {
            if (!_didAwake)
            {
                // The child names are fixed: if a child is renamed, `Find` returns null and
                // `GetComponent` throws.
                _btnMapPiece = transform.Find("BtnMapPiece").GetComponent<Button>();
                _imgPlayerIcon = transform.Find("ImagePlayerIcon").GetComponent<Image>();
                _imgPoint = transform.Find("ImagePoint").GetComponent<Image>();
                _locationName = _btnMapPiece.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
                // Needs `_locationName`, which is assigned on the line above.
                LocalizedName();
                _imgNotice = transform.Find("ImageNotice").GetComponent<Image>();
                _imgNotice.gameObject.SetActive(false);

                _didAwake = true;
            }
        }

        protected override void PreBind()
        {
            base.PreBind();
            // Makes sure the cached widgets exist before binding code touches them; Awake does
            // nothing on a repeat call.
            Awake();
        }

        public override void AfterBind()
        {
            base.AfterBind();
            // The two change handlers below return early until this flag is set, so any change
            // reported before this point leaves the widgets untouched.
            MapPiece.IsUFrameBindingFinished = true;

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => { LocalizedName(); })
                .DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_btnMapPiece, OnMapPieceButtonClicked);

            this.OnEvent<LevelGroupUnlockedEvent>()
                .Where(a => a.LevelGroupName.Contains(gameObject.name))
                .Subscribe(_ => { _imgNotice.gameObject.SetActive(true); })
                .DisposeWith(this);
        }

        public override void IsUnlockedChanged(bool isUnlocked)
        {
            if (!MapPiece.IsUFrameBindingFinished) return;

            Debug.LogFormat("Location : {0}, isUnlocked : {1}", name, isUnlocked);

            // Hiding the button also drops it from controller navigation, because
            // `MapUIView.UpdateMapNavigation` picks its layout by checking the buttons'
            // `activeSelf`.
            _imgPoint.gameObject.SetActive(isUnlocked);
            _btnMapPiece.gameObject.SetActive(isUnlocked);

            // 되돌리기 대비
            if (!isUnlocked)
                _imgNotice.gameObject.SetActive(false);
        }

        public override void IsPlayerHereChanged(bool isActive)
        {
            if (!MapPiece.IsUFrameBindingFinished) return;

            Debug.LogFormat("Location : {0}, IsPlayerHereChanged : {1}", name, isActive);

            _imgPlayerIcon.gameObject.SetActive(isActive);
            // Scales toward 1.1 over one second and loops forever in yoyo mode, swinging between
            // the starting scale and 1.1 until `DOKill` runs.
            if (isActive)
                _imgPlayerIcon.transform.DOScale(1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnMapPieceButtonClicked()
        {
            _imgNotice.gameObject.SetActive(false);
            ExecuteSelectMapPiece();
        }

        private void LocalizedName()
        {
            // Looks up the location "LevelGroup_" plus the object name; for an object named
            // "Forest" the key is "LevelGroup_Forest". `LanguageChangedEvent` runs this again.
            _locationName.text = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase
                .GetLocation("LevelGroup_" + name).LocalizedName;
        }

        public bool IsPlayerIconShow()
        {
            // Uses the icon's own `activeSelf` flag, so the answer holds even while a parent is
            // inactive; MapUIView uses it to choose which button gets focus.
            return _imgPlayerIcon.gameObject.activeSelf;
        }

        public GameObject GetMapPieceButton()
        {
            return _btnMapPiece.gameObject;
        }
    }
}
