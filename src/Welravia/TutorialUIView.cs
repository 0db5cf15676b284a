/*
 * Shows paged tutorial popups built from game-data entries. When GDE data loads, OnLoadGDEData
 * collects the tutorial keys, drops entries without a category and seeds a sorted set with the
 * keys already verified. An OpenTutorialCommand then either opens one page among all tutorials
 * (General) or adds the requested and additional keys to that accumulated set and shows the
 * requested one once (Accumulated). Arrow buttons and controller bumpers wrap between page 1 and
 * _maxPage. Verification changes are saved when the view goes inactive.
 */
using GameDataEditor;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Welravia
{
    public class TutorialUIView : TutorialUIViewBase
    {
        /// <summary>
        /// A tutorial's data key is this prefix followed by its category, so the category
        /// "Magnifier" maps to "Tutorial_Magnifier".
        /// </summary>
        private const string TUTORIAL_GDEKEY_PREFIX = "Tutorial_";

        private Image[] _pageCircleImages;
        private TextMeshProUGUI _tutorialTitleText;
        private TextMeshProUGUI _tutorialDescriptionText;
        private HorizontalLayoutGroup _imageContainerLayoutGroup;
        private Image[] _tutorialImages;
        private Button _closeTutorialButton;
        private Button _pageLeftButton;
        private Button _pageRightButton;

        private int _maxPage;
        private int _curPage;
        private List<string> _allTutorialDataKeys;
        /// <summary>
        /// Maps a tutorial's index in _allTutorialDataKeys to its key; sorting by that index keeps
        /// accumulated pages in the same order as the full list.
        /// </summary>
        private SortedList<int, string> _accumulatedTutorialDataKeys;
        private TutorialOpenType _curTutorialOpenType;
        private bool _shouldSaveGDE;

        protected override void Awake()
        {
            base.Awake();

            var pageCircleParentTransform = uiContainer.transform.Find("PageCircles");
            _pageCircleImages = new Image[pageCircleParentTransform.childCount];
            for (var i = 0; i < pageCircleParentTransform.childCount; i++)
            {
                _pageCircleImages[i] = pageCircleParentTransform.GetChild(i).GetComponent<Image>();
            }

            _tutorialTitleText = uiContainer.transform.Find("Title/TextTitle").GetComponent<TextMeshProUGUI>();
            _tutorialDescriptionText = uiContainer.transform.Find("TextDescription").GetComponent<TextMeshProUGUI>();

            _imageContainerLayoutGroup = uiContainer.transform.Find("ImageContainer").GetComponent<HorizontalLayoutGroup>();
            _tutorialImages = new Image[_imageContainerLayoutGroup.transform.childCount];
            for (var i = 0; i < _imageContainerLayoutGroup.transform.childCount; i++)
            {
                _tutorialImages[i] = _imageContainerLayoutGroup.transform.GetChild(i).GetComponent<Image>();
            }

            _closeTutorialButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
            _pageLeftButton = uiContainer.transform.Find("ButtonLeftPage").GetComponent<Button>();
            _pageRightButton = uiContainer.transform.Find("ButtonRightPage").GetComponent<Button>();

            _maxPage = -1;
            _curPage = 1;
            _accumulatedTutorialDataKeys = new SortedList<int, string>();
            _shouldSaveGDE = false;
        }

        public override void Bind()
        {
            base.Bind();

			this.BindButtonToHandler(_pageLeftButton, OnPageLeftClicked);
			this.BindButtonToHandler(_pageRightButton, OnPageRightClicked);
			this.BindButtonToHandler(_closeTutorialButton, ExecuteClose);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            OnEvent<OpenTutorialCommand>().Subscribe(ShowTutorialPage).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            TutorialUI.PopupType = PopupType.OnScreen;
        }

        protected override void OnActive()
        {
            base.OnActive();

            // While active, the view registers its focus handler so bumper presses page through
            // the tutorial; OnInactive unregisters it.
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            if (_shouldSaveGDE == true)
            {
                GDEDataManager.Save();
                _shouldSaveGDE = false;
            }
            if (_curTutorialOpenType == TutorialOpenType.Accumulated)
            {
                _accumulatedTutorialDataKeys.Clear();
            }
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// LB pages left and RB pages right, both returning false; only the A button returns true,
        /// and every other input also returns false.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.PressLB)
            {
                OnPageLeftClicked();
            }
            else if (controllNumber == XBoxControll.PressRB)
            {
                OnPageRightClicked();
            }
            else if (controllNumber == XBoxControll.PressAButton)
            {
                return true;
            }

            return false;
        }

        private void ShowTutorialPage(int curPage)
        {
            // Page numbers are 1-based: page 3 reads index 2 of the full key list in General mode,
            // or otherwise the third entry in ascending index order of the accumulated set, where
            // ElementAtOrDefault past the end yields a default pair with a null Value.
            var tutorialData = new GDEGame_TutorialData(_curTutorialOpenType == TutorialOpenType.General
                ? _allTutorialDataKeys[curPage - 1]
                : _accumulatedTutorialDataKeys.ElementAtOrDefault(curPage - 1).Value);
            if (tutorialData == null)
            {
                UnityEngine.Debug.LogWarning("Wrong with gde key. plz check again");
                return;
            }

            ShowTutorial(tutorialData);
        }

        private void ShowTutorialPage(OpenTutorialCommand cmd)
        {
            _curTutorialOpenType = cmd.TutorialOpenType;
            // An empty or null category falls back to "Magnifier"; the command object itself is
            // changed, so later readers of cmd see the fallback.
            if (string.IsNullOrEmpty(cmd.Category))
            {
                cmd.Category = "Magnifier";
            }
            var openTutorialGDEKey = TUTORIAL_GDEKEY_PREFIX + cmd.Category;
            UnityEngine.Debug.Log("openTutorialGDEKey ? Tutorial_" + cmd.Category);

            // A "Teatime" category returns after the open type is stored, so nothing is shown and
            // the page buttons are left as they were.
            if (cmd.Category.Equals("Teatime"))
            {
                return;
            }

            if (cmd.TutorialOpenType == TutorialOpenType.General)
            {
                // In General mode every key but one counts as a page: with 8 keys, _maxPage
                // becomes 7.
                _maxPage = _allTutorialDataKeys.Count - 1;
                // A key missing from the list gives -1, in which case nothing is shown but the
                // page buttons are still updated below.
                var index = _allTutorialDataKeys.IndexOf(openTutorialGDEKey);
                if (index != -1)
                {
                    var tutorialData = new GDEGame_TutorialData(_allTutorialDataKeys[index]);
                    if (tutorialData == null)
                    {
                        UnityEngine.Debug.LogWarning("Wrong with gde key. plz check again");
                        return;
                    }
                    // The page opens only when the stored category matches the requested one
                    // exactly; the current page becomes the list index plus one.
                    if (string.Equals(tutorialData.category, cmd.Category))
                    {
                        _curPage = index + 1;
                        ShowTutorial(tutorialData);
                    }
                }
            }
            else
            {
                if (!_accumulatedTutorialDataKeys.ContainsValue(openTutorialGDEKey))
                {
                    // The full-list index is the sort key, so adding index 4 to keys {1, 6} makes
                    // it page 2; SortedList.Add throws ArgumentException if that index is already
                    // a key.
                    _accumulatedTutorialDataKeys.Add(_allTutorialDataKeys.IndexOf(openTutorialGDEKey),
                        openTutorialGDEKey);
                    _curPage = _accumulatedTutorialDataKeys.IndexOfValue(openTutorialGDEKey) + 1;
                }

                // Each additional category is added the same way and gets a data object created
                // with isVerified set to true, but it neither moves _curPage nor triggers display.
                if (cmd.AddtionalCategories != null)
                {
                    for (var i = 0; i < cmd.AddtionalCategories.Count; i++)
                    {
                        var addtionalGDEkey = TUTORIAL_GDEKEY_PREFIX + cmd.AddtionalCategories[i];
                        Debug.Log("additional key ? " + addtionalGDEkey);
                        if (!_accumulatedTutorialDataKeys.ContainsValue(addtionalGDEkey))
                        {
                            _accumulatedTutorialDataKeys.Add(
                                _allTutorialDataKeys.IndexOf(addtionalGDEkey),
                                addtionalGDEkey);
                            var additionalTutorialData = new GDEGame_TutorialData(addtionalGDEkey)
                            {
                                isVerified = true
                            };
                        }
                    }
                }

                var tutorialData = new GDEGame_TutorialData(openTutorialGDEKey);
                // An already verified tutorial is not shown again in Accumulated mode, and the
                // method returns before the page buttons are updated.
                if (tutorialData.isVerified)
                {
                    return;
                }
                // Here the page count equals the accumulated entry count, so three accumulated
                // keys give pages 1 to 3.
                _maxPage = _accumulatedTutorialDataKeys.Count;
                ShowTutorial(tutorialData);
                // Marking it verified after display stops later accumulated openings of the same
                // key, and setting _shouldSaveGDE makes OnInactive save the change.
                tutorialData.isVerified = true;
                _shouldSaveGDE = true;

                foreach (var pair in _accumulatedTutorialDataKeys)
                {
                    UnityEngine.Debug.LogFormat("Key : {0}, Value : {1}", pair.Key, pair.Value);
                }
            }

            // Arrows are hidden only when there is a single page; any other _maxPage, including -1
            // or 0, keeps them visible.
            _pageLeftButton.gameObject.SetActive(_maxPage != 1);
            _pageRightButton.gameObject.SetActive(_maxPage != 1);
        }

        private void ShowTutorial(GDEGame_TutorialData tutorialData)
        {
            Debug.LogFormat("Open {0} tutorial", tutorialData.category);
            _tutorialTitleText.text =
                ResourceManager.GetLocalizedText(tutorialData.localizedTitle);
            _tutorialDescriptionText.text =
                ResourceManager.GetLocalizedText(tutorialData.localizedDescription);

            // The sprite keys field is a comma-separated list; slot i shows key i, and an empty
            // entry or a missing position hides its slot.
            var imageKeys = tutorialData.spriteKeys.Split(',');
            // Spacing is 80 when there is at most one key or the second is empty, and 0 otherwise:
            // "a,b" gives 0, while "a," splits into "a" and "" and gives 80.
            _imageContainerLayoutGroup.spacing =
                imageKeys.Length <= 1 || string.IsNullOrEmpty(imageKeys[1]) ? 80f : 0f;

            for (var i = 0; i < _tutorialImages.Length; i++)
            {
                if (imageKeys.Length <= i || string.IsNullOrEmpty(imageKeys[i]))
                {
                    _tutorialImages[i].gameObject.SetActive(false);
                    continue;
                }

                _tutorialImages[i].gameObject.SetActive(true);
                _tutorialImages[i].sprite =
                    ResourceManager.GetLocalizedSpriteByGDEKey(imageKeys[i], ResourceManager.CacheLifeTime.Temp);
                _tutorialImages[i].SetNativeSize();
            }

            // ChangePageCircle is given the field _curPage, so callers must set it before calling
            // ShowTutorial.
            ChangePageCircle(_curPage);

            ExecuteShow();
        }

        private void ChangePageCircle(int curPage)
        {
            // Circles are drawn for indices below both Count - 1 and _maxPage; the circle at
            // curPage - 1 gets the filled sprite and the others the empty one.
            for (int i = 0; i < _allTutorialDataKeys.Count - 1; ++i)
            {
                if (i >= _maxPage)
                {
                    _pageCircleImages[i].gameObject.SetActive(false);
                    continue;
                }

                _pageCircleImages[i].sprite = i == curPage - 1
                ? ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Game_Sprite_Sprite_UI_IllustGallery_FilledPageCircle, ResourceManager.CacheLifeTime.None)
                : ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Game_Sprite_Sprite_UI_IllustGallery_EmptyPageCircle, ResourceManager.CacheLifeTime.None);
                _pageCircleImages[i].gameObject.SetActive(true);
            }
        }

        private void OnPageLeftClicked()
        {
            // Paging wraps: left from page 1 goes to _maxPage and right past _maxPage returns to
            // 1, so with 5 pages, 1 and 5 lead to each other; the int overload then reads the key
            // for the current open type.
            _curPage--;
            if (_curPage < 1)
            {
                _curPage = _maxPage;
            }
            ShowTutorialPage(_curPage);
        }

        private void OnPageRightClicked()
        {
            _curPage++;
            if (_curPage > _maxPage)
            {
                _curPage = 1;
            }
            ShowTutorialPage(_curPage);
        }

        protected override void OnLoadGDEData(LoadGDEDataCommand command)
        {
            base.OnLoadGDEData(command);

            // A false result is logged as an error and execution continues to the loop below.
            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_Tutorial, out _allTutorialDataKeys))
            {
                UnityEngine.Debug.LogError("Failed get all data keys by schema. schema : " +
                                           GDESchemaKeys.Game_Tutorial);
            }

            for (int i = 0; i < _allTutorialDataKeys.Count - 1; ++i)
            {
                var tutorialData = new GDEGame_TutorialData(_allTutorialDataKeys[i]);
                // Already verified tutorials are seeded into the accumulated set under their
                // current index in the full list.
                if (tutorialData.isVerified)
                {
                    _accumulatedTutorialDataKeys.Add(i, _allTutorialDataKeys[i]);
                }

                // Entries without a category are dropped from the list and from GDE's modified
                // data; stepping i back by one re-checks the entry that slides into the removed
                // slot.
                if (string.IsNullOrEmpty(tutorialData.category))
                {
                    GDEDataManager.ModifiedData.Remove(_allTutorialDataKeys[i]);
                    _allTutorialDataKeys.Remove(_allTutorialDataKeys[i]);
                    --i;
                }
            }

            // As in General mode, the page count is one less than the remaining key count, and the
            // loop below keeps active only the circles with an index below that count.
            _maxPage = _allTutorialDataKeys.Count - 1;

            for (int i = 0; i < _pageCircleImages.Length; ++i)
            {
                _pageCircleImages[i].gameObject.SetActive(i < _allTutorialDataKeys.Count - 1);
            }
        }

        protected override void OnResetGDEDataResetEvent(ResetGDEDataEvent data)
        {
            base.OnResetGDEDataResetEvent(data);

            // Calls ResetAll on each entry the loop reaches, then empties the accumulated set so
            // no page remains from before the reset.
            for (int i = 0; i < _allTutorialDataKeys.Count - 1; ++i)
            {
                var tutorialData = new GDEGame_TutorialData(_allTutorialDataKeys[i]);
                tutorialData.ResetAll();
            }

            _accumulatedTutorialDataKeys.Clear();
        }
    }
}
