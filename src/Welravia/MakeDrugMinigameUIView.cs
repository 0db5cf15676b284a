/*
 * Runs a memory minigame in which a five-ingredient recipe is shown, hidden, and then has to be
 * rebuilt in order by dropping ingredient images onto a cylinder. A StartMinigameCommand for the
 * MakeDrug category sets up the round and registers gamepad handling, and the start button in the
 * guide popup reveals the board and runs the show-then-hide sequence. Touch drags (OnDragStart,
 * OnDrag, OnDragEnd) and pad moves (MoveDirection, MoveEnd, the D-pad cases) both end in
 * CheckRecipeAnswerAndPlayDirection. That method starts either the fill or the failure animation.
 * _blockAnyTouch, the QuickDrag enable state and _recipeAnswers are shared by every input path and
 * are reset by InitializeMakeDrugMinigame.
 */
#region Using Clauses

using DG.Tweening;
using GameDataEditor;
using HedgehogTeam.EasyTouch;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;

#endregion Using Clauses

namespace Welravia
{
    public class MakeDrugMinigameUIView : MakeDrugMinigameUIViewBase
    {
        #region CONST_FIELDS

        /// <summary>
        /// Message keys are built as "MinigameMessage_" plus this base plus an offset. For example,
        /// minigame 1 gives 52 for the recipe prompt, 49 on success and 51 on a wrong pick.
        /// </summary>
        private const int BASE_MINIGAME_MESSAGE_NUMBER = 49;
        private const float IMAGE_FADE_TIME = 1.5f;
        private const float FILL_LIQUID_TIME = 1.5f;
        /// <summary>
        /// GetRecipeAnswer reads exactly this many names from a recipe entry, and the recipe
        /// images, the answer indexes 0 and 4, and the fill steps all assume it.
        /// </summary>
        private const int MAX_RECIPE_COUNT = 5;
        /// <summary>
        /// The ingredients form a grid of two rows of four, which FindItemByPad relies on when it
        /// steps by 1 across and by 4 between rows.
        /// </summary>
        private const int MAX_INGREDIENT_COUNT = 8;

        #endregion CONST_FIELDS

        #region FIELDS

        private StringBuilder _sb;
        private GameObject _guidePopup;
        private TextMeshProUGUI _startButtonText;
        private Button _startButton;
        private TextMeshProUGUI _guideText;

        private GameObject _recipeBoard;
        private Image[] _recipeAnswerImges;

        private Image[] _ingredientImages;
        private QuickDrag[] _ingredientQuickDrags;
        /// <summary>
        /// Drop slots named Pos1..Pos8, so slot index i is the object Pos{i+1}.
        /// </summary>
        private Transform[] _ingredientPositions;

        private Image _liquidImage;
        private RectTransform _liquidRectTransform;

        private Camera _uiCamera;
        private List<RaycastResult> _hitResults;
        /// <summary>
        /// Local position of the touched ingredient, put back after every drag ends, whether or not
        /// it hit the cylinder.
        /// </summary>
        private Vector3 _startPos;

        /// <summary>
        /// One comma-separated list of ingredient object names per minigame number, indexed by
        /// number minus one.
        /// </summary>
        public List<string> recipeAnswer;
        /// <summary>
        /// Seconds the recipe stays fully visible, counted in whole seconds by HideRecipe's loop.
        /// </summary>
        public float hideRecipeTime = 2.0f;

        /// <summary>
        /// Ingredient currently selected for gamepad dragging; null means no pad selection.
        /// </summary>
        private Transform _draggedByPad;
        /// <summary>
        /// World position of the pad-selected item, restored after each drop or D-pad change.
        /// </summary>
        private Vector3 _startPosByPad;
        /// <summary>
        /// Slot index (0–7) of the pad selection, not ingredient index.
        /// </summary>
        private int randomItemIndexByPad;
        /// <summary>
        /// Indexed by slot after shuffling, so D-pad navigation moves over screen positions rather
        /// than over ingredient numbers.
        /// </summary>
        private Transform[] _dragableItems = new Transform[MAX_INGREDIENT_COUNT];

        private Color _purpleLiquidColor = new Color(1.0f, 161.0f / 255.0f, 242.0f / 255.0f, 1.0f);
        private Color _greenLiquidColor = new Color(89.0f / 255.0f, 196.0f / 255.0f, 72.0f / 255.0f, 1.0f);
        private Color _redLiquidColor = new Color(1.0f, 72.0f / 255.0f, 41.0f / 255.0f, 1.0f);

        /// <summary>
        /// Seconds for the round timer; only a positive value starts a timer.
        /// </summary>
        private float _timer;
        private int _minigameNumber;
        private Dictionary<string, string> _ingredientsSpriteNames;

        /// <summary>
        /// Recipe names mapped to whether each has been dropped correctly yet; the first false
        /// entry is the one expected next.
        /// </summary>
        private Dictionary<string, bool> _recipeAnswers;

        /// <summary>
        /// Number of correct picks so far, used as the index of the next recipe image to reveal.
        /// </summary>
        private int _answerHitCount;
        private bool _isDrugMinigameStart;
        /// <summary>
        /// Set on a wrong pick, on time-up and after the last answer; every input path checks it
        /// before dropping.
        /// </summary>
        private bool _blockAnyTouch;

        #endregion FIELDS

        #region INITIALIZERS

        protected override void Awake()
        {
            base.Awake();

            // Reused to build the child paths below without allocating a new builder per lookup.
            _sb = new StringBuilder();

            _guidePopup = uiContainer.transform.Find("StartGuidePopup").gameObject;
            _startButton = _guidePopup.transform.Find("ButtonStart").GetComponent<Button>();
            _startButtonText = _startButton.transform.Find("TextStart").GetComponent<TextMeshProUGUI>();
            _guideText = _guidePopup.transform.Find("TextGuide").GetComponent<TextMeshProUGUI>();

            _recipeBoard = uiContainer.transform.Find("PnlRecipeBoard").gameObject;

            _recipeAnswerImges = new Image[MAX_RECIPE_COUNT];
            for (int i = 0; i < MAX_RECIPE_COUNT; ++i)
            {
                // Recipe images are children ImageRecipe0..ImageRecipe4 under PnlRecipe.
                _sb.Clear().Append("PnlRecipe/ImageRecipe").Append(i);
                _recipeAnswerImges[i] = _recipeBoard.transform.Find(_sb.ToString()).GetComponent<Image>();
            }

            _ingredientImages = new Image[MAX_INGREDIENT_COUNT];
            _ingredientPositions = new Transform[MAX_INGREDIENT_COUNT];
            _ingredientQuickDrags = new QuickDrag[MAX_INGREDIENT_COUNT];
            for (int i = 0; i < MAX_INGREDIENT_COUNT; ++i)
            {
                _sb.Clear().Append("PnlCylinderBoard/ImageIngredient").Append(i);
                _ingredientImages[i] = _recipeBoard.transform.Find(_sb.ToString()).GetComponent<Image>();
                _ingredientQuickDrags[i] = _ingredientImages[i].transform.GetComponent<QuickDrag>();
                // Position objects are numbered from 1 while ingredient images start at 0.
                _sb.Clear().Append("PnlCylinderBoard/Pos").Append(i + 1);
                _ingredientPositions[i] = _recipeBoard.transform.Find(_sb.ToString());
            }

            _liquidImage = _recipeBoard.transform.Find("PnlCylinderBoard/ImageCylinder/ImageLiquid").GetComponent<Image>();
            _liquidRectTransform = _liquidImage.transform.GetComponent<RectTransform>();

            _hitResults = new List<RaycastResult>();
            _uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

            // Keys are ingredient object names, so a recipe entry has to use these names both for
            // sprite lookup and for matching the dropped object's name.
            _ingredientsSpriteNames = new Dictionary<string, string>();
            _ingredientsSpriteNames.Add("ImageIngredient0", "Sprite_UI_StoryIllust_SaltBag");
            _ingredientsSpriteNames.Add("ImageIngredient1", "Sprite_MakeDrug_1");
            _ingredientsSpriteNames.Add("ImageIngredient2", "Sprite_MakeDrug_2");
            _ingredientsSpriteNames.Add("ImageIngredient3", "Sprite_MakeDrug_3");
            _ingredientsSpriteNames.Add("ImageIngredient4", "Sprite_MakeDrug_4");
            _ingredientsSpriteNames.Add("ImageIngredient5", "Sprite_MakeDrug_5");
            _ingredientsSpriteNames.Add("ImageIngredient6", "Sprite_MakeDrug_6");
            _ingredientsSpriteNames.Add("ImageIngredient7", "Sprite_UI_StoryIllust_Bottles");

            _recipeAnswers = new Dictionary<string, bool>();

            _isDrugMinigameStart = false;
            _blockAnyTouch = false;
        }

        public override void Bind()
        {
            base.Bind();

            // The guide popup's start button is the only trigger for revealing the board and the
            // recipe.
            this.BindButtonToHandler(_startButton, StartMakeDrugMinigame);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            // Only MakeDrug start commands reach this view; other categories are filtered out.
            this.OnEvent<StartMinigameCommand>()
                .Where(cmd => cmd.MinigameCategory == MinigameCategory.MakeDrug)
                .Subscribe(SetMakeDrugMinigame)
                .DisposeWith(this);
            // Time-up is ignored unless a round is running, and it only blocks further drops.
            this.OnEvent<MinigameTimeupEvent>()
                .Where(_ => _isDrugMinigameStart)
                .Subscribe(_ =>
                {
                    _blockAnyTouch = true;
                })
                .DisposeWith(this);
            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ =>
                {
                    Localize();
                }).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            Localize();
        }

        #endregion INITIALIZERS

        #region CONTROLL_DIALOG

        /// <summary>
        /// Gamepad handler registered while a round runs. A-button presses and D-pad presses are
        /// handled only when a pad selection exists, the board is visible and input isn't blocked.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            switch (controllNumber)
            {
                case XBoxControll.ChangeFocus:
                    {
                        GUIRefocus.SetGUIFocus(_startButton.gameObject);
                        return false;
                    }

                case XBoxControll.PressAButton:
                    {
                        if (_blockAnyTouch == true)
                            return true;

                        // Returns false when MoveEnd couldn't act, so the press can fall through
                        // to other dialogs, for example the start button.
                        if (MoveEnd())
                            return true;

                        return false;
                    }

                case XBoxControll.DPadLeft:
                    {
                        if (_blockAnyTouch == true)
                            return true;
                        if (_draggedByPad == null)
                            return true;
                        if (_recipeBoard.activeSelf == false)
                            return true;
                        // The current item is put back before switching, so a half-moved item
                        // never stays out of place.
                        _draggedByPad.position = _startPosByPad;
                        SelectItemByPad(FindItemByPad(-1, 0));
                        return true;
                    }

                case XBoxControll.DPadRight:
                    {
                        if (_blockAnyTouch == true)
                            return true;
                        if (_draggedByPad == null)
                            return true;
                        if (_recipeBoard.activeSelf == false)
                            return true;
                        _draggedByPad.position = _startPosByPad;
                        SelectItemByPad(FindItemByPad(1, 0));
                        return true;
                    }

                case XBoxControll.DPadUp:
                    {
                        if (_blockAnyTouch == true)
                            return true;
                        if (_draggedByPad == null)
                            return true;
                        if (_recipeBoard.activeSelf == false)
                            return true;
                        _draggedByPad.position = _startPosByPad;
                        SelectItemByPad(FindItemByPad(0, 1));
                        return true;
                    }

                case XBoxControll.DPadDown:
                    {
                        if (_blockAnyTouch == true)
                            return true;
                        if (_draggedByPad == null)
                            return true;
                        if (_recipeBoard.activeSelf == false)
                            return true;
                        _draggedByPad.position = _startPosByPad;
                        SelectItemByPad(FindItemByPad(0, -1));
                        return true;
                    }
            }
            // 어쨌든 대답 해줬으면 True, 그렇지 않으면 False. True가 리턴 되는 여부에 따라
            // 다른 FocusControlDialog의 OnControllDialog 함수 콜 여부 결정됨.
            return false; // Continue or Stop searching To AnswerDialog.
        }

        #endregion CONTROLL_DIALOG

        private void Localize()
        {
            _guideText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_MakeDrugGame_GuideText);
            _startButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_vStart);
        }

        private void SetMakeDrugMinigame(StartMinigameCommand cmd)
        {
            // Player movement stays locked until the last correct answer releases it in
            // PlayCorrectAnswerDirection.
            BasePlayer.ForceBlockControl = true;
            _isDrugMinigameStart = true;
            _timer = cmd.Timer;
            _minigameNumber = cmd.MinigameNumber;
            // A failed round is reset through this same method, so a retry reshuffles and re-hides
            // everything without reloading the recipe.
            MinigameUIView.CallbackBetweenFadeWhenMinigameFail = InitializeMakeDrugMinigame;
            // Runs before the new recipe is loaded, so on the first call it resets whatever
            // dictionary is still there; GetRecipeAnswer then replaces it with all-false entries.
            InitializeMakeDrugMinigame();
            _recipeAnswers = GetRecipeAnswer();
            SetRecipeAnswerSprite();
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            // Stick input goes to MoveDirection for free movement of the pad-selected item.
            XBoxController.instance.directionCallback = MoveDirection;
            XBoxController.instance.isUIAllDirectionMove = true;
        }

        private void InitializeMakeDrugMinigame()
        {
            _blockAnyTouch = false;
            // ElementAt re-enumerates for each index, so writing through the indexer between calls
            // does not disturb an open enumeration.
            for (int i = 0; i < _recipeAnswers.Count; ++i)
            {
                _recipeAnswers[_recipeAnswers.ElementAt(i).Key] = false;
            }
            _answerHitCount = 0;
            EasyTouch.SetUICompatibily(true);
            // Shuffling also resets the pad selection to slot 0.
            SetRandomPosition();
            InitializeImages();
            SetQuickDragActive(true);
            _guidePopup.SetActive(true);
            // The board stays hidden until the start button is pressed.
            _recipeBoard.SetActive(false);
            if (XBoxController.instance.isUIAllDirectionMove == true)
            {
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        private void StartMakeDrugMinigame()
        {
            _guidePopup.SetActive(false);
            _recipeBoard.SetActive(true);

            StartCoroutine(HideRecipe());
            // Focus is cleared so the A button no longer targets the now-hidden start button and
            // reaches MoveEnd instead.
            GUIRefocus.SetGUIFocus(null);
        }

        /// <summary>
        /// Sequence: prompt message, 2 s pause, recipe fades in, ready sound, hold, recipe fades
        /// out while the ingredients fade in, then input and the timer start.
        /// </summary>
        private IEnumerator HideRecipe()
        {
            this.Publish(new MinigameMessageCommand { Message = string.Format("MinigameMessage_{0}", BASE_MINIGAME_MESSAGE_NUMBER + (_minigameNumber + 2)) });

            yield return new WaitForSeconds(2.0f);

            for (int i = 0; i < MAX_RECIPE_COUNT; ++i)
            {
                // Recipe images start fully transparent from InitializeImages, so this fades them
                // in over 1.5 s.
                _recipeAnswerImges[i].DOFade(1.0f, IMAGE_FADE_TIME);
            }

            yield return new WaitForSeconds(IMAGE_FADE_TIME);
            // The counter starts at 1 and increases until it passes hideRecipeTime. With the
            // default 2.0 it waits at 1 and at 2, which is two seconds; 2.5 also waits two
            // seconds, and any value below 1 skips the hold.
            float oneSec = 1.0f;
            this.Publish(new PlayUIEffectSoundCommand { SoundName = "Minigame_ReadySound_04" });
            while (oneSec <= hideRecipeTime)
            {
                oneSec += 1.0f;
                yield return new WaitForSeconds(1.0f);
            }

            // The recipe fading out and the ingredients fading in run at the same time over the
            // same 1.5 s.
            for (int i = 0; i < MAX_RECIPE_COUNT; ++i)
            {
                _recipeAnswerImges[i].DOFade(0.0f, IMAGE_FADE_TIME);
            }

            for (int i = 0; i < MAX_INGREDIENT_COUNT; ++i)
            {
                _ingredientImages[i].DOFade(1.0f, IMAGE_FADE_TIME);
            }

            yield return new WaitForSeconds(IMAGE_FADE_TIME);
            // Toggled off only after the ingredients are fully visible, and set back on by
            // InitializeMakeDrugMinigame and after the last answer.
            EasyTouch.SetUICompatibily(false);
            if (_timer > 0.0f)
            {
                this.Publish(new SetMinigameTimerCommand
                {
                    Time = _timer
                });
            }
        }

        /// <summary>
        /// Resets the visuals to the start of a round: recipe and ingredients transparent, liquid
        /// transparent white, cylinder fill height back to 151.
        /// </summary>
        private void InitializeImages()
        {
            for (int i = 0; i < MAX_RECIPE_COUNT; ++i)
            {
                SetImageAlpha(_recipeAnswerImges[i], 0.0f);
            }

            for (int i = 0; i < MAX_INGREDIENT_COUNT; ++i)
            {
                SetImageAlpha(_ingredientImages[i], 0.0f);
            }

            _liquidImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            var size = _liquidRectTransform.GetSize();
            size.y = 151.0f;
            _liquidRectTransform.SetSize(size);
        }

        /// <summary>
        /// Image.color returns a Color struct, so the alpha is changed on a copy and written back.
        /// </summary>
        private void SetImageAlpha(Image img, float alphaValue)
        {
            var color = img.color;
            color.a = alphaValue;
            img.color = color;
        }

        /// <summary>
        /// Recipe image i shows the sprite of the i-th recipe entry, in the dictionary's
        /// enumeration order.
        /// </summary>
        private void SetRecipeAnswerSprite()
        {
            for (int i = 0; i < MAX_RECIPE_COUNT; ++i)
            {
                try
                {
                    string spritePath = string.Empty;
                    // An unknown name leaves spritePath null, which the sprite lookup is expected
                    // to reject with the exception caught below.
                    _ingredientsSpriteNames.TryGetValue(_recipeAnswers.ElementAt(i).Key, out spritePath);
                    _recipeAnswerImges[i].sprite = ResourceManager.GetSpriteByGDEKey(spritePath, ResourceManager.CacheLifeTime.Scene);
                }
                catch (System.ArgumentNullException)
                {
                    Debug.LogError("Key is wrong. Check recipe answers");
                }
            }
        }

        /// <summary>
        /// Gives each ingredient a distinct random slot. Sorting 0..7 by random keys yields a
        /// permutation, and Take(8) keeps all of it. For example, if randomPosition[0] is 5,
        /// ingredient 0 moves to Pos6 and becomes _dragableItems[5].
        /// </summary>
        private void SetRandomPosition()
        {
            System.Random rand = new System.Random();
            List<int> randomPosition = Enumerable.Range(0, MAX_INGREDIENT_COUNT)
                .OrderBy(i => rand.Next())
                .Take(MAX_INGREDIENT_COUNT)
                .ToList();

            for (int i = 0; i < MAX_INGREDIENT_COUNT; ++i)
            {
                _ingredientImages[i].transform.localPosition = _ingredientPositions[randomPosition[i]].localPosition;
                _dragableItems[randomPosition[i]] = _ingredientImages[i].transform;
            }

            // Pad navigation always begins at slot 0, whichever ingredient landed there.
            randomItemIndexByPad = 0;
            SelectItemByPad(_dragableItems[randomItemIndexByPad]);
        }

        /// <summary>
        /// Splits the entry for the current minigame number on commas and keeps the first five
        /// names, each marked not yet found. Fewer than five names, or a repeated name, makes this
        /// throw.
        /// </summary>
        private Dictionary<string, bool> GetRecipeAnswer()
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            string[] recipeAnswers = recipeAnswer[_minigameNumber - 1].Split(new char[] { ',' });
            for (int i = 0; i < MAX_RECIPE_COUNT; ++i)
            {
                result.Add(recipeAnswers[i], false);
            }
            return result;
        }

        private void CheckRecipeAnswerAndPlayDirection(string pickedObjectName)
        {
            string answerToCheck;

            // Answers must come in recipe order. When every entry is already true, the default
            // pair has a null key, so any pick counts as wrong.
            var pendingAnswer = _recipeAnswers.Where(answer => !answer.Value).FirstOrDefault();
            answerToCheck = pendingAnswer.Key;

            this.Publish(new PlayUIEffectSoundCommand { SoundName = "Button1_02" });
            if (string.Equals(pickedObjectName, answerToCheck))
            {
                _recipeAnswers[answerToCheck] = true;
                // Passes whether the pick is the first recipe entry (index 0) and whether it is
                // the last (index 4), which choose the fade-in and the finishing branch.
                StartCoroutine(PlayCorrectAnswerDirection(
                    string.Equals(pickedObjectName, _recipeAnswers.ElementAt(0).Key),
                    string.Equals(pickedObjectName, _recipeAnswers.ElementAt(MAX_RECIPE_COUNT - 1).Key))
                    );
            }
            else
            {
                StartCoroutine(PlayWrongAnswerDirection());
            }
        }

        /// <summary>
        /// Reveals the next recipe image, then either fades the liquid in (first answer) or grows
        /// it by 80 units (later answers). Dragging is turned back on only when the animation ends,
        /// so picks cannot overlap.
        /// </summary>
        private IEnumerator PlayCorrectAnswerDirection(bool isFirstAnswer = false, bool isLastAnswer = false)
        {
            _recipeAnswerImges[_answerHitCount].DOFade(1.0f, FILL_LIQUID_TIME).SetAutoKill();
            ++_answerHitCount;
            if (isFirstAnswer == true)
            {
                // The liquid is transparent until the first correct answer, so this answer fades
                // it in without changing its height.
                yield return _liquidImage.DOFade(1.0f, FILL_LIQUID_TIME).SetAutoKill().WaitForCompletion();
                SetQuickDragActive(true);
            }
            else
            {
                var curSize = _liquidRectTransform.GetSize();
                // With five answers the height goes 151 → 231 → 311 → 391 → 471 over the four
                // later picks.
                _liquidRectTransform.DOSizeDelta(new Vector2(curSize.x, curSize.y + 80.0f), FILL_LIQUID_TIME, true);

                if (isLastAnswer == true)
                {
                    this.Publish(new MinigameMessageCommand { Message = string.Format("MinigameMessage_{0}", BASE_MINIGAME_MESSAGE_NUMBER + (_minigameNumber - 1)) });
                    Color targetColor = Color.white;
                    // Minigame 1 turns green and 2 turns purple; any other number leaves the
                    // liquid white.
                    switch (_minigameNumber)
                    {
                        case 1:
                            targetColor = _greenLiquidColor;
                            break;

                        case 2:
                            targetColor = _purpleLiquidColor;
                            break;
                    }
                    _liquidImage.DOColor(targetColor, FILL_LIQUID_TIME);
                    this.Publish(new MinigameSuccessEvent { });
                    if (_minigameNumber == 1)
                    {
                        this.Publish(new PlayUIEffectSoundCommand { SoundName = "Medicine_Success_04" });
                    }
                    else if (_minigameNumber == 2)
                    {
                        this.Publish(new PlayUIEffectSoundCommand { SoundName = "Medicine_Fail_01" });
                    }
                    yield return new WaitForSeconds(1.0f);
                    // After a one-second pause the round is marked over and player control is
                    // released, before the board is hidden.
                    _isDrugMinigameStart = false;
                    EasyTouch.SetUICompatibily(true);
                    BasePlayer.ForceBlockControl = false;
                }

                yield return new WaitForSeconds(FILL_LIQUID_TIME);
                if (isLastAnswer == true)
                {
                    _recipeBoard.SetActive(false);
                }

                SetQuickDragActive(true);
                // Waits one frame before blocking input and detaching the gamepad handlers, then
                // reports the finish.
                yield return null;
                if (isLastAnswer == true)
                {
                    _blockAnyTouch = true;
                    if (XBoxController.instance != null)
                    {
                        XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                        XBoxController.instance.Controll(XBoxControll.ChangeFocus);
                        XBoxController.instance.directionCallback = null;
                        XBoxController.instance.isUIAllDirectionMove = false;
                    }
                    this.Publish(new FinishMinigameCommand { });
                }
            }
        }

        /// <summary>
        /// Blocks input and publishes the failure with message offset 2, then turns the liquid red.
        /// Dragging stays disabled here; InitializeMakeDrugMinigame, set as the fail callback, is
        /// what re-enables it.
        /// </summary>
        private IEnumerator PlayWrongAnswerDirection()
        {
            _blockAnyTouch = true;
            this.Publish(new MinigameOverEvent
            {
                MinigameMessageKey = string.Format("MinigameMessage_{0}", BASE_MINIGAME_MESSAGE_NUMBER + 2),
            });
            yield return _liquidImage.DOColor(_redLiquidColor, FILL_LIQUID_TIME).WaitForCompletion();
            this.Publish(new PlayUIEffectSoundCommand { SoundName = "Medicine_Fail_02" });
        }

        private void SetQuickDragActive(bool active)
        {
            for (int i = 0; i < MAX_INGREDIENT_COUNT; ++i)
            {
                _ingredientQuickDrags[i].enabled = active;
            }
        }

        /// <summary>
        /// EasyTouch gesture callback; it records the start position so OnDragEnd can snap the item
        /// back.
        /// </summary>
        public void OnDragStart(Gesture gesture)
        {
            _hitResults.Clear();
            _startPos = gesture.pickedUIElement.transform.localPosition;
        }

        public void OnDrag(Gesture gesture)
        {
            // Converts the screen touch to a world point through the UI camera and keeps the
            // element's own z, so its depth does not change.
            var pos = _uiCamera.ScreenToWorldPoint(gesture.position);
            gesture.pickedUIElement.transform.position = new Vector3(pos.x, pos.y, gesture.pickedUIElement.transform.position.z);
        }

        public void OnDragEnd(Gesture gesture)
        {
            PointerEventData pointData = new PointerEventData(EventSystem.current);
            pointData.position = gesture.position;
            EventSystem.current.RaycastAll(pointData, _hitResults);

            // A drop counts only if some UI element under the release point has "ImageCylinder" in
            // its name.
            if (_hitResults.Select(hit => hit.gameObject.name)
                .Where(name => name.Contains("ImageCylinder"))
                .FirstOrDefault() != null)
            {
                if (_blockAnyTouch == true)
                {
                    return;
                }
                // Dragging is disabled before the answer is checked, so no second drop starts
                // while an animation runs.
                SetQuickDragActive(false);
                CheckRecipeAnswerAndPlayDirection(gesture.pickedUIElement.name);
            }
            gesture.pickedUIElement.transform.localPosition = _startPos;
        }

        /// <summary>
        /// Stick input moves the selected item by a fifth of the axis value in world units; a
        /// full-right stick (1, 0) moves it 0.2 units. The move is skipped if the new point would
        /// leave the screen.
        /// </summary>
        private void MoveDirection(float x, float y)
        {
            if (_draggedByPad == null)
                return;
            if (_blockAnyTouch == true)
                return;
            if (_recipeBoard.activeSelf == false)
                return;
            _hitResults.Clear();

            var pos = _draggedByPad.position;
            var dragTo = new Vector3(pos.x + x / 5.0f, pos.y + y / 5.0f, pos.z);

            var distance = _uiCamera.WorldToScreenPoint(dragTo);
            // Screen coordinates are truncated to int and must lie within 0..Screen.width and
            // 0..Screen.height inclusive.
            if (0 <= (int)distance.x && (int)distance.x <= Screen.width)
            {
                if (0 <= (int)distance.y && (int)distance.y <= Screen.height)
                    _draggedByPad.position = dragTo;
            }
        }

        /// <summary>
        /// Pad equivalent of OnDragEnd: it raycasts at the selected item's screen position and
        /// checks it as a drop. It returns true when it handled the press, even if the drop missed.
        /// </summary>
        public bool MoveEnd()
        {
            if (_draggedByPad == null)
                return false;
            if (_blockAnyTouch == true)
                return false;
            if (_recipeBoard.activeSelf == false)
                return false;

            PointerEventData pointData = new PointerEventData(EventSystem.current);

            var screenPos = _uiCamera.WorldToScreenPoint(_draggedByPad.position);
            pointData.position = new Vector2(screenPos.x, screenPos.y);
            EventSystem.current.RaycastAll(pointData, _hitResults);

            if (_hitResults.Select(hit => hit.gameObject.name)
                .Where(name => name.Contains("ImageCylinder"))
                .FirstOrDefault() != null)
            {
                if (_blockAnyTouch == true)
                {
                    return true;
                }
                SetQuickDragActive(false);
                CheckRecipeAnswerAndPlayDirection(_draggedByPad.name);
            }

            // The item goes back to its start whether or not it hit the cylinder.
            _draggedByPad.position = _startPosByPad;
            return true;
        }

        /// <summary>
        /// Accepts null and then just clears the selection. Otherwise it records the item's world
        /// position for later restores and restarts its DOTweenAnimation if one exists.
        /// </summary>
        private void SelectItemByPad(Transform targetTransform)
        {
            _draggedByPad = targetTransform;

            if (targetTransform == null) return;

            _startPosByPad = targetTransform.position;

            var tween = targetTransform.GetComponent<DOTweenAnimation>();
            if (tween == null)
                return;

            tween.DORestart(false);
        }

        /// <summary>
        /// Treats slots as a two-row grid with 0–3 in one row and 4–7 in the other. Steps stop at
        /// row edges instead of wrapping. For example, from slot 2, right gives 3, right again
        /// stays at 3, and down gives 7.
        /// </summary>
        private Transform FindItemByPad(int horizontal, int vertical)
        {
            int index = randomItemIndexByPad;

            if (horizontal < 0)
            {
                switch (index)
                {
                    case 0:
                    case 4:
                        break;

                    default:
                        --index;
                        break;
                }
            }
            else if (horizontal > 0)
            {
                if (index != 3 && index != 7)
                {
                    ++index;
                }
            }

            // A negative vertical value moves from the 0–3 row to the 4–7 row, and a positive one
            // moves back.
            if (vertical < 0)
            {
                if (index < 4)
                {
                    index += 4;
                }
            }
            else if (vertical > 0)
            {
                if (index >= 4)
                {
                    index -= 4;
                }
            }

            randomItemIndexByPad = index;
            return _dragableItems[index];
        }
    }
}
