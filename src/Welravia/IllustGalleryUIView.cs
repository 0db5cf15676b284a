/*
 * Drives a paged illustration gallery: four slots per page show each illustration's thumbnail,
 * quest label and lock or gold-price state, and clicking a slot opens a full-screen popup that
 * fades the image in. Page state lives in _currentPage (1-based) and _pageMax, which is derived
 * from the view model's IllustItemCollection after data loads; PrevPage and NextPage wrap and
 * redraw through ShowIllustPages. Purchases go from a shop button to a modal, then PurchaseIllust,
 * which spends gold, marks the item purchased and unlocks it at once only if its opening event was
 * already completed. Otherwise OnQuestEndEvent unlocks it later. Full-size sprites load with Temp
 * cache lifetime, and their slot indices are tracked so they can be freed in bulk when pages
 * change or the view closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using static MMTools;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using PixelCrushers.DialogueSystem;
using GameDataEditor;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using TMPro;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    /// <summary>
    /// Place your class customizations here
    /// </summary>	
    public class IllustGalleryUIView : IllustGalleryUIViewBase
    {
        /// <summary>
        /// Reused scratch builder for the page-circle child paths built in Awake.
        /// </summary>
        private StringBuilder _sb;

        /// <summary>
        /// Slot count per page; every per-slot array is sized from it, and all page/slot index math
        /// is 4 * (page - 1) + slot, so page 2 slot 1 maps to collection index 5.
        /// </summary>
        private const int _ILLUST_COUNT_PER_PAGE = 4;
        private Button[] _illustButtons;
        private Image[] _frameImages;
        private TextMeshProUGUI[] _questName;
        private Image[] _thumbnailImages;
        private GameObject[] _normalLocks;
        private Button[] _shopLockButton;
        private TextMeshProUGUI[] _costText;
        private Button _leftPageButton;
        private Button _rightPageButton;
        private Button _closeButton;
        /// <summary>
        /// Ceiling of item count over slot count, e.g. 10 items / 4 slots = 2.5, which rounds to 3
        /// pages; recomputed after GDE data loads.
        /// </summary>
        private int _pageMax;
        /// <summary>
        /// 1-based page number; 0 only between Awake and the first ShowIllustPages call.
        /// </summary>
        private int _currentPage;
        private Image[] _pageCircles;
        /// <summary>
        /// Only this many page indicator circles exist, so pages beyond the fifth have no circle to
        /// fill.
        /// </summary>
        private const int _MAX_CIRCLE_COUNT = 5;

        private GameObject _illustPopup;
        private Button _illustPopupCloseButton;
        private Image _illustImage;
        /// <summary>
        /// Handle of the running PlaySequence coroutine, used as a single-run guard; it is cleared
        /// when the sequence finishes or the popup closes.
        /// </summary>
        private Coroutine _animCoroutine;
        private GameObject _purchaseGuide;
        private TextMeshProUGUI _purchaseGuideText;

        /// <summary>
        /// Set only when the popup was opened by a ShowIllustCommand, so closing it in event mode
        /// can call back into that command's OnSequenceEnd.
        /// </summary>
        private ShowIllustCommand _commandSender;

        /// <summary>
        /// Collection indices whose full-size sprites were loaded by slot clicks; a set, so viewing
        /// the same illustration twice counts once toward the release threshold.
        /// </summary>
        private HashSet<int> _loadedIllustIndexSet = new HashSet<int>();

        private Color _colorEnable = Color.white;
        /// <summary>
        /// Black tint makes a locked thumbnail render as a dark silhouette while keeping its shape.
        /// </summary>
        private Color _colorDisable = Color.black;



        /// <summary>
        /// Caches every UI reference by hierarchy path, so renaming a child such as TextQuestName
        /// or PnlCost/TextCost breaks lookup here with a null reference.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();
            
            // IllustList is expected to hold at most four children, because the loop below writes
            // into arrays sized to the per-page slot count.
            Transform illustListTransform = uiContainer.transform.Find("IllustList");
            
            _illustButtons = new Button[_ILLUST_COUNT_PER_PAGE];
            _frameImages = new Image[_ILLUST_COUNT_PER_PAGE];
            _questName = new TextMeshProUGUI[_ILLUST_COUNT_PER_PAGE];
            _thumbnailImages = new Image[_ILLUST_COUNT_PER_PAGE];
            _normalLocks = new GameObject[_ILLUST_COUNT_PER_PAGE];
            _shopLockButton = new Button[_ILLUST_COUNT_PER_PAGE];
            _costText = new TextMeshProUGUI[_ILLUST_COUNT_PER_PAGE];
            
            _illustPopup = transform.Find("IllustPopup").gameObject;
            _illustPopupCloseButton = _illustPopup.transform.Find("CloseButton").GetComponent<Button>();
            _illustImage = _illustPopup.transform.Find("ImagePanel").GetComponent<Image>();
            _purchaseGuide = _illustPopup.transform.Find("PurchaseGuide").gameObject;
            _purchaseGuideText = _purchaseGuide.transform.Find("Text").GetComponent<TextMeshProUGUI>();

            float refRatio = 1.5f;
            // Width over height of the canvas the popup image sits on; compared against 1.5 so
            // that, for example, a 4:3 canvas (about 1.33) counts as narrower than 3:2.
            float canvasRatio = _illustImage.canvas.rectTransform().GetWidth() / _illustImage.canvas.rectTransform().GetHeight();
            

            for (int i = 0; i < illustListTransform.childCount; ++i)
            {
                _illustButtons[i] = illustListTransform.GetChild(i).GetComponent<Button>();
                _frameImages[i] = _illustButtons[i].transform.GetComponent<Image>();
                _questName[i] = _illustButtons[i].transform.Find("TextQuestName").GetComponent<TextMeshProUGUI>();
                _thumbnailImages[i] = _illustButtons[i].transform.Find("ImageThumbnail").GetComponent<Image>();
                _normalLocks[i] = _thumbnailImages[i].transform.Find("ImageLock").gameObject;
                _shopLockButton[i] = _thumbnailImages[i].transform.Find("ButtonShopLock").GetComponent<Button>();
                _costText[i] = _shopLockButton[i].transform.Find("PnlCost/TextCost").GetComponent<TextMeshProUGUI>();

                // 웹에서 테스트할 때 텍스트들이 잘리는 문제때문에 추가 (2019. 7. 17)
                if (canvasRatio < refRatio)
                {
                    var originalQuestNameAnchoredPosition = _questName[i].rectTransform.anchoredPosition;
                    // Raises the quest label 13 units only on narrower canvases, leaving x
                    // unchanged.
                    _questName[i].rectTransform.anchoredPosition = new Vector2(originalQuestNameAnchoredPosition.x, originalQuestNameAnchoredPosition.y + 13);
                }

            }

            _leftPageButton = uiContainer.transform.Find("Buttons/BtnLeft").GetComponent<Button>();
            _rightPageButton = uiContainer.transform.Find("Buttons/BtnRight").GetComponent<Button>();
            _closeButton = uiContainer.transform.Find("Buttons/BtnClose").GetComponent<Button>();

            _currentPage = 0;
            _pageCircles = new Image[_MAX_CIRCLE_COUNT];
            for (var i = 0; i < _MAX_CIRCLE_COUNT; ++i)
            {
                // Builds PageCircle/ImagePageCircle1 through ImagePageCircle5, since child names
                // are numbered from 1 while the array is 0-based.
                _sb.Clear().Append("PageCircle/ImagePageCircle").Append(i + 1);
                _pageCircles[i] = uiContainer.transform.Find(_sb.ToString()).GetComponent<Image>();
            }

            _animCoroutine = null;

            _commandSender = null;
        }

        /// <summary>
        /// Each activation redraws from page 1, shows the currency bar and registers the controller
        /// focus handler that OnInactive later removes.
        /// </summary>
        protected override void OnActive()
        {
            base.OnActive();

            // initialize illust list
            ShowIllustPages(1);

            this.Publish(new ShowCurrencyUICommand());

            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            // Frees cached full-size sprites if enough were loaded during this visit.
            CheckAndReleaseIllustResources();

            for(int i = 0; i < _frameImages.Length; ++i)
            {
                if (_frameImages[i] != null)
                {
                    var tweenScale = _frameImages[i].GetComponent<DOTweenAnimation>();
                    // Rewinds each frame's DOTween animation so the next opening starts from the
                    // tween's initial state rather than where it stopped.
                    tweenScale.DORewind();
                }                
            }

            // The controller singleton is checked here, unlike in OnActive, so deactivation during
            // teardown does not touch a missing instance.
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Maps shoulder buttons to page turns and a focus change to the first slot; it returns
        /// false in every case.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.PressLB)
            {
                PrevPage();
            }
            else if (controllNumber == XBoxControll.PressRB)
            {
                NextPage();
            }
            else if (controllNumber == XBoxControll.ChangeFocus) // Focus를 변경할 때
            {
                GUIRefocus.SetGUIFocus(_illustButtons[0].gameObject);
            }

            return false;
        }


        //--------------------------------------------------
        // Event Subscriptions
        //--------------------------------------------------
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Opening the gallery goes through the view model's Show command rather than
            // activating the view directly.
            this.OnEvent<OpenIllustGalleryUICommand>()
                .Subscribe(_ =>
                {
                    IllustGalleryUI.ExecuteShow();
                })
                .DisposeWith(this);

            // ShowIllustCommand selects the overload that looks items up by ID, not the slot-index
            // one.
            this.OnEvent<ShowIllustCommand>()
                .Subscribe(ShowIllust)
                .DisposeWith(this);

            this.OnEvent<UnlockIllustCommand>()
                .Subscribe(ExecuteUnlockIllust)
                .DisposeWith(this);

            // Any of these four store packages includes the gallery illustrations, so a matching
            // purchase marks every gold-acquired illustration as purchased in one pass.
            this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                .Where(a => string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1") ||               // 1만 골드 + 3장 일러스트 패키지
                            string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1dc") ||             // 할인된 1만 골드 + 3장 일러스트 패키지
                            string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.illustpackage1") ||         // 3장 일러스트 패키지
                            string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.illustpackagedc"))          // 할인된 3장 일러스트 패키지
                .Subscribe(_ =>
                {
                    SetAllIAPIllustPurchased();
                })
                .DisposeWith(this);
            
            // After the encrypted store is refreshed, the view model re-applies unlocks for
            // everything already purchased.
            this.OnEvent<EncryptedStorage.EncryptedStorageRefreshedEvent>()
                .Subscribe(_ =>
                {
                    IllustGalleryUI.ExecuteUnlockAllPurchasedIllusts();
                })
                .DisposeWith(this);

            this.OnEvent<PurchaseIllustCommand>()
                .Subscribe(a =>
                {
                    PurchaseIllustFromStartQuestEvent(a);
                })
                .DisposeWith(this);

            // These two subscriptions exist only in debug builds: one handles event-condition
            // edits made from debug tools, and one resets illustration data when the encrypted
            // store is reset.
            if (Debug.isDebugBuild)
            {
                this.OnEvent<EventConditionDataChangedFromDebugEvent>()
                    .Where(a => a.EventConditionType == EventConditionType.Event)
                    .Subscribe(OnEventConditionDataChangedFromDebugEvent)
                    .DisposeWith(this);

                this.OnEvent<EncryptedStorage.EncryptedStorageResetedEvent>()
                    .Subscribe(_ =>
                    {
                        OnResetGDEDataResetEvent(new ResetGDEDataEvent());
                    })
                    .DisposeWith(this);
            }
        }
        

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_leftPageButton, PrevPage);
            this.BindButtonToHandler(_rightPageButton, NextPage);
            // The close lambda discards ExecuteClose's result so it fits the handler signature.
            this.BindButtonToHandler(_closeButton, () => ExecuteClose());

            this.BindButtonToHandler(_illustPopupCloseButton, OnIllustPopupCloseButtonClicked);

            // Each shop button is bound with a fixed slot index 0 to 3, matching the four slots
            // per page; adding slots needs matching bindings here.
            this.BindButtonToHandler(_shopLockButton[0], () => OnShopButtonClicked(0));
            this.BindButtonToHandler(_shopLockButton[1], () => OnShopButtonClicked(1));
            this.BindButtonToHandler(_shopLockButton[2], () => OnShopButtonClicked(2));
            this.BindButtonToHandler(_shopLockButton[3], () => OnShopButtonClicked(3));
        }

        //--------------------------------------------------
        // Event Handlers
        //--------------------------------------------------
        protected override void Initialize()
        {
            base.Initialize();

            // Marks the gallery as a full new screen in the popup system.
            IllustGalleryUI.PopupType = PopupType.NewScreen;

            // Computed from _frameImages.Length, which equals the per-page slot count set in
            // Awake.
            _pageMax = Mathf.CeilToInt((float)IllustGalleryUI.IllustItemCollection.Count / _frameImages.Length);
        }

        /// <summary>
        /// Redraws all four slots for a 1-based page. _currentPage is stored before the range
        /// check, so a page past _pageMax leaves the slots as they were.
        /// </summary>
        private void ShowIllustPages(int pageNo)
        {
            Debug.Log("pageNo :" + pageNo);
            _currentPage = pageNo;
            Debug.Log("Max Page : " + _pageMax);
            if (pageNo > _pageMax)
            {
                return;
            }

            // Refreshes the indicator here as well, so direct callers such as OnActive and the
            // post-purchase redraw also get the right filled circle.
            SetPageCircle(pageNo);

            for (int i = 0; i < _ILLUST_COUNT_PER_PAGE; ++i)
            {
                // For page 3 this gives indices 8 to 11; indices at or past the collection count
                // fall to the else branch, which hides that slot.
                int illustDataIndex = _ILLUST_COUNT_PER_PAGE * (pageNo - 1) + i;
                
                if (illustDataIndex < IllustGalleryUI.IllustItemCollection.Count)
                {
                    var illustItem = IllustGalleryUI.IllustItemCollection[illustDataIndex];
                    if (illustItem == null)
                    {
                        Debug.LogError("illust Item is null. Plz check data.");
                        // A null entry leaves that slot showing whatever the previous page put
                        // there.
                        continue;
                    }
                    
                    Debug.Log("illustID : " + illustItem.GDEIllustData.illustID);
                    Debug.Log("illustID.isUnlocked : " + illustItem.GDEIllustData.isUnlocked);
                    Debug.Log("illustID.isPurchased : " + illustItem.IsPurchased);

                    // Thumbnails use Scene cache lifetime, so the Temp cache clearing in
                    // CheckAndReleaseIllustResources does not drop them.
                    _thumbnailImages[i].sprite = ResourceManager.GetSpriteByGDEKey(illustItem.GDEIllustData.thumbnailSpriteKey,ResourceManager.CacheLifeTime.Scene);
                    // Placeholder label, replaced below only when the opening event has been
                    // completed at least once.
                    _questName[i].text = "???";
                    _illustButtons[i].interactable = true;

                    // 퀘스트 이름 찾기
                    if (!string.IsNullOrEmpty(illustItem.GDEIllustData.openConditionEventFullName))
                    {
                        if (IsIllustItemEventUnlocked(illustItem))
                        {
                            // The quest key is the first two underscore-separated parts of the
                            // event full name, so "A_B_C" looks up quest "A_B" and reads its
                            // localized EventName field.
                            var eventNameArray = illustItem.GDEIllustData.openConditionEventFullName.Split('_');
                            _questName[i].text = DialogueLua.GetLocalizedQuestField(eventNameArray[0] + "_" + eventNameArray[1], "EventName").AsString;
                        }
                    }
                    
                    // Unlocked items show in full colour with both locks hidden; main-campaign
                    // items then get a fixed localized label that replaces any quest name set
                    // above.
                    if (illustItem.GDEIllustData.isUnlocked)
                    {
                        _thumbnailImages[i].color = _colorEnable;
                        _shopLockButton[i].gameObject.SetActive(false);
                        _normalLocks[i].SetActive(false);

                        if (illustItem.AcquisitionType == AcquisitionType.MainCampaign)
                        {
                            _questName[i].text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Illust_JekyllAndHyde);
                        }
                    }
                    else
                    {
                        _thumbnailImages[i].color = _colorDisable;

                        // Main-campaign and ending illustrations can't be bought, so they only
                        // ever show the plain lock while locked.
                        if (illustItem.AcquisitionType == AcquisitionType.MainCampaign ||
                            illustItem.AcquisitionType == AcquisitionType.Ending)
                        {
                            _shopLockButton[i].gameObject.SetActive(false);
                            _normalLocks[i].SetActive(true);
                        }
                        else
                        {
                            // A bought but still locked gold illustration shows the plain lock,
                            // because it unlocks only once its opening event is completed.
                            if (illustItem.IsPurchased)
                            {
                                _shopLockButton[i].gameObject.SetActive(false);
                                _normalLocks[i].SetActive(true);
                            }
                            else
                            {
                                // Unbought gold illustrations show the shop button and disable the
                                // slot button, so clicks reach only the purchase flow.
                                _shopLockButton[i].gameObject.SetActive(true);
                                _illustButtons[i].interactable = false;
                                _normalLocks[i].SetActive(false);

                                // A price of zero shows the localized free-trial text; any other
                                // price is drawn with a TextMeshPro gold sprite tag before the
                                // number.
                                if (illustItem.Price == 0)
                                {
                                    _costText[i].text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_FreeTrial);
                                }
                                else
                                {
                                    _costText[i].text = "<sprite name=\"Gold\"> " + illustItem.Price.ToString();
                                }
                            }
                        }
                    }

                    // Re-enables slot parts that an earlier, shorter last page may have hidden.
                    _questName[i].enabled = true;
                    _frameImages[i].enabled = true;
                    _thumbnailImages[i].gameObject.SetActive(true);
                }
                else
                {
                    _questName[i].enabled = false;
                    _frameImages[i].enabled = false;
                    _thumbnailImages[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Handles a slot click with a 0 to 3 slot index. Unlocked items play the popup sequence,
        /// and other items get a guide message instead.
        /// </summary>
        public void ShowIllust(int index)
        {
            // Converts the slot into a collection index with the current page, e.g. slot 2 on page
            // 2 gives 6.
            int realIndex = _ILLUST_COUNT_PER_PAGE * (_currentPage - 1) + index;
            Debug.Log("realIndex : " + realIndex);
            var illustItem = IllustGalleryUI.IllustItemCollection[realIndex];

            if (illustItem != null && illustItem.GDEIllustData.isUnlocked)
            {
                if (_animCoroutine == null)
                {
                    _animCoroutine = StartCoroutine(PlaySequence(illustItem));
                }
                else
                {
                    Debug.Log("Coroutine Animation is running try later");
                }

                // The index is recorded even when a running sequence blocked this request, since
                // the set only counts indices for the release threshold.
                _loadedIllustIndexSet.Add(realIndex);
                Debug.LogFormat("illust index : {0}, loadedIllustCount : {1} ", realIndex, _loadedIllustIndexSet.Count);
            }
            else
            {
                ShowGuidePopup(illustItem);
            }
        }

        /// <summary>
        /// Opens an illustration by ID on request from elsewhere, for example an event scene, and
        /// it doesn't require the item to be unlocked; PlaySequence shows the purchase guide for
        /// items neither bought nor unlocked.
        /// </summary>
        private void ShowIllust(ShowIllustCommand command)
        {
            var illustItem = IllustGalleryUI.IllustItemCollection.FirstOrDefault(item => string.Equals(item.GDEIllustData.illustID, command.IllustID));
            // Stored before the null check, so a failed lookup still leaves the command for
            // OnIllustPopupCloseButtonClicked to notify.
            _commandSender = command;
            
            if (illustItem == null) 
            {
                Debug.LogError("no illust item. Check Illust item collection");
                return;
            }
            if (_animCoroutine == null)
            {
                _animCoroutine = StartCoroutine(PlaySequence(illustItem));
            }
            else
            {
                Debug.Log("Coroutine Animation is running try later");
            }
        }

        /// <summary>
        /// Opens the popup and fades the illustration in over about 3 seconds, hiding the close
        /// button until the fade and a further 1 second wait are done.
        /// </summary>
        private IEnumerator PlaySequence(BaseIllustItemViewModel illustItem)
        {
            Debug.Log("PlaySequence");
            
            _illustPopupCloseButton.gameObject.SetActive(false);
            this.Publish(new HideCurrencyUICommand());
            
            // Outside event scenes the popup pushes a UI depth level, with the close handler as
            // its back action, and starts the illustration's own music; closing pops that level
            // and clears the music.
            if (GameManager.GameStatus != GameStatus.Event)
            {
                this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, OnIllustPopupCloseButtonClicked));

                this.Publish(new SetMusicCommand()
                {
                    SoundLayer = SoundLayer.Stone,
                    PlayPoint = illustItem.GDEIllustData.IllustSoundPlaypoint
                });

                this.Publish(new RefreshMusicCommand(1.0f, 1.5f));
            }
            else
            {
                // 이벤트 씬에서 진행중인 경우는 닫기버튼 대신 다음 버튼으로 진행해야 하기 때문에
                this.Publish(new SetDialogueExtraButtonsActiveCommand
                {
                    ActivateDialogueExtraButtons = false
                });
            }

            if (illustItem.IsPurchased || illustItem.GDEIllustData.isUnlocked)
            {
                // Full-size sprites use Temp cache lifetime; this is the memory
                // CheckAndReleaseIllustResources frees.
                _illustImage.sprite = ResourceManager.GetSpriteByGDEKey(illustItem.GDEIllustData.spriteKey, ResourceManager.CacheLifeTime.Temp);
            }
            else
            {
                _purchaseGuide.SetActive(true);
            }
            
            // Canvas에 맞게 맞추기
            _illustImage.rectTransform.SetWidth(_illustImage.canvas.rectTransform().GetWidth());
            // Stretches the image to the full canvas size, so its aspect follows the screen rather
            // than the sprite.
            _illustImage.rectTransform.SetHeight(_illustImage.canvas.rectTransform().GetHeight());

            // Drops alpha to zero before the popup is activated, so the image never appears at
            // full opacity before the fade-in starts.
            yield return _illustImage.DOFade(0f, 0.01f).WaitForCompletion();
            

            // Make active illust Popup and alpha value is 0
            _illustPopup.SetActive(true);
            GUIRefocus.SetGUIFocus(_illustPopupCloseButton.gameObject);

            // Fade In Image
            yield return _illustImage.DOFade(1f, 2f).WaitForCompletion();

            yield return new WaitForSeconds(1f);
            _illustPopupCloseButton.gameObject.SetActive(true);
            // Clearing the handle here lets the next request start a new sequence.
            _animCoroutine = null;
        }
        

        /// <summary>
        /// Explains why a locked slot can't be opened yet: main campaign, ending, or bought but
        /// waiting on its quest. An unbought gold item matches none of the three branches and shows
        /// no popup.
        /// </summary>
        private void ShowGuidePopup(BaseIllustItemViewModel illustItem)
        {
            if (illustItem.AcquisitionType == AcquisitionType.MainCampaign)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    ModalPopupType = ModalPopupType.Notification,
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Illust_AchievementWarning),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                });
            }
            else if (illustItem.AcquisitionType == AcquisitionType.Ending)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    ModalPopupType = ModalPopupType.Notification,
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Illust_UttersonIllustGuide),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                });
            }
            else if(illustItem.IsPurchased == true)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    ModalPopupType = ModalPopupType.Notification,
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Illust_CanBeViewdAfterCompletingAParticularCase),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                });
            }
        }

        /// <summary>
        /// Handles a purchase offered before a quest starts; the caller's success callback runs
        /// only when gold was actually spent, and nothing calls back on failure.
        /// </summary>
        private void PurchaseIllustFromStartQuestEvent(PurchaseIllustCommand cmd)
        {
            var purchasedIllustItem = IllustGalleryUI.IllustItemCollection.FirstOrDefault(item => string.Equals(cmd.IllustID, item.GDEIllustData.illustID));
            if (purchasedIllustItem == null)
            {
                Debug.LogError("Wrong with illustID. Can't purchase illust. Plz check again. : " + cmd.IllustID);
                return;
            }

            if (PurchaseIllust(purchasedIllustItem))
            {
                cmd.PurchaseSuccessCallback.Invoke();

                PublishIllustPurchaseAnalyticsEvent(purchasedIllustItem.GDEIllustData.illustID, AnalyticsService.IllustPurchaseType.PopupBeforeQuest);
            }
        }

        // 일러스트 감상 페이지에서 구입한 경우 Purchase 이벤트는 요기에서 처리
        private void PurchaseIllustFromShopButtonClicked(BaseIllustItemViewModel illustItemToPurchase)
        {
            if (PurchaseIllust(illustItemToPurchase))
            {
                ShowIllustPages(_currentPage);

                PublishIllustPurchaseAnalyticsEvent(illustItemToPurchase.GDEIllustData.illustID, AnalyticsService.IllustPurchaseType.UI);
            }
        }

        /// <summary>
        /// Tags analytics with the quest last saved by the dialogue system, read from the Lua
        /// variable LastSavedQuestFullName, and with the purchase channel name.
        /// </summary>
        private void PublishIllustPurchaseAnalyticsEvent(string illustID, AnalyticsService.IllustPurchaseType flowChannel)
        {
            string questFullName;
                
            Lua.Result lastSavedQuestFullNameResult = DialogueLua.GetVariable("LastSavedQuestFullName");
            questFullName = lastSavedQuestFullNameResult.AsString;

            this.Publish(new AnalyticsIllustPurchaseEvent(){IllustID = illustID, QuestFullName = questFullName, FlowChannel = flowChannel.ToString()});
        }

        /// <summary>
        /// Returns true only when the gold balance covers the price and the store purchase of the
        /// item's product ID succeeds. A shortage shows the predefined currency popup and returns
        /// false; a store failure only logs.
        /// </summary>
        private bool PurchaseIllust(BaseIllustItemViewModel illustItem)
        {
            Debug.LogFormat("Purchase {0} illust", illustItem.GDEIllustData.illustID);
                
            if (EncryptedStorage.IsCurrencyPayble(EncryptedStorage.CurrencyType.GOLD,illustItem.Price) == true)
            {
                if (EncryptedStorage.PurchaseNCIAPProduct(EncryptedStorage.CurrencyType.GOLD, illustItem.IAPProductID) == true)
                {
                    // Marked as purchased even when it can't unlock yet; OnQuestEndEvent later
                    // unlocks purchased items whose opening event has just ended.
                    illustItem.IsPurchased = true;
                    if (IsIllustItemEventUnlocked(illustItem))
                    {
                        ExecuteUnlockIllust(new UnlockIllustCommand() { IllustID = illustItem.GDEIllustData.illustID });
                    }

                    return true;
                }
                else
                {
                    Debug.LogError("Failed Purchasing IAPProduct. productKey is : " + illustItem.IAPProductID);
                    return false;
                }
            }
            else
            {
                this.Publish(new ShowPredefinedPopupCommand()
                {
                    PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency
                });
                return false;
            }
        }

        /// <summary>
        /// Shows one circle per page up to the five available and fills the one for pageNo; with
        /// _pageMax 3 and pageNo 2, circles 0 to 2 show and circle 1 is filled.
        /// </summary>
        private void SetPageCircle(int pageNo)
        {
            for (var i = 0; i < _MAX_CIRCLE_COUNT; ++i)
            {
                if (i < _pageMax)
                {
                    _pageCircles[i].gameObject.SetActive(true);
                    _pageCircles[i].sprite = (pageNo == i + 1) ?
                        ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Game_Sprite_Sprite_UI_IllustGallery_FilledPageCircle) :
                        ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Game_Sprite_Sprite_UI_IllustGallery_EmptyPageCircle);
                }
                else
                {
                    _pageCircles[i].gameObject.SetActive(false);
                }
            }
        }

        private void PrevPage()
        {
            // The release check runs before the page changes, so sprites loaded on the page being
            // left can be freed.
            CheckAndReleaseIllustResources();

            --_currentPage;
            // Going back from page 1 wraps to the last page.
            if (_currentPage <= 0)
            {
                _currentPage = _pageMax;
            }

            SetPageCircle(_currentPage);
            ShowIllustPages(_currentPage);
        }

        private void NextPage()
        {
            CheckAndReleaseIllustResources();

            ++_currentPage;
            // Going past the last page wraps to page 1.
            if (_currentPage > _pageMax)
            {
                _currentPage = 1;
            }

            SetPageCircle(_currentPage);
            ShowIllustPages(_currentPage);
        }

        private void CheckAndReleaseIllustResources()
        {
            // The threshold is 4 * 1.5 = 6, so the Temp cache is cleared once six distinct
            // illustrations have been opened; the whole Temp cache is dropped, not just these
            // sprites.
            if (_loadedIllustIndexSet.Count >= _ILLUST_COUNT_PER_PAGE * 1.5f)
            {
                ResourceManager.ClearResources(ResourceManager.CacheLifeTime.Temp);

                _loadedIllustIndexSet.Clear();
            }
        }

        /// <summary>
        /// Grants every gold-acquired illustration after a package purchase; each one unlocks at
        /// once only if its opening event was already completed.
        /// </summary>
        private void SetAllIAPIllustPurchased()
        {
            for(int i = 0; i < IllustGalleryUI.IllustItemCollection.Count; ++i)
            {
                var illustItem = IllustGalleryUI.IllustItemCollection[i];
                if (illustItem.AcquisitionType == AcquisitionType.Gold)
                {
                    illustItem.IsPurchased = true;
                    if (IsIllustItemEventUnlocked(illustItem))
                    {
                        ExecuteUnlockIllust(new UnlockIllustCommand() { IllustID = illustItem.GDEIllustData.illustID });
                    }
                }
            }            
        }

        /// <summary>
        /// An item counts as event-unlocked when the entry of its opening event has been completed
        /// at least once; null returns false.
        /// </summary>
        private bool IsIllustItemEventUnlocked(BaseIllustItemViewModel illustItem)
        {
            if (illustItem == null)
            {
                return false;
            }

            var eventDetailInfo = new EventDetailInfo(illustItem.GDEIllustData.openConditionEventFullName);
            return eventDetailInfo.IsEntryCompletedAtLeastOnce(eventDetailInfo.EntryNum);
        }

        /// <summary>
        /// Closes the popup and undoes what PlaySequence set up; the two paths mirror its
        /// event-scene and normal branches.
        /// </summary>
        private void OnIllustPopupCloseButtonClicked()
        {
            if (GameManager.GameStatus == GameStatus.Event)
            {
                // In event scenes the image and guide text fade out over 2 seconds, and cleanup
                // runs only when the image fade completes.
                _purchaseGuideText.DOFade(0f, 2f);
                _illustImage.DOFade(0f, 2f).OnComplete(() =>
                {
                    if (_commandSender != null)
                    {
                        // Tells the command that opened the popup that its sequence has ended,
                        // then drops the reference so a later close doesn't call it twice.
                        _commandSender.Command.OnSequenceEnd();
                        _commandSender = null;
                    }

                    _illustPopup.SetActive(false);
                    // Restores guide text alpha for the next opening, since it was faded to zero
                    // above.
                    _purchaseGuideText.DOFade(1f, 0.1f);
                    _purchaseGuide.SetActive(false);
                    _illustImage.sprite = null;

                    _illustPopupCloseButton.gameObject.SetActive(false);

                    _animCoroutine = null;

                    this.Publish(new SetDialogueExtraButtonsActiveCommand
                    {
                        ActivateDialogueExtraButtons = true
                    });
                });
            }
            else
            {
                // The normal close is immediate and pops the UI depth pushed in PlaySequence, so
                // both calls must stay paired.
                _illustPopup.SetActive(false);
                _purchaseGuide.SetActive(false);
                _illustImage.sprite = null;

                _illustPopupCloseButton.gameObject.SetActive(false);
                _animCoroutine = null;

                this.Publish(new ClearMusicCommand() { SoundLayer = SoundLayer.Stone });
                this.Publish(new RefreshMusicCommand(1.0f, 1.5f));
				
                this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));

                this.Publish(new ShowCurrencyUICommand());

                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Asks for confirmation before buying the item in this slot; the modal's purchase button
        /// starts the gold purchase and its close button does nothing more.
        /// </summary>
        private void OnShopButtonClicked(int index)
        {
            int illustDataIndex = _ILLUST_COUNT_PER_PAGE * (_currentPage - 1) + index;
            Debug.Log("illustDataIndex : " + illustDataIndex);
            var illustItemToPurchase = IllustGalleryUI.IllustItemCollection[illustDataIndex];

            // The localized question is formatted with an empty string for its argument.
            var description = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Illust_PurchaseQuestion), string.Empty);

            string footer = null;
            // The footer shows the free-trial text for zero price and otherwise the price with the
            // gold crown icon format.
            if (illustItemToPurchase.Price == 0)
            {
                footer = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PriceWithText), ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_FreeTrial));
            }
            else
            {
                footer = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PriceWithGoldCrownIcon), illustItemToPurchase.Price.ToString());
            }

            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PurchaseIllust),
                Description = description,
                Footer1 = footer,

                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Purchase),
                Button1Callback = () => { PurchaseIllustFromShopButtonClicked(illustItemToPurchase); },

                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
            });
        }

        //--------------------------------------------------
        // Overrided Event Handlers
        //--------------------------------------------------
        protected override void OnLoadGDEData(LoadGDEDataCommand command)
        {
            // Illustration items are reloaded from GDE data, then _pageMax is recomputed because
            // the collection size may have changed.
            base.OnLoadGDEData(command);
            
            ExecuteLoadIllustItems();
            _pageMax = Mathf.CeilToInt((float)IllustGalleryUI.IllustItemCollection.Count / _frameImages.Length);
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();
            // Once save data has loaded, items already purchased are unlocked through the view
            // model.
            ExecuteUnlockAllPurchasedIllusts();
        }

        protected override void OnResetGDEDataResetEvent(ResetGDEDataEvent data)
        {
            base.OnResetGDEDataResetEvent(data);
            ExecuteResetIllustItems();
        }

        /// <summary>
        /// Unlocks a bought gold illustration when the quest matching its opening event ends.
        /// FirstOrDefault takes only the first locked match, so if several illustrations share one
        /// event, only one is handled per quest end.
        /// </summary>
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);

            var illustItem = IllustGalleryUI.IllustItemCollection.FirstOrDefault(item => item.GDEIllustData.isUnlocked == false &&
                                                                                  item.AcquisitionType == AcquisitionType.Gold &&
                                                                                  string.Equals(data.ConversationInfo.EventDetailInfo.FullName, item.GDEIllustData.openConditionEventFullName));
            if (illustItem != null)
            {
                if(illustItem.IsPurchased == true)
                {                    
                    ExecuteUnlockIllust(new UnlockIllustCommand() { IllustID = illustItem.GDEIllustData.illustID });
                }
            }
        }

        /// <summary>
        /// Applies the same unlock rule as OnQuestEndEvent when event-condition data is changed
        /// from debug tools; it is subscribed only in debug builds and only for Event-type
        /// conditions.
        /// </summary>
        private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            var illustItem = IllustGalleryUI.IllustItemCollection.FirstOrDefault(item => item.GDEIllustData.isUnlocked == false &&
                                                                                  item.AcquisitionType == AcquisitionType.Gold &&
                                                                                  string.Equals(data.EventDetailInfo.FullName, item.GDEIllustData.openConditionEventFullName));

            if (illustItem != null)
            {
                if (illustItem.IsPurchased == true)
                {
                    ExecuteUnlockIllust(new UnlockIllustCommand() { IllustID = illustItem.GDEIllustData.illustID });
                }
            }
        }
    }
}
