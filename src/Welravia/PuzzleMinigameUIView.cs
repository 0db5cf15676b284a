/*
 * Runs a drag-and-drop picture matching minigame. A StartMinigameCommand for the Puzzle category
 * resets the board and shows a guide popup, and the start button then reveals the board and starts
 * the timer. The player drops one of four shuffled images onto the question image, either by touch
 * drag through EasyTouch gestures or by moving a gamepad-selected image with the direction
 * callback and confirming with A. Both input paths end in the same raycast test, which starts
 * either the success coroutine or the fail coroutine. The _blockAnyTouch flag gates every input
 * handler while those coroutines run or after a timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM;
using uFrame.Kernel;
using System.Linq;
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using GameDataEditor;

namespace Welravia
{
    public class PuzzleMinigameUIView : PuzzleMinigameUIViewBase
    {
        /// <summary>
        /// Number of slot transforms (Pos1..Pos4) and also of draggable images; SetRandomPosition
        /// relies on both counts being equal to this value.
        /// </summary>
        const int MAX_RANDOM_POS_COUNT = 4;
        /// <summary>
        /// Duration handed to PlaySuccessDirection for ramping the background burn shader value
        /// from 0 toward 1.
        /// </summary>
        const float BURNING_SHADER_TIME = 4f;
        const float IMAGE_COMPARE_WAIT_TIME = 1.5f; // 정답과 오답의 비교 시간
        const float GAME_MESSAGE_WAIT_TIME = 0.5f;
        const float IMAGE_FADEOUT_TIME = 1f; // 정답 맞추기 성공시 나머지 이미지들 FadeOut되는 시간
        const float IMAGE_TWEENMOVE_TIME = 1f; // 정답 맞추기 성공시 이미지들 Move되는 시간

        /// <summary>
        /// Background Image on uiContainer; InitializeImages resets its material's _Burn_Value_1
        /// and the success coroutine animates it.
        /// </summary>
        Image _backgroundImage;
        GameObject _pnlGuidePopup;
        TextMeshProUGUI _guideText;
        Button _startButton;
        TextMeshProUGUI _startText;
        
        GameObject _gameBoard;
        Image _questionImage;
        /// <summary>
        /// Captured once in Awake so InitializeImages can put the question image back after the
        /// success tween has moved it.
        /// </summary>
        Vector3 _questionImageOriginPos;
        private Image _answerImage;
        private QuickDrag _answerQuickDrag;
        private Image _wrong0Image;
        private QuickDrag _wrong0QuickDrag;
        private Image _wrong1Image;
        private QuickDrag _wrong1QuickDrag;
        private QuickDrag _wrong2QuickDrag;
        private Image _wrong2Image;
        /// <summary>
        /// Slot anchors; each round the answer and wrong images take their localPosition in
        /// shuffled order.
        /// </summary>
        private Transform[] _randomPositions;
        private Transform _successQuestionPosition;
        private Transform _successAnswerPosition;
        private Transform _compareImagePos;
        
        private Camera _uiCamera;
        /// <summary>
        /// Image transforms in the fixed order answer, wrong0, wrong1, wrong2; the pad index walks
        /// this array, so D-pad cycling follows this order rather than the on-screen layout.
        /// </summary>
        private Transform[] _dragableItems = new Transform[4];
        /// <summary>
        /// Picked UI element for the current touch drag; it is set to null again after a missed
        /// drop or after a success or fail round.
        /// </summary>
        GameObject _itemBeingDragged;
        /// <summary>
        /// Local position at touch drag start, used to snap or tween the dragged image back.
        /// </summary>
        Vector3 _startPos;
        /// <summary>
        /// Reused result buffer for the EventSystem raycasts in OnDragEnd and MoveEnd.
        /// </summary>
        List<RaycastResult> _hitResults;
        
        // XBox용
        Transform _draggedByPad;
        /// <summary>
        /// World position (not local, unlike _startPos) of the pad-selected image at selection
        /// time.
        /// </summary>
        Vector3 _startPosByPad;
        /// <summary>
        /// Index into _dragableItems of the pad selection; it survives fail rounds so the same
        /// image is reselected.
        /// </summary>
        int randomItemIndexByPad;
        
        bool _blockAnyTouch;
        /// <summary>
        /// Set in InitializePuzzleMinigame and cleared at the end of the success coroutine; the
        /// timeout subscription only reacts while it is set.
        /// </summary>
        bool _isPuzzleMinigameStart;
        /// <summary>
        /// Tries left, taken from the command's Goal; reaching zero in PlayFailDirection publishes
        /// MinigameOverEvent.
        /// </summary>
        int _remainTryCount;
        float _timer;
        
        protected override void Awake()
        {
            base.Awake();

            // Child names here must match the prefab hierarchy; Transform.Find returns null for a
            // missing child, and the chained GetComponent or gameObject access then throws.
            _backgroundImage = uiContainer.GetComponent<Image>();
            _pnlGuidePopup = uiContainer.transform.Find("PnlGuidePopup").gameObject;
            _guideText = _pnlGuidePopup.transform.Find("TextGuide").GetComponent<TextMeshProUGUI>();
            _startButton = _pnlGuidePopup.transform.Find("ButtonStart").GetComponent<Button>();
            _startText = _startButton.transform.Find("TextStart").GetComponent<TextMeshProUGUI>();

            _gameBoard = uiContainer.transform.Find("GameBoard").gameObject;
            _questionImage = _gameBoard.transform.Find("ImageQuestion").GetComponent<Image>();
            _questionImageOriginPos = _questionImage.transform.localPosition;
            _answerImage = _gameBoard.transform.Find("ImageAnswer").GetComponent<Image>();
            _answerQuickDrag = _answerImage.transform.GetComponent<QuickDrag>();
            _wrong0Image = _gameBoard.transform.Find("ImageWrong0").GetComponent<Image>();
            _wrong0QuickDrag = _wrong0Image.transform.GetComponent<QuickDrag>();
            _wrong1Image = _gameBoard.transform.Find("ImageWrong1").GetComponent<Image>();
            _wrong1QuickDrag = _wrong1Image.transform.GetComponent<QuickDrag>();
            _wrong2Image = _gameBoard.transform.Find("ImageWrong2").GetComponent<Image>();
            _wrong2QuickDrag = _wrong2Image.transform.GetComponent<QuickDrag>();
            
            // The camera is found by object name in the scene; both input paths use it to convert
            // between screen and world space.
            _uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            _hitResults = new List<RaycastResult>();
            
            _randomPositions = new Transform[MAX_RANDOM_POS_COUNT];
            // Slots are named from 1, so index i finds child "Pos{i+1}", e.g. index 0 finds Pos1.
            for (int i = 0; i < MAX_RANDOM_POS_COUNT; i++)
            {
                _randomPositions[i] = _gameBoard.transform.Find($"Pos{i + 1}");
            }
            _successQuestionPosition = _gameBoard.transform.Find($"QuestionSuccessPos");
            _successAnswerPosition = _gameBoard.transform.Find($"AnswerSuccessPos");
            _compareImagePos = _gameBoard.transform.Find("CompareImagePos");
        }

        public override void Bind()
        {
            base.Bind();
            
            _startButton.BindButtonToHandler(this, StartPuzzleMinigame);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // 미니게임 이벤트 구독
            this.OnEvent<StartMinigameCommand>().Where(cmd => cmd.MinigameCategory == MinigameCategory.Puzzle).Subscribe(cmd =>
            {
                _timer = cmd.Timer;
                _remainTryCount = cmd.Goal;
                InitializePuzzleMinigame();
            }).DisposeWith(this);
            
            // 미니게임 타임아웃 이벤트 구독
            this.OnEvent<MinigameTimeupEvent>().Where(_ => _isPuzzleMinigameStart).Subscribe(_ =>
            {
                Debug.Log($"Timeup at PuzzleMinigame");
                _blockAnyTouch = true;
            }).DisposeWith(this);
            
            // 다국어 변경 관련 이벤트 구독
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                Localize();
            }).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            Localize();
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Registers OnControllDialog so pad buttons reach this view while it is active.
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            // Here the instance is null-checked, unlike in OnActive, so deactivation still
            // completes when no controller instance exists.
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
                // Clears the direction callback set in StartPuzzleMinigame so stick input no
                // longer moves images once the view is inactive.
                XBoxController.instance.directionCallback = null;
                XBoxController.instance.isUIAllDirectionMove = false;
            }
        }

        /// <summary>
        /// Returns true for the D-pad, Cancel and a MoveEnd that reached its raycast; it returns
        /// false for ChangeFocus, for unlisted buttons and when MoveEnd bails out, with ChangeFocus
        /// first focusing the start button.
        /// </summary>
        bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                GUIRefocus.SetGUIFocus(_startButton.gameObject);
            }
            else if (controllNumber == XBoxControll.PressAButton)
            {
                var result = MoveEnd();

                return result;
            }
            else if (controllNumber == XBoxControll.DPadLeft)
            {
                if (_blockAnyTouch)
                    return true;

                if (_draggedByPad == null)
                    return true;
                
                // Restores the current selection to its saved start position, so a partly moved
                // image does not stay adrift when the selection changes.
                _draggedByPad.position = _startPosByPad;
                
                randomItemIndexByPad--;

                // Steps backwards with wraparound, e.g. index 0 becomes 3.
                if (randomItemIndexByPad < 0)
                {
                    randomItemIndexByPad = _dragableItems.Length - 1;
                }

                SelectItemByPad(_dragableItems[randomItemIndexByPad]);

                return true;
            }
            else if (controllNumber == XBoxControll.DPadRight)
            {
                if (_blockAnyTouch)
                    return true;
                
                if (_draggedByPad == null)
                    return true;
                
                _draggedByPad.position = _startPosByPad;
                
                randomItemIndexByPad++;

                // Steps forwards with wraparound, e.g. index 3 becomes 0.
                if (randomItemIndexByPad >= _dragableItems.Length)
                {
                    randomItemIndexByPad = 0;
                }

                SelectItemByPad(_dragableItems[randomItemIndexByPad]);

                return true;
            }                
            else if (controllNumber == XBoxControll.Cancel)
            {
                // Cancel is consumed and does nothing, so it cannot back out of the minigame from
                // here.
                return true;
            }

            return false;
        }

        void Localize()
        {
            _guideText.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PuzzleGame_GuideText);
            _startText.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_vStart);
        }

        void StartPuzzleMinigame()
        {
            _pnlGuidePopup.SetActive(false);
            _gameBoard.SetActive(true);
            
            // A timer of zero or less publishes no timer command, so the round runs untimed.
            if (_timer > 0)
            {
                this.Publish(new SetMinigameTimerCommand()
                {
                    Time = _timer
                });
            }

            // XBOX
            XBoxController.instance.directionCallback = MoveDirection;
            // From here the controller's direction input calls MoveDirection, and GUI focus is
            // cleared so the start button no longer holds it once the board is shown.
            XBoxController.instance.isUIAllDirectionMove = true;
            GUIRefocus.SetGUIFocus(null);
        }

        /// <summary>
        /// Resets state for a round and shows the guide popup; it is also handed to MinigameUIView
        /// as the fail fade callback.
        /// </summary>
        void InitializePuzzleMinigame()
        {
            Debug.Log("Init Puzzle Minigame");
            
            _gameBoard.SetActive(false);
            _pnlGuidePopup.SetActive(true);
            _isPuzzleMinigameStart = true;
            _blockAnyTouch = false;
            
            MinigameUIView.CallbackBetweenFadeWhenMinigameFail = InitializePuzzleMinigame;
            
            // Re-enables the QuickDrag components that a drop on the question image disabled.
            SetQuickDragActive(true);
            
            SetPlayerForceBlockControl(true);
            InitializeImages();
            ExecuteShow();
            
            // EasyTouch UI compatibility stays off during the game; only PlaySuccessDirection
            // turns it back on.
            EasyTouch.SetUICompatibily(false);
            
            GUIRefocus.SetGUIFocus(_startButton.gameObject);
        }

        void InitializeImages()
        {
            // 배경 이미지의 Shader 초기화
            _backgroundImage.material.SetFloat("_Burn_Value_1", 0f);
            
            // 타겟이 아니면 다 깨끗하게 알파값 돌리기
            _wrong0Image.color = new Color(_wrong0Image.color.r, _wrong0Image.color.g, _wrong0Image.color.b, 1);
            _wrong1Image.color = new Color(_wrong1Image.color.r, _wrong1Image.color.g, _wrong1Image.color.b, 1);
            _wrong2Image.color = new Color(_wrong2Image.color.r, _wrong2Image.color.g, _wrong2Image.color.b, 1);
            
            // 질문 이미지의 위치 조정
            _questionImage.transform.localPosition = _questionImageOriginPos;
            
            // Position 조정
            SetRandomPosition();
        }

        void SetPlayerForceBlockControl(bool shouldBlock)
        {
            BasePlayer.ForceBlockControl = shouldBlock;
            if (shouldBlock)
                MMTools.Player.StopMove();
        }
        
        /// <summary>
        /// Shuffles the slots by ordering 0..3 by random keys, e.g. [2,0,3,1] puts the answer at
        /// Pos3, wrong0 at Pos1, wrong1 at Pos4 and wrong2 at Pos2; Take keeps all four.
        /// </summary>
        void SetRandomPosition()
        {
            var rand = new System.Random();
            var randomIdxArray = Enumerable.Range (0, MAX_RANDOM_POS_COUNT).OrderBy(i => rand.Next()).Take(MAX_RANDOM_POS_COUNT).ToList();
            _answerImage.transform.localPosition = _randomPositions[randomIdxArray[0]].localPosition;
            _wrong0Image.transform.localPosition = _randomPositions[randomIdxArray[1]].localPosition;
            _wrong1Image.transform.localPosition = _randomPositions[randomIdxArray[2]].localPosition;
            _wrong2Image.transform.localPosition = _randomPositions[randomIdxArray[3]].localPosition;
            
            // Refilled in fixed order, so index 0 is the answer wherever it was placed.
            _dragableItems[0] = _answerImage.transform;
            _dragableItems[1] = _wrong0Image.transform;
            _dragableItems[2] = _wrong1Image.transform;
            _dragableItems[3] = _wrong2Image.transform;

            // The int overload of UnityEngine Random.Range excludes the max, giving 0..3; the pad
            // starts on a random image whose start position is recorded after the shuffle has been
            // applied.
            randomItemIndexByPad = Random.Range(0, MAX_RANDOM_POS_COUNT);
            SelectItemByPad(_dragableItems[randomItemIndexByPad]);
        }

        IEnumerator PlaySuccessDirection(float duration)
        {
            Debug.Log($"success");
            // Clearing both drag references stops the drag and pad handlers from acting on an
            // image during the success sequence.
            _blockAnyTouch = true;
            _itemBeingDragged = null;
            _draggedByPad = null;
            
            float _burnValue = 0f;
            float elapsedTime = 0;

            this.Publish(new MinigameMessageCommand()
            {
                Message = "MinigameMessage_47"
            });
            this.Publish(new MinigameSuccessEvent());
            
            // 정답이미지, 질문 이미지 Tween으로 성공 위치로 모으기
            _answerImage.transform.DOLocalMove(_successAnswerPosition.transform.localPosition, IMAGE_TWEENMOVE_TIME);
            _questionImage.transform.DOLocalMove(_successQuestionPosition.transform.localPosition, IMAGE_TWEENMOVE_TIME);
            
            // 나머지 이미지들은 Fadeout
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_wrong1Image, IMAGE_FADEOUT_TIME));
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_wrong2Image, IMAGE_FADEOUT_TIME));
            
            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_wrong0Image, IMAGE_FADEOUT_TIME));
            
            // Each frame writes the value computed in the previous frame, so the ramp starts at 0
            // and trails elapsed/duration by one frame, e.g. with duration 4 and elapsed 2 the
            // next written value is 0.5.
            while (elapsedTime < duration)
            {
                _backgroundImage.material.SetFloat("_Burn_Value_1", _burnValue);

                _burnValue = Mathf.Clamp01(elapsedTime / duration);
                elapsedTime += Time.deltaTime;

                yield return null;
            }
            
            // After the ramp the board closes, player control returns, FinishMinigameCommand is
            // published and the flags reset for the next start command.
            _gameBoard.SetActive(false);
            ExecuteClose();
            
            SetPlayerForceBlockControl(false);
            this.Publish(new FinishMinigameCommand());
            
            _isPuzzleMinigameStart = false;
            _blockAnyTouch = false;
            EasyTouch.SetUICompatibily(true);
        }
        
        IEnumerator PlayFailDirection()
        {
            _blockAnyTouch = true;

            // 비교하는 뷰로 만들기
            if (_itemBeingDragged != null)
            {
                // The dropped image is parked at CompareImagePos so it sits beside the question
                // for IMAGE_COMPARE_WAIT_TIME.
                _itemBeingDragged.transform.localPosition = _compareImagePos.localPosition;
            }
            else if (_draggedByPad != null)
            {
                _draggedByPad.localPosition = _compareImagePos.localPosition;
            }
            
            // 재도전 횟수 
            _remainTryCount--;
            // The game-over event is published immediately while the rest of this coroutine still
            // runs; e.g. with Goal 3 the third wrong drop publishes it.
            if (_remainTryCount <= 0)
            {
                this.Publish(new MinigameOverEvent()
                {
                    MinigameMessageKey = "MinigameMessage_48"
                });
            }
            
            yield return new WaitForSeconds(IMAGE_COMPARE_WAIT_TIME);
            this.Publish(new PlayUIEffectSoundCommand()
            {
                SoundName = "Fire_02"
            });

            // 드래그한 이미지를 제자리에 두기, Tween으로
            if (_itemBeingDragged != null)
            {
                // The touch path tweens local position and the pad path tweens world position,
                // matching how each start position was saved.
                _itemBeingDragged.transform.DOLocalMove(_startPos, IMAGE_TWEENMOVE_TIME);
            }
            if (_draggedByPad != null)
            {
                _draggedByPad.transform.DOMove(_startPosByPad, IMAGE_TWEENMOVE_TIME);
            }

            // 드래그한 이미지가 제자리로 돌아간 뒤 WaitForSeconds
            yield return new WaitForSeconds(IMAGE_TWEENMOVE_TIME);
            
            _blockAnyTouch = false;
            _itemBeingDragged = null;
            _draggedByPad = null;
            // With no tries left, QuickDrag stays disabled and nothing is reselected, so
            // _draggedByPad stays null and MoveDirection and MoveEnd ignore pad input.
            if (_remainTryCount > 0)
            {
                SetQuickDragActive(true);
                SelectItemByPad(_dragableItems[randomItemIndexByPad]);
            }
            
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        void SetQuickDragActive(bool active)
        {
            _answerQuickDrag.enabled = active;
            _wrong0QuickDrag.enabled = active;
            _wrong1QuickDrag.enabled = active;
            _wrong2QuickDrag.enabled = active;

        }
        
        public void OnDragStart(Gesture gesture)
        {
            _hitResults.Clear();
            
            if (_blockAnyTouch)
                return;
            
            // The first picked UI element becomes the dragged item, and its local position is
            // saved for a possible snap back.
            _itemBeingDragged = gesture.GetCurrentFirstPickedUIElement();
            _startPos = _itemBeingDragged.transform.localPosition;
        }
        
        public void OnDrag(Gesture gesture)
        {
            if (_blockAnyTouch)
                return;

            // Converts the touch point to world space through the UI camera and keeps the item's
            // own z so it stays on its plane.
            var position = _uiCamera.ScreenToWorldPoint(gesture.position);
            _itemBeingDragged.transform.position = new Vector3(position.x, position.y, _itemBeingDragged.transform.position.z); 
        }
        
        public void OnDragEnd(Gesture gesture)
        {
            Debug.Log($"OnDragEnd");
            var touch = new PointerEventData(EventSystem.current);
            touch.position = gesture.position;
            // A drop counts as landing on the question when any raycast hit's name contains
            // "Question".
            EventSystem.current.RaycastAll(touch, _hitResults);
            
            // 드랍한 위치가 비교하는 이미지가 아니면 원래 위치로 돌아가기
            if (_hitResults.Select(hit =>  hit.gameObject.name).Where(name => name.Contains("Question")).FirstOrDefault() != null && !_blockAnyTouch)
            {
                SetQuickDragActive(false);
                
                // Right or wrong is decided only by the picked element's name containing "Answer",
                // so renaming the prefab children changes the outcome.
                if (gesture.pickedUIElement.name.Contains("Answer"))
                {
                    this.Publish(new PlayUIEffectSoundCommand()
                    {
                        SoundName = "Picking_04"
                    });
                    StartCoroutine(PlaySuccessDirection(BURNING_SHADER_TIME));
                }
                else
                {
                    StartCoroutine(PlayFailDirection());
                }
            }
            else
            {
                Debug.Log($"DragEnd but back to original pos");
                // A missed drop snaps back instantly, without a tween.
                _itemBeingDragged.transform.localPosition = _startPos;
                _itemBeingDragged = null;
            }
        }

        /// <summary>
        /// Stick input is scaled by 1/5 into world units, e.g. x=1, y=-0.5 moves 0.2 right and 0.1
        /// down; the move applies only if the new point projects inside the screen.
        /// </summary>
        void MoveDirection(float x, float y)
        {
            if (_draggedByPad == null)
                return;

            if (_blockAnyTouch)
                return;
            
            if (!_gameBoard.activeSelf)
                return;

            _hitResults.Clear();
            var pos = _draggedByPad.position;
            var worldPosition = new Vector3(pos.x + (x / 5), pos.y + (y / 5), pos.z);
            var screenPos = _uiCamera.WorldToScreenPoint(worldPosition);
            if (0 <= (int) screenPos.x && (int) screenPos.x <= Screen.width && 0 <= (int) screenPos.y && (int) screenPos.y <= Screen.height)
            {
                _draggedByPad.position = worldPosition; 
            }
        }

        /// <summary>
        /// Pad counterpart of OnDragEnd; returns false when nothing is selected, input is blocked
        /// or the board is hidden, and true after the raycast whether it hit or missed.
        /// </summary>
        public bool MoveEnd()
        {
            if (_draggedByPad == null)
                return false;

            if (_blockAnyTouch)
                return false;
            
            if (!_gameBoard.activeSelf)
                return false;


            var touch = new PointerEventData(EventSystem.current);
            // The raycast uses the screen projection of the selected image's world position rather
            // than a touch point.
            var screenPoint = _uiCamera.WorldToScreenPoint(_draggedByPad.position);
            touch.position = new Vector2(screenPoint.x, screenPoint.y);
            
            EventSystem.current.RaycastAll(touch, _hitResults);
            
            // 드랍한 위치가 비교하는 이미지가 아니면 원래 위치로 돌아가기
            if (_hitResults.Select(hit => hit.gameObject.name).Where(name => name.Contains("Question")).FirstOrDefault() != null && !_blockAnyTouch)
            {
                SetQuickDragActive(false);
                
                // The pad path checks the selected object's own name, since there is no gesture to
                // read a picked element from.
                if (_draggedByPad.name.Contains("Answer"))
                {
                    this.Publish(new PlayUIEffectSoundCommand()
                    {
                        SoundName = "Picking_04"
                    });
                    StartCoroutine(PlaySuccessDirection(BURNING_SHADER_TIME));
                }
                else
                {
                    StartCoroutine(PlayFailDirection());
                }
            }
            else
            {
                // A missed pad drop returns the image to its world start position and keeps it
                // selected.
                _draggedByPad.position = _startPosByPad;
            }

            return true;
        }
        
        /// <summary>
        /// Stores the selection even when it is null, records its world position, and restarts its
        /// DOTweenAnimation if it has one.
        /// </summary>
        void SelectItemByPad(Transform targetTransform)
        {
            _draggedByPad = targetTransform;
                
            if (targetTransform == null)
                return;

            _startPosByPad = targetTransform.position;
                
            var domove = targetTransform.GetComponent<DOTweenAnimation>();
            if (domove == null)
                return;

            domove.DORestart();
        }
    }
}
