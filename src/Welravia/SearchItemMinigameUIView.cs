/*
 * Drives the search-item minigame UI. A StartMinigameCommand for the SearchItem category picks the
 * answer set by minigame number, fills up to four item slots with sprites, passes the timer and
 * item list to the manager behavior tree, and shows the guide popup. Pressing start hides the
 * popup, enables the manager tree and points trigger icons at this view. The tree reports touches
 * through its "ItemTouch" event: each touch on an unfound answer hides that object, marks its slot
 * found and animates it, and the last one publishes success, closes the minigame and signals the
 * variable-controller tree. A time-up event blocks further touches and stops the manager tree, and
 * the fail callback reruns the reset so the round can be retried.
 */
using BehaviorDesigner.Runtime;
using DG.Tweening;
using DoozyUI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class SearchItemMinigameUIView : SearchItemMinigameUIViewBase
    {
        /// <summary>
        /// Number of slot images looked up under PnlSearchedItem as ImageItem1..ImageItem4; answer
        /// sets larger than this would have no slot to show.
        /// </summary>
        private const int MAX_ITEM_COUNT = 4;
        private const int MAX_HINT_COUNT = 3;

        private GameObject _guidePopup;
        private TMPro.TextMeshProUGUI _guideText;
        private TMPro.TextMeshProUGUI _startButtonText;
        private Button _startButton;

        private GameObject _pnlSearchedItemContainer;
        private Image[] _itemImages;
        private float _timer;
        private int _minigameNumber;

        private BehaviorTree _managerBehaviorTree;
        private BehaviorTree _variableContollerTree;
        /// <summary>
        /// Sprite key of each item to find, mapped to whether it has been found; entries pair by
        /// position with _answerItemNames and _itemImages.
        /// </summary>
        private Dictionary<string, bool> _itemSpriteNames;
        /// <summary>
        /// Names of the scene objects that hide the items, matched against the second '_'-separated
        /// part of a touched object's name.
        /// </summary>
        private List<string> _answerItemNames;
        private int _answerHitCount;
        private int _maxAnswerCount;

        /// <summary>
        /// Set on time-up so touches and pending tweens are ignored; cleared whenever a round is
        /// set up or reset.
        /// </summary>
        private bool _blockAnyAction;
        private bool _isSearchMinigameStart;
        /// <summary>
        /// Guards against registering OnControllDialog twice when the round is reset after a
        /// failure.
        /// </summary>
        private bool _isRegisteredXBoxController;

        protected override void Awake() {
            base.Awake();

            _guidePopup = uiContainer.transform.Find("PnlGuidePopup").gameObject;
            _guideText = _guidePopup.transform.Find("TextGuide").GetComponent<TMPro.TextMeshProUGUI>();
            _startButton = _guidePopup.transform.Find("ButtonStart").GetComponent<Button>();
            _startButtonText = _startButton.transform.Find("TextStart").GetComponent<TMPro.TextMeshProUGUI>();

            _pnlSearchedItemContainer = uiContainer.transform.Find("PnlSearchedItem").gameObject;
            _itemImages = new Image[MAX_ITEM_COUNT];

            for (int i=0; i<MAX_ITEM_COUNT; i++) {
                var path = string.Format("ImageItem{0}", i + 1);
                _itemImages[i] = _pnlSearchedItemContainer.transform.Find(path).GetComponent<Image>();
            }
            
            // Trees are told apart by Group; a tree with any other group is ignored, and a missing
            // group leaves its field null.
            var managers = uiContainer.transform.Find("SearchItemMinigameManager").GetComponents<BehaviorTree>();
            for ( int i = 0; i < managers.Length; i++ ) {
                // group setting
                // index 0: gameSystem, 1: variableController
                if ( managers[i].Group == 0 ) {
                    _managerBehaviorTree = managers[i];
                }
                else if ( managers[i].Group == 1 ) {
                    _variableContollerTree = managers[i];
                }
            }

            _blockAnyAction = false;
            _isSearchMinigameStart = false;
        }

        public override void Bind() {
            base.Bind();
            this.BindButtonToHandler(_startButton, StartSearchItemMinigame);
        }

        protected override void SubscribeEvent() {
            base.SubscribeEvent();

            // Command
            this.OnEvent<StartMinigameCommand>()
                .Where(cmd => cmd.MinigameCategory == MinigameCategory.SearchItem)
                .Subscribe(SetSearchItemMinigame)
                .DisposeWith(this);

            // Event
            this.OnEvent<MinigameTimeupEvent>()
                .Where(_ => _isSearchMinigameStart)
                .Subscribe(_ => {
                    Debug.Log("Time up");
                    _blockAnyAction = true;
                    this.Publish(new PlayUIEffectSoundCommand() { SoundName = "despair3_03" });
                    _managerBehaviorTree.DisableBehavior();
                })
                .DisposeWith(this);

            // LocalizeLanguage
            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => LocalizeUI())
                .DisposeWith(this);

            // Registered once here, so touches reach ItemTouched for every round without
            // re-registering.
            _managerBehaviorTree.RegisterEvent<object>("ItemTouch", ItemTouched);
        }

        protected override void Initialize() {
            base.Initialize();
            LocalizeUI();
        }

        private void LocalizeUI() {
            _guideText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_SearchItemGame_GuideText);
            _startButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_vStart);
        }


        protected void UnregisterControll() {
            if ( XBoxController.instance != null ) {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }

            _isRegisteredXBoxController = false;
            // This line is reached even when the controller instance was null in the check above.
            XBoxController.instance.isUIAxisMove = false;
        }

        /// <summary>
        /// Returns true only for Cancel; ChangeFocus moves focus to the start button and returns
        /// false, as do all other inputs.
        /// </summary>
        bool OnControllDialog(XBoxControll controllNumber) {
            if ( controllNumber == XBoxControll.ChangeFocus ) {
                GUIRefocus.SetGUIFocus(_startButton.gameObject);
            }
            else if ( controllNumber == XBoxControll.Cancel ) {
                return true;
            }

            return false;
        }


        /** 지정된 아이템을 터치했을경우
         * // BehaviorTree
         * 정답을 터치
         * 터치한 정답 리스트에 없으며, 터치되지 않은 아이템을 선택 했을때 호출할 Method
         */
        public void ItemTouched(object arg) {
            // Touches after time-up are dropped so a late hit cannot complete the round.
            if (_blockAnyAction) return;

            Debug.Log("ItemTouched");
            var touchedItem = (GameObject)arg;

            // Expects names with at least one '_', taking the part after the first one as the
            // hiding object's name, e.g. "Obj_Sofa" gives "Sofa".
            string[] touchedItemName = touchedItem.name.Split('_');

            // 검색한 아이템이 정답 리스트에 있을때
            if (_answerItemNames.Contains(touchedItemName[1])) {

                var touchedItemIndex = _answerItemNames.FindIndex(name => string.Equals(name, touchedItemName[1]));
                // The answer index selects the sprite entry and slot at the same position, e.g.
                // "Sofa" at index 2 in round 1 selects "CheckBook" and _itemImages[2].
                var dicItem = _itemSpriteNames.ElementAt(touchedItemIndex);

                // Touching an already found hiding spot again does nothing, so the hit count
                // cannot rise twice for one item.
                if (dicItem.Value) return; // 지정된 Item을 찾았으면 Skip

                touchedItem.SetActive(false);
                _itemSpriteNames[_itemSpriteNames.ElementAt(touchedItemIndex).Key] = true;

                StartCoroutine(TweenSearchedItem(_itemImages[touchedItemIndex]));
            }
            // 터치한 터치한 정답 리스트에 없으며, Touch되지 않은 아이템을 선택 했을때
            else {
             
                // Wrong touches only show a message per minigame number; they cost nothing and
                // change no state.
                if (_minigameNumber == 1) {
                    this.Publish(new MinigameMessageCommand() { Message = "MinigameMessage_11" });
                }
                else if (_minigameNumber == 2) {
                    this.Publish(new MinigameMessageCommand() { Message = "MinigameMessage_12" });
                }
                else {
                    Debug.LogWarning("Wrong with MinigameNumber In SearchItem Minigame");
                }
                
            }

        }


        private IEnumerator TweenSearchedItem(Image target) {
            if (_blockAnyAction) yield break;

            Debug.Log("Tween Item");
            // Counted before the tween so the success check right below and the one after the
            // tween see the same total.
            _answerHitCount++;

            // Game Clear
            if (_answerHitCount == _maxAnswerCount) {
                // Success is published at once, before the one-second shake-and-fade finishes.
                this.Publish<MinigameSuccessEvent>();
            }

            var tween = DOTween.Sequence();

            // Shakes the slot's scale while fading it from the 0.6 alpha set by
            // InitializeItemImages up to fully opaque, both over one second.
            tween.Append(target.transform.DOShakeScale(1.0f, 0.7f, 7, 45)).
                Join(target.DOFade(1.0f, 1.0f));

            yield return tween.WaitForCompletion();

            if (_answerHitCount == _maxAnswerCount) {
                UIManager.HideUiElement("SearchItem_Top", "Minigame");
                // The message key is offset by the minigame number, e.g. round 1 gives
                // "MinigameMessage_54" and round 2 "MinigameMessage_55".
                this.Publish(new MinigameMessageCommand() { Message = string.Format("MinigameMessage_{0}", 53 + _minigameNumber) });
                yield return new WaitForSeconds(2.0f);
                this.Publish<FinishMinigameCommand>();
                // Sent after the two-second wait so the finish command goes out before the
                // variable-controller tree learns the search ended.
                _variableContollerTree.SendEvent("SearchingEnd");

                UnregisterControll();
            }
        }


        /// <summary>
        /// Order matters: the tree variables are set before SetAnswers, and SetAnswers must fill
        /// the item dictionary before SetItemSprite and the reset read it.
        /// </summary>
        private void SetSearchItemMinigame(StartMinigameCommand cmd) {

            _blockAnyAction = false;
            _isSearchMinigameStart = true;

            _timer = cmd.Timer;
            _minigameNumber = cmd.MinigameNumber;

            var timeFlag = (SharedFloat)_managerBehaviorTree.GetVariable("timer");
            timeFlag.Value = _timer;

            var flag = (SharedGameObject)GlobalVariables.Instance.GetVariable("SearchItemMinigameManager");
            flag.Value = _managerBehaviorTree.gameObject;

            // Hands the variable-controller tree's item list to the manager tree so both work on
            // the same objects.
            _managerBehaviorTree.SetVariable("items", (SharedGameObjectList)_variableContollerTree.GetVariable("items"));

            SetAnswers();
            SetItemSprite();

            // Reused as the fail callback so a retry clears found flags, hit count and item fades
            // without a new start command.
            MinigameUIView.CallbackBetweenFadeWhenMinigameFail = InitializeSearchItemMinigame;
            InitializeSearchItemMinigame();
        }

        private void RegisterTriggerItem() {
            // Searches the grandparent's children, inactive ones included, so hidden scene objects
            // also get their trigger icons wired.
            var answerItems = transform.parent.parent.GetComponentsInChildren<SpriteRenderer>(true);
            if (answerItems == null) return;

            for (int i = 0; i < answerItems.Length; i++) {
                var icon = answerItems[i].transform.Find("TriggerIcon");

                if (icon == null) continue;

                var focus = icon.GetComponent<TriggerIconFocusHelper>();
                // Adds the helper when the icon lacks one, then points it at this view.
                if (focus == null) focus = icon.gameObject.AddComponent<TriggerIconFocusHelper>();

                if (focus == null) continue;
                focus.SetTarget(this);
            }
        }

        private void SetAnswers() {
            // Only minigame numbers 1 and 2 have answer sets; any other number leaves the previous
            // collections in place.
            switch (_minigameNumber) {
                case 1:
                    _itemSpriteNames = new Dictionary<string, bool>();
                    _itemSpriteNames.Add("Contract", false);
                    _itemSpriteNames.Add("Envelopemany", false);
                    _itemSpriteNames.Add("CheckBook", false);
                    _itemSpriteNames.Add("Bill", false);

                    _answerItemNames = new List<string>() { "Chair", "Fireplace", "Sofa", "BottomDrawer" };
                    _answerHitCount = 0;
                    _maxAnswerCount = 4;
                    break;

                case 2:
                    _itemSpriteNames = new Dictionary<string, bool>();
                    _itemSpriteNames.Add("JekyllNote", false);
                    _itemSpriteNames.Add("SaltBag", false);
                    _itemSpriteNames.Add("Bottles", false);

                    _answerItemNames = new List<string>() { "BookStand", "Table", "LeftLabTable" };
                    _answerHitCount = 0;
                    _maxAnswerCount = 3;
                    break;
            }
        }

        private void InitializeSearchItemMinigame() {
            _blockAnyAction = false;

            InitializeItemImages();

            // Hides the top panel, which is hidden again after the round is cleared.
            UIManager.HideUiElement("SearchItem_Top", "Minigame");
            _variableContollerTree.SendEvent("ResetItem");

            for (int i = 0; i < _itemSpriteNames.Count; i++) {
                // Resets each found flag by key taken from the enumerated entries.
                _itemSpriteNames[_itemSpriteNames.ElementAt(i).Key] = false;
            }

            _answerHitCount = 0;

            _guidePopup.SetActive(true);

            if ( !_isRegisteredXBoxController ) {
                _isRegisteredXBoxController = true;
                XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            }

            // Focus is refreshed on every reset even when the dialog was already registered, so
            // the start button regains focus on a retry.
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            XBoxController.instance.isUIAxisMove = true;
        }

        private void InitializeItemImages() {
            for (int i=0; i<MAX_ITEM_COUNT; i++) {
                // Dims every slot, including hidden ones, to 0.6 alpha almost instantly; found
                // items later fade back to 1.0.
                _itemImages[i].DOFade(0.6f, 0.05f);            
            }
        }

        /// <summary>
        /// Bound to the start button in Bind; the manager tree runs only from here until time-up
        /// disables it.
        /// </summary>
        private void StartSearchItemMinigame() {
            _guidePopup.SetActive(false);
            _managerBehaviorTree.EnableBehavior();
            
            RegisterTriggerItem();

            XBoxController.instance.isUIAxisMove = false;
        }

        private void SetItemSprite() {
            for (int i = 0; i < MAX_ITEM_COUNT; i++ ) {
                // With fewer items than slots the extra slots are hidden, e.g. round 2 has 3
                // items, so slot index 3 is turned off.
                if (i > _itemSpriteNames.Count - 1) {
                    _itemImages[i].gameObject.SetActive(false);
                }
                else {
                    _itemImages[i].gameObject.SetActive(true);
                    _itemImages[i].sprite = ResourceManager.GetSpriteByGDEKey(
                        string.Format("Sprite_UI_StoryIllust_{0}", _itemSpriteNames.ElementAt(i).Key), ResourceManager.CacheLifeTime.None);
                }
            }
        }

        private void UseHint(int usedHintNumber) {
            _managerBehaviorTree.SendEvent("UseHint");
        }
    }
}
