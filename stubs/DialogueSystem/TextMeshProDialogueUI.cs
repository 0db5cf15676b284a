// Replacement for the Pixel Crushers Dialogue System's TextMeshProDialogueUI and its controls: shows a running
// conversation's lines on the PC or NPC subtitle controls (text, speaker name, continue button) and its player
// choices on the response menu buttons, and tells the conversation when continue or a response is clicked.
// Controls the host leaves unset are the children "dialogue/<pcSubtitle|npcSubtitle>/<line|portraitName|
// continueButton>" and "dialogue/responseMenu/button<0-3>" (blank children under a scene or prefab instance,
// new objects otherwise).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
    public class TextMeshProDialogueUI : MonoBehaviour
    {
        internal const int DefaultResponseButtonCount = 4;

        public TextMeshProDialogueControls dialogue = new TextMeshProDialogueControls();

        private readonly HashSet<Button> _wiredButtons = new HashSet<Button>();

        /// <summary>Continue was pressed (the conversation goes on).</summary>
        internal event Action Continued;

        /// <summary>A response button was clicked.</summary>
        internal event Action<Response> ResponseSelected;

        internal bool IsOpen { get; private set; }

        public virtual void Awake()
        {
            if (dialogue == null) dialogue = new TextMeshProDialogueControls();
            dialogue.Fill(transform);
            HideAll();
        }

        public virtual void Start()
        {
        }

        public virtual void Open()
        {
            HideAll();
            IsOpen = true;
        }

        public virtual void Close()
        {
            HideAll();
            IsOpen = false;
        }

        /// <summary>
        /// Shows the line on the PC controls when the speaker is a PC, else on the NPC controls, and hides the
        /// others and the response menu. A line without text shows nothing. The continue button shows unless the
        /// dialogue manager's continue button mode is Never.
        /// </summary>
        public virtual void ShowSubtitle(Subtitle subtitle)
        {
            if (subtitle == null) return;
            var isPC = subtitle.speakerInfo != null && subtitle.speakerInfo.characterType == CharacterType.PC;
            var controls = isPC ? dialogue.pcSubtitle : dialogue.npcSubtitle;
            var others = isPC ? dialogue.npcSubtitle : dialogue.pcSubtitle;
            HideResponses();
            if (others != null) others.SetActive(false);
            if (controls == null) return;
            var hasText = !string.IsNullOrEmpty(subtitle.text);
            var controller = DialogueManager.Instance;
            // Only the Never mode hides the continue button in this stub, whereas the Dialogue
            // System also hides it for its modes limited to PC or NPC lines or to lines before a
            // response menu.
            var showContinue = hasText && (controller == null ||
                controller.displaySettings.subtitleSettings.continueButton != DisplaySettings.SubtitleSettings.ContinueButtonMode.Never);
            if (controls.line != null)
            {
                controls.line.text = subtitle.text;
                controls.line.gameObject.SetActive(hasText);
            }
            if (controls.portraitName != null)
            {
                controls.portraitName.text = subtitle.speakerInfo != null ? subtitle.speakerInfo.Name : string.Empty;
                controls.portraitName.gameObject.SetActive(hasText);
            }
            if (controls.continueButton != null)
            {
                WireContinueButton(controls.continueButton);
                controls.continueButton.gameObject.SetActive(showContinue);
            }
        }

        public virtual void OnContinue()
        {
            Continued?.Invoke();
        }

        /// <summary>Shows one response menu button per response (as many as there are buttons).</summary>
        internal void ShowResponses(Response[] responses)
        {
            // This stub takes only the responses, whereas the Dialogue System's dialogue UI also
            // receives the subtitle shown with the menu and a timeout, so this menu never times
            // out.
            var buttons = dialogue.responseMenu.buttons;
            if (responses.Length > buttons.Length)
            {
                Debug.LogWarning(string.Format("{0}: {1} responses but only {2} response buttons", DialogueDebug.Prefix, responses.Length, buttons.Length));
            }
            if (dialogue.pcSubtitle != null && dialogue.pcSubtitle.continueButton != null) dialogue.pcSubtitle.continueButton.gameObject.SetActive(false);
            if (dialogue.npcSubtitle != null && dialogue.npcSubtitle.continueButton != null) dialogue.npcSubtitle.continueButton.gameObject.SetActive(false);
            for (int i = 0; i < buttons.Length; i++)
            {
                var responseButton = buttons[i];
                if (responseButton == null || responseButton.button == null) continue;
                WireResponseButton(responseButton);
                responseButton.response = i < responses.Length ? responses[i] : null;
                responseButton.button.gameObject.SetActive(responseButton.response != null);
                if (responseButton.response == null) continue;
                responseButton.button.interactable = true;
                var label = responseButton.Label;
                if (label != null) label.text = responseButton.response.text;
            }
        }

        internal void HideResponses()
        {
            if (dialogue.responseMenu == null || dialogue.responseMenu.buttons == null) return;
            foreach (var responseButton in dialogue.responseMenu.buttons)
            {
                if (responseButton == null || responseButton.button == null) continue;
                responseButton.response = null;
                responseButton.button.gameObject.SetActive(false);
            }
        }

        private void HideAll()
        {
            if (dialogue.pcSubtitle != null) dialogue.pcSubtitle.SetActive(false);
            if (dialogue.npcSubtitle != null) dialogue.npcSubtitle.SetActive(false);
            HideResponses();
        }

        private void WireContinueButton(Button button)
        {
            if (_wiredButtons.Add(button)) button.onClick.AddListener(OnContinue);
        }

        private void WireResponseButton(TextMeshProResponseButton responseButton)
        {
            if (!_wiredButtons.Add(responseButton.button)) return;
            responseButton.button.onClick.AddListener(() =>
            {
                var response = responseButton.response;
                if (response != null) ResponseSelected?.Invoke(response);
            });
        }

        /// <summary>The object at a path under the UI: found, or made (blank under a scene or prefab instance).</summary>
        internal static Transform FindOrCreate(Transform root, string path)
        {
            var found = root.Find(path);
            if (found != null) return found;
            var current = root;
            foreach (var part in path.Split('/'))
            {
                var next = current.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, typeof(RectTransform)).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current;
        }

        internal static T FindOrCreate<T>(Transform root, string path) where T : Component
        {
            var transform = FindOrCreate(root, path);
            var component = transform.GetComponent<T>();
            return component != null ? component : transform.gameObject.AddComponent<T>();
        }
    }

    public class TextMeshProDialogueControls
    {
        public TextMeshProSubtitleControls npcSubtitle;
        public TextMeshProSubtitleControls pcSubtitle;
        public TextMeshProResponseMenuControls responseMenu;

        internal void Fill(Transform root)
        {
            if (npcSubtitle == null) npcSubtitle = new TextMeshProSubtitleControls();
            if (pcSubtitle == null) pcSubtitle = new TextMeshProSubtitleControls();
            if (responseMenu == null) responseMenu = new TextMeshProResponseMenuControls();
            npcSubtitle.Fill(root, "dialogue/npcSubtitle");
            pcSubtitle.Fill(root, "dialogue/pcSubtitle");
            responseMenu.Fill(root, "dialogue/responseMenu");
        }
    }

    public class TextMeshProSubtitleControls
    {
        public TextMeshProUGUI line;
        public TextMeshProUGUI portraitName;
        public Button continueButton;

        internal void Fill(Transform root, string path)
        {
            if (line == null) line = TextMeshProDialogueUI.FindOrCreate<TextMeshProUGUI>(root, path + "/line");
            if (portraitName == null) portraitName = TextMeshProDialogueUI.FindOrCreate<TextMeshProUGUI>(root, path + "/portraitName");
            if (continueButton == null) continueButton = TextMeshProDialogueUI.FindOrCreate<Button>(root, path + "/continueButton");
        }

        internal void SetActive(bool active)
        {
            if (line != null) line.gameObject.SetActive(active);
            if (portraitName != null) portraitName.gameObject.SetActive(active);
            if (continueButton != null) continueButton.gameObject.SetActive(active);
        }
    }

    public class TextMeshProResponseMenuControls
    {
        public TextMeshProResponseButton[] buttons;

        internal void Fill(Transform root, string path)
        {
            if (buttons != null && buttons.Length > 0) return;
            buttons = new TextMeshProResponseButton[TextMeshProDialogueUI.DefaultResponseButtonCount];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new TextMeshProResponseButton
                {
                    button = TextMeshProDialogueUI.FindOrCreate<Button>(root, path + "/button" + i)
                };
            }
        }
    }

    public class TextMeshProResponseButton
    {
        public Button button;

        /// <summary>The response the button stands for while the menu shows.</summary>
        internal Response response;

        /// <summary>The button's text: a text component under it (its child "Text" under a scene or prefab instance).</summary>
        internal TextMeshProUGUI Label
        {
            get
            {
                var label = button.GetComponentInChildren<TextMeshProUGUI>(true);
                if (label != null) return label;
                var text = button.transform.Find("Text");
                return text != null ? text.GetComponent<TextMeshProUGUI>() : null;
            }
        }
    }
}
