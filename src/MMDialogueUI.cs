/*
 * Drives the dialogue-system UI for conversations. It routes each subtitle to a PC, NPC or
 * narration panel, swaps portrait art by actor status and emotion, and turns the two characters
 * toward each other in the scene. It also cross-fades full-screen backgrounds, runs the speed and
 * share buttons, and steers controller focus across the active widgets. Global-bus commands and
 * conversation or game-status events reach it through subscriptions made in Start. The dialogue
 * system calls ShowSubtitle for every line, and the last Sequencer on the controller reports when
 * a line's sequence ends. That report decides whether the UI advances on its own or shows the skip
 * marker and waits for input.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.TextMeshPro;
using TMPro;
using UniRx;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extends the TextMeshPro dialogue UI. Overrides run their own work first and call the base last,
/// so widgets swapped into the base's subtitle slots are in place before the base renders.
/// </summary>
public class MMDialogueUI : TextMeshProDialogueUI
{
    /// <summary>
    /// Controller found in Awake; its display settings get this object as dialogue UI, and its
    /// Sequencer components are read when a line is shown.
    /// </summary>
    private DialogueSystemController _dialogueSystemController;

    /// <summary>
    /// Database name of the current speaker; for a "Player" entry it becomes the resolved player
    /// actor's name.
    /// </summary>
    private string _curActorName;
    /// <summary>
    /// Sequencer whose finished event is subscribed; bound lazily on the first subtitle and
    /// released in Close, so a reopened UI binds again.
    /// </summary>
    private Sequencer _curSequencer;
    /// <summary>
    /// Last subtitle shown, read by OnFinishedSequenceHandler when the sequence for that line ends.
    /// </summary>
    private Subtitle _curSubtitle;
    
    #region Members

    /// <summary>
    /// Panel roots and the three speaker variants found under them; PC and NPC hold portraits,
    /// narration sits in the NPC panel.
    /// </summary>
    private Transform _pcPanel;
    private Transform _npcPanel;
    private Transform _pc;
    private Transform _npc;
    private Transform _narration;

    /// <summary>
    /// Popup that briefly shows an item picture during a conversation.
    /// </summary>
    private Transform _dialogueItemPanel;
    private Image _dialogueItemImage;

    // text
    private TextMeshProUGUI _textSubtitlePC;
    private TextMeshProUGUI _textSubtitleNPC;
    private TextMeshProUGUI _textSubtitleNarration;

    private Button _npcContinueButton;
    private Button _narrationContinueButton;
    private Button _pcContinueButton;

    /// <summary>
    /// Skip markers that are children of the base's continue buttons; they show only once a line's
    /// sequence is over.
    /// </summary>
    private Transform _pcSkip;
    private Transform _npcSkip;

    // Portrait
    private Transform _pcPortrait;
    /// <summary>
    /// Portraits have two images: the normal one at native size, and a center one whose pivot is
    /// set from the sprite so it sits at the anchor.
    /// </summary>
    private Transform _npcPortrait;

    private Image _pcPortraitImage;
    private Image _pcPortraitCenterImage;
    private Image _npcPortraitImage;
    private Image _npcPortraitCenterImage;

    /// <summary>
    /// Status keys of the last portrait loaded; when a line has the same key, the sprite lookup
    /// through the data tables is skipped. Cleared when a conversation ends or is cancelled.
    /// </summary>
    private string _prevPCStatusKey;
    private string _prevNPCStatusKey;

    /// <summary>
    /// Sprite key of the last normal portrait loaded; emotion faces are derived from it by
    /// replacing its last "Normal".
    /// </summary>
    private string _prevNormalEmotionSpriteKeyPC;
    private string _prevNormalEmotionSpriteKeyNPC;

    /// <summary>
    /// Optional backdrops behind the portraits; hidden on each new speaker line and shown only by
    /// the SetPortraitBackground calls.
    /// </summary>
    private Transform _pcPortraitBackground;
    private Transform _npcPortraitBackground;

    private TextMeshProUGUI _textPortraitNamePC;
    private TextMeshProUGUI _textPortraitNameNPC;

    /// <summary>
    /// Full-screen background pair: layer 1 holds the current picture, layer 2 fades in over it or
    /// plays the shake effect.
    /// </summary>
    private Image _backImageLayer1;
    private Image _backImageLayer2;

    private TextMeshProUGUI _textAlert;
    
    /// <summary>
    /// Button that cycles the dialogue speed and its "xN" label.
    /// </summary>
    private Button _timeScaleButton;
    private TextMeshProUGUI _timeScaleText;

    private Button _shareButton;

    /// <summary>
    /// Capture-sharing flag, read from the prefs in Awake and changed by SetSharingOnCommand; the
    /// share button is checked against it when extra buttons are shown.
    /// </summary>
    private bool _isCaptureSharingOn;

    #endregion

    #region Monobehaviour

    /// <summary>
    /// Every child is found by fixed hierarchy path, so renaming or moving a prefab node breaks
    /// this. The skip markers are read from the continue buttons the base holds, so base.Awake must
    /// run first. Dialogue time is set to gameplay mode, so subtitle timing follows Time.timeScale
    /// and the speed button also speeds up text.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Registers this object as the controller's dialogue UI, so conversations are shown here
        // and not by a default UI.
        _dialogueSystemController = FindObjectOfType<DialogueSystemController>();
        _dialogueSystemController.displaySettings.dialogueUI = gameObject;
        
        // The "PC", "NPC" and "Narration" roots are direct children of their panels; the narration
        // root is cast to RectTransform later when its height is moved.
        _pcPanel = transform.Find("PnlDialogue/PnlPC");
        _npcPanel = transform.Find("PnlDialogue/PnlNPC");
        _pc = _pcPanel.transform.Find("PC");
        _npc = _npcPanel.transform.Find("NPC");
        _narration = _npcPanel.transform.Find("Narration");

        _dialogueItemPanel = transform.Find("PnlDialogue/PnlDialogueItem");
        _dialogueItemImage = _dialogueItemPanel.transform.Find("ImgDialogueItem").GetComponent<Image>();

        // Text
        _textSubtitlePC = _pc.transform.Find("PnlSubtitle/TextSubtitle").GetComponent<TextMeshProUGUI>();
        _textSubtitleNPC = _npc.transform.Find("PnlSubtitle/TextSubtitle").GetComponent<TextMeshProUGUI>();
        _textPortraitNamePC = _pc.transform.Find("PnlSubtitle/PnlPCNameFrame/TextPCName").GetComponent<TextMeshProUGUI>();
        _textPortraitNameNPC = _npc.transform.Find("PnlSubtitle/PnlNPCNameFrame/TextNPCName").GetComponent<TextMeshProUGUI>();
        _textSubtitleNarration = _narration.transform.Find("PnlBackground/PnlTextBoundary/TextSubtitle").GetComponent<TextMeshProUGUI>();

        // Continue Button
        _npcContinueButton = _npcPanel.transform.Find("BtnContinueNPC").GetComponent<Button>();
        _narrationContinueButton = _npcPanel.transform.Find("BtnContinueNarration").GetComponent<Button>();
        _pcContinueButton = _pcPanel.transform.Find("BtnContinue").GetComponent<Button>();

        // Skip
        _pcSkip = dialogue.pcSubtitle.continueButton.transform.Find("ImgSkip");
        // Both markers are children named "ImgSkip" under the continue buttons as they are at
        // Awake. SetupActor swaps the NPC slot's button later, but these references stay fixed.
        _npcSkip = dialogue.npcSubtitle.continueButton.transform.Find("ImgSkip");
        
        // Alert
        _textAlert = transform.Find("PnlAlert/Text").GetComponent<TextMeshProUGUI>();
        
        // Portrait
        _pcPortrait = _pc.transform.Find("Portrait");
        // Each portrait root must hold "ImgIllustration", "ImgIllustrationCenter" and
        // "ImgBackground".
        _npcPortrait = _npc.transform.Find("Portrait");

        _pcPortraitImage = _pcPortrait.Find("ImgIllustration").GetComponent<Image>();
        _pcPortraitCenterImage = _pcPortrait.Find("ImgIllustrationCenter").GetComponent<Image>();
        _npcPortraitImage = _npcPortrait.Find("ImgIllustration").GetComponent<Image>();
        _npcPortraitCenterImage = _npcPortrait.Find("ImgIllustrationCenter").GetComponent<Image>();

        _pcPortraitBackground = _pcPortrait.Find("ImgBackground");
        _npcPortraitBackground = _npcPortrait.Find("ImgBackground");

        _backImageLayer1 = transform.Find("PnlDialogue/PnlBackground/Layer1").GetComponent<Image>();
        _backImageLayer2 = transform.Find("PnlDialogue/PnlBackground/Layer2").GetComponent<Image>();

        // Background layers start hidden; SetDialogueBackground enables and fades them in.
        _backImageLayer1.enabled = false;
        _backImageLayer2.enabled = false;
        
        _timeScaleButton = transform.Find("PnlDialogue/ButtonTimeScale").GetComponent<Button>();
        _timeScaleText = _timeScaleButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();

        _shareButton = transform.Find("PnlDialogue/ButtonShare").GetComponent<Button>();

        // The share button's shown state comes from the saved prefs flag first.
        _isCaptureSharingOn = ObscuredPrefs.GetBool("Key_CaptureSharingOn");
        _shareButton.gameObject.SetActive(_isCaptureSharingOn);

        _shareButton.gameObject.SetActive(false);

        // 텍스트 타임
        DialogueTime.Mode = DialogueTime.TimeMode.Gameplay;
    }

    /// <summary>
    /// Wires the button listeners and bus subscriptions once, after Awake has cached every widget
    /// they touch.
    /// </summary>
    public override void Start()
    {
        base.Start();
        
        Bind();
        SubscribeEvent();
    }

    /// <summary>
    /// From opening until Close, controller input goes to OnControllDialog.
    /// </summary>
    public override void Open()
    {
        base.Open();
        
        // Registration is paired with the unregister in Close.
        XBoxController.instance.RegisterFocusDialog(OnControllDialog);
    }
    #endregion

    #region Funcs

    /// <summary>
    /// Handles controller input while the dialogue is open. On ChangeFocus it focuses the first
    /// active continue button, checked in the order NPC, narration, PC, and links it up/down with
    /// the time-scale button. With none active, it focuses response button 0 and chains the usable
    /// responses below the time-scale button. Returns true only for Cancel; other inputs return
    /// false.
    /// </summary>
    private bool OnControllDialog(XBoxControll controllNumber) {
        if (controllNumber == XBoxControll.ChangeFocus) {
            // Only one continue button is active per line, because SetupActor shows just one
            // speaker variant. The first active one in this order gets focus.
            if (_npcContinueButton.gameObject.activeSelf == true) {
                GUIRefocus.SetGUIFocus(_npcContinueButton.gameObject);

                Navigation tempNavi = _npcContinueButton.navigation;
                tempNavi.selectOnUp = _timeScaleButton;
                _npcContinueButton.navigation = tempNavi;

                tempNavi = _timeScaleButton.navigation;
                tempNavi.selectOnDown = _npcContinueButton;
                _timeScaleButton.navigation = tempNavi;
            }
             else if (_narrationContinueButton.gameObject.activeSelf == true) {
                GUIRefocus.SetGUIFocus(_narrationContinueButton.gameObject);

                Navigation tempNavi = _narrationContinueButton.navigation;
                tempNavi.selectOnUp = _timeScaleButton;
                _narrationContinueButton.navigation = tempNavi;

                tempNavi = _timeScaleButton.navigation;
                tempNavi.selectOnDown = _narrationContinueButton;
                _timeScaleButton.navigation = tempNavi;
            }
            else if (_pcContinueButton.gameObject.activeSelf == true) {
                GUIRefocus.SetGUIFocus(_pcContinueButton.gameObject);

                Navigation tempNavi = _pcContinueButton.navigation;
                tempNavi.selectOnUp = _timeScaleButton;
                _pcContinueButton.navigation = tempNavi;

                tempNavi = _timeScaleButton.navigation;
                tempNavi.selectOnDown = _pcContinueButton;
                _timeScaleButton.navigation = tempNavi;
            }
            else {
                // No continue button is visible, so the response menu is assumed to be open.
                GUIRefocus.SetGUIFocus(dialogue.responseMenu.buttons[0].button.gameObject);

                // "top" is the widget above the next usable response, starting from the time-scale
                // button. Example: with responses 0 and 2 active and 1 inactive, the chain is
                // time-scale ↔ 0 ↔ 2.
                Button top = _timeScaleButton;

                for (var i = 0; i < dialogue.responseMenu.buttons.Length; i++) {
                    var button = dialogue.responseMenu.buttons[i].button;

                    // Hidden or non-interactable responses are left out, so up/down never lands on
                    // them.
                    if(!(button.gameObject.activeSelf == true && button.interactable == true))
                        continue;

                    if (top != null) {
                        Navigation tempNavi = top.navigation;
                        tempNavi.selectOnDown = button;
                        top.navigation = tempNavi;
                    }

                    {
                        // Each linked response points up to the previous widget, and its down link
                        // is cleared. The last one ends the chain, and stale links from an earlier
                        // menu are removed.
                        Navigation tempNavi = button.navigation;
                        tempNavi.selectOnUp = top;
                        tempNavi.selectOnDown = null;
                        button.navigation = tempNavi;
                    }

                    top = button;
                }
            }
        }
        else if (controllNumber == XBoxControll.Cancel) {

            // Reports Cancel as handled without doing anything else.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hooks both extra buttons; called once from Start.
    /// </summary>
    private void Bind() {
        _timeScaleButton.onClick.AddListener(OnTimeScaleButtonClicked);
        _shareButton.onClick.AddListener(OnShareButtonClicked);
    }

    /// <summary>
    /// Subscribes to bus commands and events for the object's lifetime: item popup, forced
    /// continue, portrait reset at conversation end, background changes, narration height,
    /// extra-button visibility and the sharing flag.
    /// </summary>
    private void SubscribeEvent()
    {
        var eventAggregator = uFrameKernel.EventAggregator;

        // 팝업
        eventAggregator
            .GetEvent<ShowDialogueItemCommand>()
            .Subscribe(a =>
            {
                // The popup runs as a coroutine on this object so it can fade in and out across
                // frames.
                StartCoroutine(ShowDialogueItem(a.dialogueItemName));
            });

        // 강제 다이얼로그 진행
        eventAggregator
            .GetEvent<OnContinueDialogueCommand>()
            .Subscribe(_ => OnContinue());

        // Ending or cancelling a conversation clears the cached status keys, so the next
        // conversation reloads portraits.
        eventAggregator
            .GetEvent<ConversationEvent>()
            .Where(a => a.State == ConversationEventState.End || a.State == ConversationEventState.Cancel)
            .Subscribe(_ => ResetPortraitData());
        
        // 대화 배경 : 키로 세팅
        eventAggregator
            .GetEvent<SetDialogueBackgroundCommand>()
            .Subscribe(a => SetDialogueBackground(a));
        eventAggregator
            .GetEvent<ClearDialogueBackgroundCommand>()
            .Subscribe(_ => ClearDialogueBackground());
        eventAggregator
            .GetEvent<StepDialogueBackgroundCommand>()
            .Subscribe(_ => StepDialogueBackground());

        // 나레이션 높이
        eventAggregator
            .GetEvent<MoveNarrationHeightCommand>()
            .Subscribe(a => MoveNarrationHeight(a.height));
        
        // 텍스트 타임
        eventAggregator
            .GetEvent<ConversationEvent>()
            .Subscribe(SetDialogueExtraButtons);
        // Speed and share buttons follow both conversation start/stop and the game entering or
        // leaving event status; whichever fires last wins.
        eventAggregator
            .GetEvent<GameStatusChangedEvent>()
            .Subscribe(SetDialogueExtraButtons);
        
        // Direct command that forces the extra buttons on or off.
        eventAggregator
            .GetEvent<SetDialogueExtraButtonsActiveCommand>()
            .Subscribe(SetDialogueExtraButtonsActive);
        
        // Changes only the flag; the button is updated the next time extra buttons are set.
        eventAggregator
            .GetEvent<SetSharingOnCommand>()
            .Subscribe(a =>
            {
                _isCaptureSharingOn = a.isSharingOn;
            });
    }

    /// <summary>
    /// Prepares the UI for each line before the base renders it: state bookkeeping, facing,
    /// continue mode, speaker panel and localized name. Both skip markers are hidden while the
    /// line's sequence plays; OnFinishedSequenceHandler shows the right one when it ends.
    /// </summary>
    public override void ShowSubtitle(Subtitle subtitle) {
        Debug.Log("[ShowSubTitle]");
        Debug.LogFormat("DialogueEntry id : {0}, Speaker : {1}, Listener : {2}, DialogueText : {3}, SubTitleText : {4}, Sequence : {5}",
            subtitle.dialogueEntry.id,
            subtitle.speakerInfo.nameInDatabase,
            subtitle.listenerInfo.nameInDatabase,
            subtitle.dialogueEntry.DialogueText, subtitle.dialogueEntry.SubtitleText, subtitle.sequence);
        
        // Must run first: it binds the sequencer and stores the subtitle that the
        // finished-sequence handler reads.
        SetDefaultSetting(subtitle);
        FaceEachOther(subtitle.speakerInfo.nameInDatabase, subtitle.listenerInfo.nameInDatabase);

        SetupContinueButton(subtitle);
        SetupActor(subtitle);

        // SetupActor can enable the NPC marker, so this hides it again until the sequence
        // finishes.
        SetSkipButton(null);
        
        // Called last, so the line text, name label and continue button chosen in SetupActor are
        // the ones the base fills.
        base.ShowSubtitle(subtitle);
    }

    /// <summary>
    /// 다이얼로그 컨트롤러게 제공하지 못하는 다이얼로그 정보 처리
    /// </summary>
    /// <param name="subtitle">Subtitle.</param>
    private void SetDefaultSetting(Subtitle subtitle)
    {
        // 팝업 끄기
        _dialogueItemPanel.gameObject.SetActive(false);
        
        // 제일 위로 올림
        transform.rectTransform().SetAsLastSibling();

        // 시퀀서 바인드
        if (_curSequencer == null)
        {
            // Takes the last Sequencer component on the controller. Example: with two sequencers
            // attached, index 1 is bound.
            Sequencer[] sequencers = _dialogueSystemController.GetComponents<Sequencer>();
            _curSequencer = sequencers[sequencers.Length - 1];

            // Subscribed only while _curSequencer is null, so repeated lines add no duplicate
            // handler; Close removes it.
            _curSequencer.FinishedSequenceHandler += OnFinishedSequenceHandler;    
        }

        // Stored so OnFinishedSequenceHandler knows which entry just ended.
        _curSubtitle = subtitle;
    }

    /// <summary>
    /// Turns a scene speaker and listener toward each other by position. It stops early for
    /// narration, for an actor talking to itself, or when either actor's scene object cannot be
    /// found.
    /// </summary>
    private void FaceEachOther(string speaker, string listener) {
        Debug.Log("[FaceEachOther]");
        Debug.LogFormat("speaker : {0}, listener : {1}", speaker, listener);

        // Narration has no scene body, and a self-addressed line has no partner to face.
        if (string.Equals(speaker, "Narration") || string.Equals(listener, "Narration") || string.Equals(speaker, listener)) {
            return;
        }

        Debug.LogFormat("speakerType : {0}, listenerType : {1}",
            DialogueLua.GetActorField(speaker, "ObjectType").AsString,
            DialogueLua.GetActorField(listener, "ObjectType").AsString);

        // Each actor's Lua "ObjectType" field is parsed to pick how the scene object is looked up.
        var speakerType = MMTools.ConvertStringToEnum<ObjectType>(DialogueLua.GetActorField(speaker, "ObjectType").AsString);
        GameObject speakerObject = MMTools.GetObject(speakerType, speaker);

        if (speakerObject == null) {
            return;
        }

        var listenerType = MMTools.ConvertStringToEnum<ObjectType>(DialogueLua.GetActorField(listener, "ObjectType").AsString);
        GameObject listenerObject = MMTools.GetObject(listenerType, listener);

        if (listenerObject == null) {
            return;
        }

        // Only character objects are turned; other object types are located but left facing as
        // they are.
        if (speakerType == ObjectType.Character) {
            speakerObject.GetComponent<BaseCharacterView>().characterAutoAction.SetDirection(listenerObject.transform.position);
            Debug.Log("Speakter End");
        }

        if (listenerType == ObjectType.Character) {
            listenerObject.GetComponent<BaseCharacterView>().characterAutoAction.SetDirection(speakerObject.transform.position);

            Debug.Log("Listener End");
        }
    }

    /// <summary>
    /// Forces the continue-button mode to Always, so every line waits for a continue press or an
    /// automatic OnContinue.
    /// </summary>
    private void SetupContinueButton(Subtitle subtitle) {
        _dialogueSystemController.displaySettings.subtitleSettings.continueButton = DisplaySettings.SubtitleSettings.ContinueButtonMode.Always;
    }

    /// <summary>
    /// Sorts the speaker into PC, narration or NPC and shows the matching panel and portrait. For
    /// narration or NPC it points the base's NPC subtitle slots at the right widgets; the PC slot
    /// is left as the base has it. Last, it replaces the speaker's display name with the actor's
    /// localized name from the master database.
    /// </summary>
    private void SetupActor(Subtitle subtitle)
    {
        Debug.Log("[SetupActor]");
        // 현재 표시되는 actorName 할당
        _curActorName = subtitle.speakerInfo.nameInDatabase;

        Debug.Log("_curActorName : " + subtitle.speakerInfo.nameInDatabase);

        // characterType 설정해주기
        SetCharacterType(subtitle);

        // PC라고 판단하고 싶다면, 플레이어의 실제 이름을 넣어주던가, characterType 값을 넣어줘야 함.
        if (subtitle.speakerInfo.characterType == CharacterType.PC) {
            // PC 대사의 경우 DialogueEntry에 Player로 입력을 합니다
            // 나올때는 Player의 localizedName이 아닌 Player의 실제 characterName으로 찍히기 때문에 치환해주어야 함.
            if (string.Equals(_curActorName, "Player")) {
                // Two lookups: the "Player" actor's "CharacterType" field holds an actor name, and
                // that actor's "Name" becomes the speaker name used for portraits and
                // localization.
                string playerName = DialogueLua.GetActorField("Player", "CharacterType").AsString;
                _curActorName = DialogueLua.GetActorField(playerName, "Name").AsString;
            }

            // The PC portrait is loaded before the panel is shown, and the PC background is then
            // hidden until set again.
            SetPCPortrait(_curActorName);

            _pc.gameObject.SetActive(true);
            _pcPortraitBackground.gameObject.SetActive(false);
        }
        else if (string.Equals(_curActorName, "Narration")) {
            Debug.Log("Actor == Narration");
            _npc.gameObject.SetActive(false);
            _narration.gameObject.SetActive(true);

            // Narration reuses the NPC subtitle slots, so the line and continue button point at
            // narration widgets. The next NPC line points them back.
            dialogue.npcSubtitle.line = _textSubtitleNarration;
            dialogue.npcSubtitle.continueButton = _narrationContinueButton;
        }
        else {
            Debug.Log("Actor == NPC");
            _narration.gameObject.SetActive(false);
            _npc.gameObject.SetActive(true);
            _npcSkip.gameObject.SetActive(true);

            // Restores the NPC widgets in case the previous line was narration.
            dialogue.npcSubtitle.line = _textSubtitleNPC;
            dialogue.npcSubtitle.portraitName = _textPortraitNameNPC;
            dialogue.npcSubtitle.continueButton = _npcContinueButton;

            SetNPCPortrait(_curActorName);

            _npcPortraitBackground.gameObject.SetActive(false);
        }

        // UI상의 텍스트는 localizedName로 변경.
        subtitle.speakerInfo.Name = DialogueManager.MasterDatabase.GetActor(_curActorName).LocalizedName;
    }

    /// <summary>
    /// Shows the skip marker that fits a finished line. With null, as from ShowSubtitle, both are
    /// hidden. A PC speaker shows the PC marker; any other speaker except "Narration" shows the NPC
    /// marker.
    /// </summary>
    private void SetSkipButton(Subtitle subtitle)
    {
        // 선택지가 나왔을경우 모두 비활성화
        if (subtitle == null)
        {
            _pcSkip.gameObject.SetActive(false);
            _npcSkip.gameObject.SetActive(false);
        }
        else if (subtitle.speakerInfo.characterType == CharacterType.PC) {
            _pcSkip.gameObject.SetActive(true);
        } else if(!string.Equals(subtitle.speakerInfo.nameInDatabase, "Narration")){
            _npcSkip.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Marks the speaker as PC when its name equals the "Player" actor's "CharacterType" field or
    /// its "IsPlayer" field is true; anyone else is NPC. The result sets the speaker's
    /// characterType, which SetupActor and SetSkipButton read.
    /// </summary>
    private void SetCharacterType(Subtitle subtitle)
    {
        Lua.Result playerNameResult = DialogueLua.GetActorField("Player", "CharacterType");

        // Two ways to be the player: match the resolved player actor name, or carry the "IsPlayer"
        // flag.
        if (String.Equals(playerNameResult.AsString, _curActorName) ||
            DialogueLua.GetActorField(_curActorName, "IsPlayer").AsBool)
        {

            subtitle.speakerInfo.characterType = CharacterType.PC;
        }
        else
        {
            subtitle.speakerInfo.characterType = CharacterType.NPC;
        }

        Debug.Log("speakerInfo.characterType : " + subtitle.speakerInfo.characterType);
    }

    /// <summary>
    /// Shows the item popup for about 3 seconds: fade in over 1s, hold 1.5s, fade out over 0.5s,
    /// then hide. The next subtitle hides the panel at once through SetDefaultSetting, but the
    /// coroutine keeps running to its end.
    /// </summary>
    public IEnumerator ShowDialogueItem(string dialogueItemName) {
        _dialogueItemPanel.gameObject.SetActive(true);

        CanvasGroup canvasGroup = _dialogueItemPanel.GetComponent<CanvasGroup>();

        Debug.Log("dialogueItemName : " + dialogueItemName);
        // The data row key is "DialogueItem_" plus the given name; its sprite key supplies the
        // picture, loaded with no cache lifetime.
        var gdeDialogueItem = new GDEGame_DialogueItemData("DialogueItem_" + dialogueItemName);
        _dialogueItemImage.sprite = ResourceManager.GetSpriteByGDEKey(gdeDialogueItem.spriteKey, ResourceManager.CacheLifeTime.None);

        // Waits on each fade coroutine, so the hold and fade-out start only after the previous
        // step ends.
        yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeIn(canvasGroup, 1f));
        yield return new WaitForSeconds(1.5f);
        yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(canvasGroup, 0.5f));

        _dialogueItemPanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Advances the conversation only when no sequence is bound or playing, so a press mid-sequence
    /// does not cut it short. Focus is refreshed either way, since the visible widgets may have
    /// changed.
    /// </summary>
    public override void OnContinue()
    {
        // A null sequencer happens before the first line or after Close; continuing is then always
        // allowed.
        if (_curSequencer == null || _curSequencer.IsPlaying == false)
        {
            base.OnContinue();
        }

        // Sends ChangeFocus through the controller so focus moves to the new continue button or
        // response list.
        XBoxController.instance.Controll(XBoxControll.ChangeFocus);
    }

    /// <summary>
    /// sequencer가 끝나는 경우가 한가지 경우가 있음
    /// Timeline에서는 disel을 안쓰기 때문에
    /// </summary>
    private void OnFinishedSequenceHandler()
    {
        // Called when the bound sequencer finishes the stored line. Entries with id 0 or with no
        // dialogue and no menu text have nothing to read, so they advance at once. Other lines
        // show the skip marker and wait.
        Debug.Log("OnFinishedSequenceHandler : " + _curSubtitle.entrytag);
        if (_curSubtitle.dialogueEntry.id == 0 ||
            (string.IsNullOrEmpty(_curSubtitle.dialogueEntry.DialogueText) &&
            string.IsNullOrEmpty(_curSubtitle.dialogueEntry.MenuText)))
        {
            OnContinue();
        }
        else
        {
            // The marker goes to the speaker's side using the stored subtitle, and controller
            // focus is refreshed for the now-waiting line.
            SetSkipButton(_curSubtitle);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }
    }

    /// <summary>
    /// Unhooks and drops the sequencer before the base closes, so a reopened UI binds a fresh one
    /// on its next line. Then it releases controller focus handling.
    /// </summary>
    public override void Close()
    {
        if (_curSequencer != null)
        {
            _curSequencer.FinishedSequenceHandler -= OnFinishedSequenceHandler;
            _curSequencer = null;
        }
        
        // Base close runs after the unsubscribe, so the handler is already off during close.
        base.Close();

        // 가이드UI가 닫는게 꺼져있을 수 도 있으니 체크
        if (XBoxController.instance != null)
        {
            // Pairs with the registration in Open, then asks for a focus change so another screen
            // can take focus.
            XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);    
        }
    }

    ////////////////////////////////////////////////////////
    // PC
    ////////////////////////////////////////////////////////
    public void SetPortraitFacePC(string emotionName, bool isCenterPosition = false) {
        // Switches the PC portrait to an emotion by swapping the last "Normal" in the stored
        // normal sprite key for the emotion name. It does nothing if no normal portrait has been
        // loaded yet. isCenterPosition chooses the centered image over the normal one.
        Debug.Log("[SetPortraitFacePC] " + emotionName);
        Debug.Log("prevNormalEmotionSpriteKeyPC : " + _prevNormalEmotionSpriteKeyPC);
        if (String.IsNullOrEmpty(_prevNormalEmotionSpriteKeyPC)) {
            Debug.LogError("Should not occur!!. prevNormalEmotionSpriteKeyPC should be assign value");
            return;
        }

        // Example: a stored key whose last "Normal" is replaced by "Smile" yields the same key
        // with "Smile" in that place.
        var emotionSpriteKey = _prevNormalEmotionSpriteKeyPC.ReplaceLastOccurrence("Normal", emotionName);
        Debug.Log("emotionSpriteKey : " + emotionSpriteKey);

        // Centered mode sets the pivot from the sprite and zeroes the anchored position. Example:
        // a 400x800 sprite with pivot (200,100) gets pivot (0.5,0.125) at the anchor.
        if (isCenterPosition) {
            _pcPortraitImage.gameObject.SetActive(false);
            _pcPortraitCenterImage.gameObject.SetActive(true);

            _pcPortraitCenterImage.sprite = ResourceManager.GetSpriteByGDEKey(emotionSpriteKey, ResourceManager.CacheLifeTime.Scene);

            _pcPortraitCenterImage.SetNativeSize();
            // 중심을 가운데로 맞춰줌.
            _pcPortraitCenterImage.rectTransform.pivot = new Vector2(_pcPortraitCenterImage.sprite.pivot.x / _pcPortraitCenterImage.sprite.rect.width, _pcPortraitCenterImage.sprite.pivot.y / _pcPortraitCenterImage.sprite.rect.height);
            _pcPortraitCenterImage.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        }
        else {
            _pcPortraitImage.gameObject.SetActive(true);
            _pcPortraitCenterImage.gameObject.SetActive(false);

            _pcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(emotionSpriteKey, ResourceManager.CacheLifeTime.Scene);
            _pcPortraitImage.SetNativeSize();
        }
    }

    ////////////////////////////////////////////////////////
    // NPC
    ////////////////////////////////////////////////////////
    public void SetPortraitFaceNPC(string emotionName, bool isCenterPosition = false) {
        // NPC version of SetPortraitFacePC, working from the NPC's stored normal key and images.
        Debug.Log("[SetPortraitFaceNPC] " + emotionName);
        Debug.LogFormat("prevNormalEmotionSpriteKeyNPC : {0}, emotionName : {1}", _prevNormalEmotionSpriteKeyNPC, emotionName);
        if (String.IsNullOrEmpty(_prevNormalEmotionSpriteKeyNPC)) {
            Debug.LogError("Should not occur!!. prevNormalEmotionSpriteKeyNPC should be assign value");
            return;
        }

        var emotionSpriteKey = _prevNormalEmotionSpriteKeyNPC.ReplaceLastOccurrence("Normal", emotionName);
        Debug.Log("emotionSpriteKey : " + emotionSpriteKey);

        // Same centering as the PC side: pivot = sprite pivot in pixels divided by the sprite rect
        // size.
        if (isCenterPosition) {
            _npcPortraitImage.gameObject.SetActive(false);
            _npcPortraitCenterImage.gameObject.SetActive(true);

            _npcPortraitCenterImage.sprite = ResourceManager.GetSpriteByGDEKey(emotionSpriteKey, ResourceManager.CacheLifeTime.Scene);

            _npcPortraitCenterImage.SetNativeSize();
            // 중심을 가운데로 맞춰줌.
            _npcPortraitCenterImage.rectTransform.pivot = new Vector2(_npcPortraitCenterImage.sprite.pivot.x / _npcPortraitCenterImage.sprite.rect.width, _npcPortraitCenterImage.sprite.pivot.y / _npcPortraitCenterImage.sprite.rect.height);
            _npcPortraitCenterImage.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        }
        else {
            _npcPortraitImage.gameObject.SetActive(true);
            _npcPortraitCenterImage.gameObject.SetActive(false);

            _npcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(emotionSpriteKey, ResourceManager.CacheLifeTime.Scene);
            _npcPortraitImage.SetNativeSize();
        }
    }

    /// <summary>
    /// Shows the PC portrait backdrop. The sprite key is "Sprite_UI_DI_BG_" plus the name, and the
    /// material is loaded from the background folder by the sprite's texture name.
    /// </summary>
    public void SetPortraitBackgroundPC(string backgroundName) {
        Debug.Log("[SetPortraitBackgroundPC] " + backgroundName);
        _pcPortraitBackground.gameObject.SetActive(true);
        var image = _pcPortraitBackground.GetComponent<Image>();
        image.sprite = ResourceManager.GetSpriteByGDEKey("Sprite_UI_DI_BG_" + backgroundName, ResourceManager.CacheLifeTime.Scene);
        image.material = ResourceManager.Load<Material>("SpriteSheet/UI/UI_DI/Background/", image.sprite.texture.name, ResourceManager.CacheLifeTime.Scene);
    }

    /// <summary>
    /// NPC version of SetPortraitBackgroundPC; SetupActor hides this backdrop again on the next NPC
    /// line.
    /// </summary>
    public void SetPortraitBackgroundNPC(string backgroundName) {
        Debug.Log("[SetPortraitBackgroundNPC] " + backgroundName);
        _npcPortraitBackground.gameObject.SetActive(true);
        var image = _npcPortraitBackground.GetComponent<Image>();
        image.sprite = ResourceManager.GetSpriteByGDEKey("Sprite_UI_DI_BG_" + backgroundName, ResourceManager.CacheLifeTime.Scene);
        image.material = ResourceManager.Load<Material>("SpriteSheet/UI/UI_DI/Background/", image.sprite.texture.name, ResourceManager.CacheLifeTime.Scene);
    }

    /// <summary>
    /// Loads the PC's normal portrait for the actor's current status. The image stays hidden on any
    /// early return, and the stored keys are then left as they were, so the next line tries again.
    /// </summary>
    private void SetPCPortrait(string _curActorName) {
        Debug.Log("[SetPortraitPC]");

        // The actor's Lua "Status" string is parsed into the status enum.
        var objectStatus = MMTools.ConvertStringToEnum<ObjectStatus>(DialogueLua.GetActorField(_curActorName, "Status").AsString);

        // Status key is the actor name, "_" and the enum's number minus one. Example: an actor
        // named Ann with a status valued 2 gives "Ann_1".
        var statusKey = _curActorName + "_" + ((int)objectStatus - 1);

        Debug.LogFormat("actorName : {0}, status : {1}", _curActorName, objectStatus.ToString());
        Debug.LogFormat("prevStatusKey : {0}, nextStatusKey : {1}", _prevPCStatusKey, statusKey);
        // Hidden first, so a failed load below leaves no stale picture shown.
        _pcPortraitImage.gameObject.SetActive(false);

        // A new status key loads through the status row, then the illustration row, then the
        // sprite.
        if (string.Equals(_prevPCStatusKey, statusKey) == false) {
            Debug.Log("prevStatusKey != nextStatusKey");
            GDEGame_DialogueIllustrationData dialogueIllustrationData = null;

            var statusData = new GDEGame_ObjectStatusDataData(statusKey);

            // Status rows with no illustration key leave the PC without a portrait for this line.
            if(String.IsNullOrEmpty(statusData.dialogueIllustrationKey))
                return;

            dialogueIllustrationData = new GDEGame_DialogueIllustrationData(statusData.dialogueIllustrationKey);

            if (String.IsNullOrEmpty(dialogueIllustrationData.dialogueIllustrationSpriteKey)) {
                Debug.LogWarning("this dialogueIllustrationSpriteKey is null or empty.");
                return;
            }

            _pcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(dialogueIllustrationData.dialogueIllustrationSpriteKey, ResourceManager.CacheLifeTime.Scene);

            // Keys are stored only after a sprite loads, so a missing sprite does not hide the
            // portrait for later lines.
            if (_pcPortraitImage.sprite == null)
                return;

            _pcPortraitImage.SetNativeSize();

            // Stores the status key to skip the lookup next time, and the normal key for emotion
            // faces.
            _prevPCStatusKey = statusKey;
            _prevNormalEmotionSpriteKeyPC = dialogueIllustrationData.dialogueIllustrationSpriteKey;
        } else {
            Debug.Log("prevStatusKey == nextStatusKey");
            // Same status: the normal sprite is restored, which also undoes any emotion face left
            // from the previous line.
            if (!String.IsNullOrEmpty(_prevNormalEmotionSpriteKeyPC)) {
                _pcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(_prevNormalEmotionSpriteKeyPC, ResourceManager.CacheLifeTime.Scene);
            }
        }

        _pcPortraitCenterImage.gameObject.SetActive(false);
        _pcPortraitImage.gameObject.SetActive(true);
        _pcPortrait.gameObject.SetActive(true);
     }

    /// <summary>
    /// NPC version of SetPCPortrait, with the same status key, the same caching and the same early
    /// returns on a missing illustration sprite.
    /// </summary>
    private void SetNPCPortrait(string _curActorName)
    {
        Debug.Log("[SetPortraitNPC]");

        var objectStatus = MMTools.ConvertStringToEnum<ObjectStatus>(DialogueLua.GetActorField(_curActorName, "Status").AsString);
        var statusKey = _curActorName + "_" + ((int)objectStatus - 1);

        Debug.LogFormat("actorName : {0}, status : {1}", _curActorName, objectStatus.ToString());
        Debug.LogFormat("prevStatusKey : {0}, nextStatusKey : {1}", _prevNPCStatusKey, statusKey);
        _npcPortraitImage.gameObject.SetActive(false);

        if (string.Equals(_prevNPCStatusKey, statusKey) == false) {
            Debug.Log("prevStatusKey != nextStatusKey");
            GDEGame_DialogueIllustrationData dialogueIllustrationData = null;

            var statusData = new GDEGame_ObjectStatusDataData(statusKey);

            // Unlike the PC side, the status row's illustration key is used without an empty
            // check, and the empty-sprite-key check below decides instead.
            dialogueIllustrationData = new GDEGame_DialogueIllustrationData(statusData.dialogueIllustrationKey);

            if (String.IsNullOrEmpty(dialogueIllustrationData.dialogueIllustrationSpriteKey)) {
                Debug.LogWarning("this dialogueIllustrationSpriteKey is null or empty.");
                return;
            }

            _npcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(dialogueIllustrationData.dialogueIllustrationSpriteKey, ResourceManager.CacheLifeTime.Scene);

            if (_npcPortraitImage.sprite == null)
                return;

            _npcPortraitImage.SetNativeSize();

            _prevNPCStatusKey = statusKey;
            _prevNormalEmotionSpriteKeyNPC = dialogueIllustrationData.dialogueIllustrationSpriteKey;
        } else {
            Debug.Log("prevStatusKey == nextStatusKey");
            if (!String.IsNullOrEmpty(_prevNormalEmotionSpriteKeyNPC)) {
                _npcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(_prevNormalEmotionSpriteKeyNPC,
                    ResourceManager.CacheLifeTime.Scene);
            }
        }

        _npcPortraitCenterImage.gameObject.SetActive(false);
        _npcPortraitImage.gameObject.SetActive(true);
        _npcPortrait.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears both status keys so the next conversation's first portrait goes through the full
    /// lookup again. Emotion keys are kept and get overwritten on the next load.
    /// </summary>
    private void ResetPortraitData() {
        Debug.Log("[ResetPortraitData]");

        _prevPCStatusKey = string.Empty;
        _prevNPCStatusKey = string.Empty;
    }

    #endregion

    #region Select Background 

    /// <summary>
    /// Shows a full-screen background from a sprite key; unknown keys, which load null, are
    /// ignored. With layer 1 empty it fades in there over 1s. Otherwise layer 2 fades in over the
    /// current picture and then hands its sprite to layer 1.
    /// </summary>
    private void SetDialogueBackground(SetDialogueBackgroundCommand cmd) {
        var image = ResourceManager.GetSpriteByGDEKey(cmd.spriteKey, ResourceManager.CacheLifeTime.None);

        if (image == null)
            return;

        // An empty layer 1 means no background is showing, so the picture starts there from
        // transparent.
        if (_backImageLayer1.sprite == null) {
            _backImageLayer1.color = new Color(1f, 1f, 1f, 0f);
            _backImageLayer1.enabled = true;
            _backImageLayer1.sprite = image;
            _backImageLayer1.DOFade(1f, 1f);
        } else {
            // Layer 2 starts transparent over the current background for a 1s cross-fade.
            _backImageLayer2.color = new Color(1f, 1f, 1f, 0f);
            _backImageLayer2.enabled = true;
            _backImageLayer2.sprite = image;

            Sequence sequence = DOTween.Sequence();
            sequence.Append(_backImageLayer2.DOFade(1f, 1f));
            // After the fade, layer 1 takes the sprite and layer 2 is cleared and hidden. Layer 1
            // is left fully opaque by its own fade, so the hand-over does not flicker.
            sequence.AppendCallback(() => {
                _backImageLayer1.sprite = _backImageLayer2.sprite;
                _backImageLayer2.sprite = null;
                _backImageLayer2.enabled = false;
            });
            sequence.Play();
        }
    }

    /// <summary>
    /// Fades both layers to transparent over 1s at once, then clears and hides each. An empty layer
    /// 1 afterward lets the next SetDialogueBackground start a fresh fade-in.
    /// </summary>
    private void ClearDialogueBackground() {
        Sequence seq1 = DOTween.Sequence();
        seq1.Append(_backImageLayer1.DOFade(0f, 1f));
        seq1.AppendCallback(() => {
            _backImageLayer1.sprite = null;
            _backImageLayer1.enabled = false;
        });

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(_backImageLayer2.DOFade(0f, 1f));
        seq2.AppendCallback(() => {
            _backImageLayer2.sprite = null;
            _backImageLayer2.enabled = false;
        });

        seq1.Play();
        seq2.Play();
    }

    /// <summary>
    /// Plays a shake effect on the current background and does nothing when none is set. An opaque
    /// copy on layer 2 hops four times, 0.5s apart, growing to 1.05, 1.1, 1.15 and 1.2. It then
    /// fades out over 0.5s and, after 0.5s more, resets scale and hides; the whole run takes about
    /// 3s.
    /// </summary>
    private void StepDialogueBackground() {
        if(_backImageLayer1.sprite == null)
            return;

        Sequence sequence = DOTween.Sequence();
        // Copies layer 1 onto layer 2 at full opacity; the shake moves only the copy.
        sequence.AppendCallback(() => {
            _backImageLayer2.color = Color.white;
            _backImageLayer2.enabled = true;
            _backImageLayer2.sprite = _backImageLayer1.sprite;
        });

        sequence.AppendCallback(() => {
            // The jump targets the current local position, so each hop lands in place. The hop and
            // scale tweens start from callbacks and run beside the sequence, and the intervals
            // keep them paced.
            _backImageLayer2.transform.DOLocalJump(
                _backImageLayer2.transform.localPosition, 
                jumpPower: 40, 
                numJumps: 1, 
                duration: 0.5f);
            _backImageLayer2.transform.DOScale(1.05f, 0.5f);
        });

        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() => {
            _backImageLayer2.transform.DOLocalJump(
                _backImageLayer2.transform.localPosition, 
                jumpPower: 40, 
                numJumps: 1, 
                duration: 0.5f);
            _backImageLayer2.transform.DOScale(1.1f, 0.5f);
        });

        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() => {
            _backImageLayer2.transform.DOLocalJump(
                _backImageLayer2.transform.localPosition, 
                jumpPower: 40, 
                numJumps: 1, 
                duration: 0.5f);
            _backImageLayer2.transform.DOScale(1.15f, 0.5f);
        });

        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() => {
            _backImageLayer2.transform.DOLocalJump(
                _backImageLayer2.transform.localPosition, 
                jumpPower: 40, 
                numJumps: 1, 
                duration: 0.5f);
            _backImageLayer2.transform.DOScale(1.2f, 0.5f);
        });

        sequence.AppendInterval(0.5f);
        // Fade starts at 2s, after the fourth hop's interval.
        sequence.Append(_backImageLayer2.DOFade(0f, 0.5f));
        
        sequence.AppendInterval(0.5f);
        // Scale returns to 1 only after layer 2 is hidden, so the next shake starts from normal
        // size.
        sequence.AppendCallback(() => {
            _backImageLayer2.transform.localScale = Vector3.one;
            _backImageLayer2.enabled = false;
        });

        sequence.Play();
    }

    /// <summary>
    /// Moves the narration box vertically; only the anchored y changes, x stays.
    /// </summary>
    private void MoveNarrationHeight(float height) {
        var narrationRect = (RectTransform)_narration;
        narrationRect.anchoredPosition = new Vector2(narrationRect.anchoredPosition.x, height);
    }

    #endregion

    #region Button Event

    /// <summary>
    /// Cycles the speed stored in the Lua variable "DialogueTimeScale": 0→1, 1→1.5, 1.5→2, 2→1. The
    /// new value is applied to Time.timeScale and saved back. Any other stored value is saved
    /// unchanged and the label is left as it was.
    /// </summary>
    private void OnTimeScaleButtonClicked() {
        float timeScale = DialogueLua.GetVariable("DialogueTimeScale").AsFloat;

        // An unset variable reads 0, which is treated like a first press and starts at x1.
        if (timeScale == 0f) {
            timeScale = 1f;
            _timeScaleText.text = "x1";
        }
        else if (timeScale == 1f) {
            timeScale = 1.5f;
            _timeScaleText.text = "x1.5";
        }
        else if (timeScale == 1.5f) {
            timeScale = 2f;
            _timeScaleText.text = "x2";
        }
        else if (timeScale == 2f) {
            timeScale = 1f;
            _timeScaleText.text = "x1";
        }
        
        // Zero is never written to Time.timeScale, so the game is not frozen.
        if (timeScale != 0) {
            Time.timeScale = timeScale;
        }

        // Saved back so later shows of the button and GetDialogueTimeScale use the same speed.
        DialogueLua.SetVariable("DialogueTimeScale", timeScale);
        Debug.Log("DialogueTimeScale : " + timeScale);
    }

    /// <summary>
    /// At conversation start, shows the speed button and applies the saved speed, with 0 read as 1.
    /// Every other state hides it and resets Time.timeScale to 1.
    /// </summary>
    private void SetDialogueExtraButtons(ConversationEvent data) {
        if (data.State == ConversationEventState.Start) {
            _timeScaleButton.gameObject.SetActive(true);
            Time.timeScale = GetDialogueTimeScale();
            // Label follows the applied scale, e.g. 1.5 gives "x1.5".
            _timeScaleText.text = "x" + Time.timeScale;
            if (_isCaptureSharingOn) {
                _shareButton.gameObject.SetActive(true);
            }
        } else {
            _timeScaleButton.gameObject.SetActive(false);
            Time.timeScale = 1f;
            _shareButton.gameObject.SetActive(false);
        }

        _shareButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Game-status version of the conversation handler: event status shows the speed button and
    /// applies the saved speed; any other status hides it and restores normal time.
    /// </summary>
    private void SetDialogueExtraButtons(GameStatusChangedEvent data) {
        // 이벤트중 (카메라 무빙 중) 에만 활성화.
        float timeScale = GetDialogueTimeScale();

        // Entering event status gets the same treatment as conversation start, except the label is
        // not updated.
        if (data.Status == GameStatus.Event) {
            _timeScaleButton.gameObject.SetActive(true);
            Time.timeScale = timeScale;
            if (_isCaptureSharingOn) {
                _shareButton.gameObject.SetActive(true);
            }
        } else {
            _timeScaleButton.gameObject.SetActive(false);
            Time.timeScale = 1f;
            _shareButton.gameObject.SetActive(false);
        }

        _shareButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the speed button on command. Time runs at the saved speed when shown and at 1
    /// when hidden.
    /// </summary>
    private void SetDialogueExtraButtonsActive(SetDialogueExtraButtonsActiveCommand cmd) {
        _timeScaleButton.gameObject.SetActive(cmd.ActivateDialogueExtraButtons);
        // Hiding always restores normal time, so speed does not carry over outside the dialogue.
        Time.timeScale = cmd.ActivateDialogueExtraButtons == false ? 1f : GetDialogueTimeScale();

        if (cmd.ActivateDialogueExtraButtons) {
            _shareButton.gameObject.SetActive(_isCaptureSharingOn);
        } else {
            _shareButton.gameObject.SetActive(cmd.ActivateDialogueExtraButtons);
        }

        _shareButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The dialogue time scale of the save; 1, as the game initialises it (PatchService's patch 200), while the
    /// save has none (an unset variable reads 0, which would stop the game).
    /// </summary>
    private static float GetDialogueTimeScale() {
        float timeScale = DialogueLua.GetVariable("DialogueTimeScale").AsFloat;
        return timeScale == 0f ? 1f : timeScale;
    }

    /// <summary>
    /// Publishes a default ShareScreenshotCommand on the bus; a subscriber elsewhere handles the
    /// capture.
    /// </summary>
    private void OnShareButtonClicked() {
        uFrameKernel.EventAggregator.Publish(default(ShareScreenshotCommand));
    }

    #endregion
}
