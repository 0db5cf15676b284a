/*
 * Drives the character journal screen, whose four character toggles sit in a fixed order:
 * Utterson, Hyde, Jekyll, Lanyon. Index i of the toggle arrays and of
 * CharacterJournal.CharacterNames is treated as the same character. Whether a toggle is visible
 * depends on the first ending having been seen, or on the actor's Dialogue System "CharInfoID"
 * field holding more than one comma-separated entry. Selecting a toggle clears its notice, writes
 * "IsVerified" back to the actor, and rebuilds the portrait and description from the unlocked info
 * IDs. Activation raises notices for unverified characters with new entries and then selects
 * Utterson. Data loading selects Utterson and refreshes which toggles are shown.
 */
using System;
using System.Linq;
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uFrame.MVVM.Bindings;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class CharacterJournalUIView : CharacterJournalUIViewBase
    {
        /// <summary>
        /// Sizes _toggleArray, whose order drives UpdateToggleNavigation. _characterToggleNames is
        /// sized with a literal 4 that must match.
        /// </summary>
        private const int MAX_CHARACTER_COUNT = 4;

        //data
        private StringBuilder _sb;
        private Image _currentCharacterPortrait;
        private TextMeshProUGUI _currentCharacterName;

        //Description
        private GameObject _descriptionContainer;
        private ToggleGroup _characterToggleGroup;
        private Toggle _toggleUtterson;
        private Toggle _toggleHyde;
        private Toggle _toggleJekyll;
        private Toggle _toggleLanyon;
        private TextMeshProUGUI[] _characterToggleNames;
        private GameObject _uttersonNotice;
        private GameObject _hydeNotice;
        private GameObject _jekyllNotice;
        private GameObject _lanyonNotice;
        /// <summary>
        /// These notice flags are only raised in CheckAndShowNotice and only cleared when the
        /// matching toggle is selected, so a notice survives closing and reopening the journal
        /// until that character is viewed.
        /// </summary>
        private bool _shouldShowUttersonNotice;
        private bool _shouldShowHydeNotice;
        private bool _shouldShowJekyllNotice;
        private bool _shouldShowLanyonNotice;
        /// <summary>
        /// Set to true by CheckAndShowNotice whenever any notice is raised. Awake resets it to
        /// false.
        /// </summary>
        public bool _shouldSaveVerified;
        private ScrollRect _textScrollRect;
        private TextMeshProUGUI _textDescription;

        private Toggle[] _toggleArray = new Toggle[MAX_CHARACTER_COUNT];

        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();

            _currentCharacterPortrait = uiContainer.transform.Find("PnlPortrait/MaskPortrait/ImagePortrait").GetComponent<Image>();
            _currentCharacterName = uiContainer.transform.Find("PnlPortrait/TextCharacterName").GetComponent<TextMeshProUGUI>();

            _descriptionContainer = uiContainer.transform.Find("Description").gameObject;

            _characterToggleGroup = _descriptionContainer.transform.Find("CharacterToggle").GetComponent<ToggleGroup>();
            _toggleUtterson = _characterToggleGroup.transform.Find("ToggleUtterson").GetComponent<Toggle>();
            _toggleHyde = _characterToggleGroup.transform.Find("ToggleHyde").GetComponent<Toggle>();
            _toggleJekyll = _characterToggleGroup.transform.Find("ToggleJekyll").GetComponent<Toggle>();
            _toggleLanyon = _characterToggleGroup.transform.Find("ToggleLanyon").GetComponent<Toggle>();

            // Slots 0 to 3 must match the CharacterNames order used by the toggle handlers and by
            // Localize.
            _toggleArray[0] = _toggleUtterson;
            _toggleArray[1] = _toggleHyde;
            _toggleArray[2] = _toggleJekyll;
            _toggleArray[3] = _toggleLanyon;

            _uttersonNotice = _toggleUtterson.transform.Find("ImageNotice").gameObject;
            _hydeNotice = _toggleHyde.transform.Find("ImageNotice").gameObject;
            _jekyllNotice = _toggleJekyll.transform.Find("ImageNotice").gameObject;
            _lanyonNotice = _toggleLanyon.transform.Find("ImageNotice").gameObject;

            _characterToggleNames = new TextMeshProUGUI[4];
            _characterToggleNames[0] = _toggleUtterson.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            _characterToggleNames[1] = _toggleHyde.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            _characterToggleNames[2] = _toggleJekyll.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            _characterToggleNames[3] = _toggleLanyon.transform.Find("TextName").GetComponent<TextMeshProUGUI>();

            _textScrollRect = _descriptionContainer.transform.Find("PnlDescription/RectMask").GetComponent<ScrollRect>();
            _textDescription = _descriptionContainer.transform.Find("PnlDescription/RectMask/TextDescription").GetComponent<TextMeshProUGUI>();

            _shouldShowUttersonNotice = false;
            _shouldShowHydeNotice = false;
            _shouldShowJekyllNotice = false;
            _shouldShowLanyonNotice = false;
            _shouldSaveVerified = false;
        }

        public override void Bind()
        {
            base.Bind();

            this.BindToggleToHandler(_toggleUtterson, OnToggleUttersonSelected);
            this.BindToggleToHandler(_toggleHyde, OnToggleHydeSelected);
            this.BindToggleToHandler(_toggleJekyll, OnToggleJekyllSelected);
            this.BindToggleToHandler(_toggleLanyon, OnToggleLanyonSelected);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => Localize())
                .DisposeWith(this);

            OnEvent<UnlockCharacterJournalItemInfoCommand>()
                .Subscribe(cmd =>
                {
                    CharacterJournal.Execute(cmd);
                    UnlockCharacterToggle(cmd.ItemGDEKey);
                }).DisposeWith(this);

            OnEvent<RestoreCharacterJournalCommand>()
                .Where(_ => MMTools.DidSeeFirstEnding())
                .Subscribe(_ => CharacterJournal.ExecuteRestoreCharacterJournal())
                .DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            CheckAndShowNotice();
            // Set after CheckAndShowNotice, because turning this toggle on runs
            // OnToggleUttersonSelected, which hides Utterson's notice again and marks Utterson as
            // verified. The toggle fires only if it was off, which OnInactive ensures.
            _toggleUtterson.isOn = true;
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            // Turning a toggle from on to off calls its handler with false, which only recolours
            // the name.
            _characterToggleGroup.SetAllTogglesOff();

            // UpdateView 할때 무조건 호출되는 toggle 이벤트가 있으므로 다시한번 Off
            _toggleUtterson.isOn = false;
            _toggleHyde.isOn = false;
            _toggleJekyll.isOn = false;
            _toggleLanyon.isOn = false;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Shows Utterson's default portrait and text until a toggle selection rebuilds them.
            _currentCharacterPortrait.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_DI_Utterson_Normal);
            _textDescription.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_CharacterJournalItem_Utterson_Default);

            Localize();
        }

        private void UnlockCharacterToggle(string charName)
        {
            // Matching is by substring, and Hyde is tested before Jekyll, then Lanyon, so only the
            // first match unlocks. There is no Utterson branch, so that toggle is never changed
            // here. Navigation links are rebuilt by UpdateToggleNavigation when SetCharacterToggle
            // calls this.
            if (charName.Contains("Hyde"))
            {
                _toggleHyde.interactable = true;
                _toggleHyde.gameObject.SetActive(true);
            }
            else if (charName.Contains("Jekyll"))
            {
                _toggleJekyll.interactable = true;
                _toggleJekyll.gameObject.SetActive(true);
            }
            else if (charName.Contains("Lanyon"))
            {
                _toggleLanyon.interactable = true;
                _toggleLanyon.gameObject.SetActive(true);
            }
        }

        public bool OnControllDialog_SecondStep(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                GUIRefocus.SetGUIFocus(_toggleUtterson.gameObject);
            }
            else if (controllNumber == XBoxControll.Cancel)
            {
                // Only Cancel returns true. Every other input, handled or not, returns false.
                return true;
            }
            else if (controllNumber == XBoxControll.RightStickUp)
            {
                var height = _textScrollRect.content.GetHeight();
                // Scrolls by about 25 units of content height, converted to the normalized 0 to 1
                // range. For example, content that is 500 tall moves 0.05 per input.
                _textScrollRect.verticalNormalizedPosition += (25f / height);
            }
            else if (controllNumber == XBoxControll.RightStickDown)
            {
                var height = _textScrollRect.content.GetHeight();
                _textScrollRect.verticalNormalizedPosition -= (25f / height);
            }
            return false;
        }

        private void UpdateToggleNavigation()
        {
            // Despite its name, this holds the previous usable toggle in the chain.
            Toggle firstToggle = null;
            for (int i = 0; i < _toggleArray.Length; i++)
            {
                var toggle = _toggleArray[i];
                // Hidden or non-interactable toggles are left out of the chain and keep whatever
                // navigation they already had.
                if(!toggle.gameObject.activeSelf || !toggle.interactable) continue;

                // Links visible toggles into a left-right chain. With Utterson and Jekyll usable
                // and Hyde hidden, Utterson's right is Jekyll, Jekyll's left is Utterson,
                // Utterson's left stays null, and Jekyll's right is null.
                if (firstToggle != null)
                {
                    var firstNavi = firstToggle.navigation;
                    firstNavi.selectOnRight = toggle;
                    firstToggle.navigation = firstNavi;
                }
              
                var navi = toggle.navigation;
                navi.selectOnLeft = firstToggle;
                navi.selectOnRight = null;
                toggle.navigation = navi;

                firstToggle = toggle;
            }
        }

        private void SetCharacterToggle()
        {
            // 1회차 끝내면 토글 모두 사용가능
            if (MMTools.DidSeeFirstEnding())
            {
                // Interactable is not set on this path; only UnlockCharacterToggle sets it.
                _toggleHyde.gameObject.SetActive(true);
                _toggleJekyll.gameObject.SetActive(true);
                _toggleLanyon.gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < CharacterJournal.CharacterNames.Count; i++)
                {
                    // A CharInfoID with at least one comma counts as unlocked. For example, "3,"
                    // splits into ["3", ""], which has length 2 and unlocks the toggle, while ""
                    // splits into [""], which has length 1 and hides it.
                    var unlockedCharInfoID = DialogueLua.GetActorField(CharacterJournal.CharacterNames[i], "CharInfoID").AsString.Split(',');
                    if (unlockedCharInfoID.Length > 1)
                    {
                        UnlockCharacterToggle(CharacterJournal.CharacterNames[i]);
                    }
                    else
                    {
                        // Utterson has no case, so its toggle is never hidden here.
                        switch (CharacterJournal.CharacterNames[i])
                        {
                            case "Hyde":
                                _toggleHyde.gameObject.SetActive(false);
                                break;
                            case "Jekyll":
                                _toggleJekyll.gameObject.SetActive(false);
                                break;
                            case "Lanyon":
                                _toggleLanyon.gameObject.SetActive(false);
                                break;
                        }
                    }
                }
            }
            // Run after visibility changes so hidden toggles are skipped by controller navigation.
            UpdateToggleNavigation();
        }

        private void OnToggleUttersonSelected(bool active)
        {
            // Gives the name its active colour when selected and its inactive colour otherwise.
            _characterToggleNames[0].color = active ? MMTools.HexToColorRGBA("E1C9AFFF") : MMTools.HexToColorRGBA("8E7E6CFF");

            if (active)
            {
                _uttersonNotice.SetActive(false);
                _shouldShowUttersonNotice = false;
                // Writes the flag that CheckAndShowNotice reads, so this character raises no
                // notice until the flag is cleared elsewhere.
                DialogueLua.SetActorField(CharacterJournal.CharacterNames[0], "IsVerified", true);
                // Resets the description text's position so a newly selected character's text
                // starts from its initial position instead of where the last one was scrolled.
                _textDescription.rectTransform.anchoredPosition = new Vector2(0, 0);

                ChangeCharacterInfo("Utterson");
            }
        }

        private void OnToggleHydeSelected(bool active)
        {
            _characterToggleNames[1].color = active ? MMTools.HexToColorRGBA("E1C9AFFF") : MMTools.HexToColorRGBA("8E7E6CFF");

            if (active)
            {
                _hydeNotice.SetActive(false);
                _shouldShowHydeNotice = false;
                DialogueLua.SetActorField(CharacterJournal.CharacterNames[1], "IsVerified", true);
                _textDescription.rectTransform.anchoredPosition = new Vector2(0, 0);

                ChangeCharacterInfo("Hyde");
            }
        }

        private void OnToggleJekyllSelected(bool active)
        {
            _characterToggleNames[2].color = active ? MMTools.HexToColorRGBA("E1C9AFFF") : MMTools.HexToColorRGBA("8E7E6CFF");

            if (active)
            {
                _jekyllNotice.SetActive(false);
                _shouldShowJekyllNotice = false;
                DialogueLua.SetActorField(CharacterJournal.CharacterNames[2], "IsVerified", true);
                _textDescription.rectTransform.anchoredPosition = new Vector2(0, 0);

                ChangeCharacterInfo("Jekyll");
            }
        }

        private void OnToggleLanyonSelected(bool active)
        {
            _characterToggleNames[3].color = active ? MMTools.HexToColorRGBA("E1C9AFFF") : MMTools.HexToColorRGBA("8E7E6CFF");

            if (active)
            {
                _lanyonNotice.SetActive(false);
                _shouldShowLanyonNotice = false;
                DialogueLua.SetActorField(CharacterJournal.CharacterNames[3], "IsVerified", true);
                _textDescription.rectTransform.anchoredPosition = new Vector2(0, 0);
                ChangeCharacterInfo("Lanyon");
            }
        }

        private void Localize()
        {
            // Requires CharacterNames to hold at least four actors found in the master database.
            // Called again on every LanguageChangedEvent.
            _characterToggleNames[0].text = DialogueManager.MasterDatabase.GetActor(CharacterJournal.CharacterNames[0]).LocalizedName;
            _characterToggleNames[1].text = DialogueManager.MasterDatabase.GetActor(CharacterJournal.CharacterNames[1]).LocalizedName;
            _characterToggleNames[2].text = DialogueManager.MasterDatabase.GetActor(CharacterJournal.CharacterNames[2]).LocalizedName;
            _characterToggleNames[3].text = DialogueManager.MasterDatabase.GetActor(CharacterJournal.CharacterNames[3]).LocalizedName;
        }

        private void CheckAndShowNotice()
        {
            for (int i = 0; i < CharacterJournal.CharacterNames.Count; i++)
            {
                Lua.Result shouldVerified = DialogueLua.GetActorField(CharacterJournal.CharacterNames[i], "IsVerified");
                // Only unverified actors with more than one CharInfoID entry raise a notice.
                // Verified actors leave any earlier flag untouched.
                if (!shouldVerified.AsBool)
                {
                    var unlockedCharInfoID = DialogueLua.GetActorField(CharacterJournal.CharacterNames[i], "CharInfoID").AsString.Split(',');
                    if (unlockedCharInfoID.Length > 1)
                    {
                        switch (CharacterJournal.CharacterNames[i])
                        {
                            case "Utterson":
                                _shouldShowUttersonNotice = true;
                                _shouldSaveVerified = true;
                                break;
                            case "Hyde":
                                _shouldShowHydeNotice = true;
                                _shouldSaveVerified = true;
                                break;
                            case "Jekyll":
                                _shouldShowJekyllNotice = true;
                                _shouldSaveVerified = true;
                                break;
                            case "Lanyon":
                                _shouldShowLanyonNotice = true;
                                _shouldSaveVerified = true;
                                break;
                        }
                    }
                }
            }

            _uttersonNotice.SetActive(_shouldShowUttersonNotice);
            // The punch runs only when the notice is actually visible in the hierarchy. It uses
            // DOTween's punch, duration, vibrato and elasticity arguments: 0.6 on x and y, 0.5
            // seconds, 6 and 1.
            if (_uttersonNotice.activeInHierarchy) _uttersonNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1f);

            _hydeNotice.SetActive(_shouldShowHydeNotice);
            if (_hydeNotice.activeInHierarchy) _hydeNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1f);

            _jekyllNotice.SetActive(_shouldShowJekyllNotice);
            if (_jekyllNotice.activeInHierarchy) _jekyllNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1f);

            _lanyonNotice.SetActive(_shouldShowLanyonNotice);
            if (_lanyonNotice.activeInHierarchy) _lanyonNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1f);
        }

        private void ChangeCharacterInfo(string charName)
        {
            var portraitKey = string.Empty;

            _sb.Clear();

            var unlockedCharInfoID = DialogueLua.GetActorField(charName, "CharInfoID").AsString.Split(',');
            for (int i = 0; i < unlockedCharInfoID.Length; i++)
            {
                // Empty entries, such as the one after a trailing comma, are skipped.
                if (string.IsNullOrEmpty(unlockedCharInfoID[i])) continue;

                // Each ID is looked up in ItemCollection by CharInfoID. IDs with no match log a
                // warning and are skipped.
                var charInfo = CharacterJournal.ItemCollection.FirstOrDefault(a => string.Equals(unlockedCharInfoID[i], a.CharInfoID));
                if (charInfo == null)
                {
                    Debug.LogWarning("Wrong with game data. Plz check Actor database.(Journal_charName field)");
                    continue;
                }

                // Descriptions are appended in ID order, one per line. The portrait key is
                // overwritten each time, so the last valid entry sets the portrait. For "2,5,"
                // both 2 and 5 are appended and 5 supplies the portrait.
                _sb.Append(ResourceManager.GetLocalizedText(charInfo.DescriptionKey)).Append("\n");

                portraitKey = charInfo.PortraitKey;
            }

            _textDescription.text = _sb.ToString();
            _currentCharacterPortrait.sprite = ResourceManager.GetSpriteByGDEKey(portraitKey);

            // The full-name key is built from charName, so the names passed by the toggle handlers
            // must match the localized text keys.
            _currentCharacterName.text = ResourceManager.GetLocalizedText($"Local_CharacterJournal_{charName}_FullName");
        }

        public override void CurrentCharacterChanged(FellowName currnetChar)
        {
            // The changed character is not used. The call only refreshes toggle visibility, and it
            // is ignored until uFrame binding has finished.
            if (!CharacterJournal.IsUFrameBindingFinished)
                return;

            SetCharacterToggle();
        }

        private void InitCharacterJournalUI()
        {
            // Puts the journal back to Utterson's default portrait, text and full name, and hides
            // the other three toggles.
            _currentCharacterPortrait.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_DI_Utterson_Normal);
            _textDescription.text =
                ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_CharacterJournalItem_Utterson_Default);
            _currentCharacterName.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_CharacterJournal_Utterson_FullName);

            _toggleHyde.gameObject.SetActive(false);
            _toggleJekyll.gameObject.SetActive(false);
            _toggleLanyon.gameObject.SetActive(false);
        }

        protected override void OnLoadGDEData(LoadGDEDataCommand command)
        {
            base.OnLoadGDEData(command);

            // Loads journal items after the base handler has processed the GDE load.
            CharacterJournal.ExecuteLoadCharacterJournalItems();
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();

            CharacterJournal.CurrentCharacter = FellowName.Utterson;
            // Called directly, so the toggles are refreshed even when CurrentCharacterChanged
            // returns early because binding has not finished.
            SetCharacterToggle();
        }
    }
}
