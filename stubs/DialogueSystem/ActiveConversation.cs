// Replacement for the Pixel Crushers Dialogue System's conversation controller and view: a running conversation.
// Each entry it enters runs its script, shows its line through the dialogue UI (ShowSubtitle) and plays its
// sequence (the default one, "Delay({{end}})", when it has none) on the conversation's sequencer, a Sequencer
// component added to the dialogue manager's object for the conversation. The line ends when the UI's continue is
// pressed, or, with the continue button mode Never, when its sequence ends. Then the conversation goes to the first
// NPC entry whose conditions hold; else to the only PC entry when it has no menu text; else it shows the PC entries
// on the response menu and goes to the one clicked; with none it ends.
using PixelCrushers.DialogueSystem.TextMeshPro;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    internal class ActiveConversation
    {
        private const string DefaultSequence = "Delay({{end}})";

        private readonly DialogueSystemController _controller;
        private readonly ConversationModel _model;
        private readonly TextMeshProDialogueUI _ui;
        private Sequencer _sequencer;
        private bool _waitingForResponse;
        private int _lineCount;

        internal ActiveConversation(DialogueSystemController controller, ConversationModel model, TextMeshProDialogueUI ui)
        {
            _controller = controller;
            _model = model;
            _ui = ui;
        }

        internal bool IsActive { get; private set; }

        internal ConversationState State { get; private set; }

        internal void Start()
        {
            IsActive = true;
            _sequencer = _controller.gameObject.AddComponent<Sequencer>();
            _sequencer.SequenceEnded += OnSequenceFinished;
            _ui.Continued += OnContinue;
            _ui.ResponseSelected += OnResponseSelected;
            SendConversationMessage("OnConversationStart");
            if (!IsActive) return;
            _ui.Open();
            Enter(_model.StartEntry);
        }

        private void Enter(DialogueEntry entry)
        {
            if (!IsActive) return;
            _waitingForResponse = false;
            var lineCount = ++_lineCount;
            State = _model.GetState(entry, true);
            if (!IsActive || lineCount != _lineCount) return;
            var subtitle = State.subtitle;
            _ui.ShowSubtitle(subtitle);
            if (!IsActive || lineCount != _lineCount) return;
            var sequence = string.IsNullOrEmpty(subtitle.sequence) ? DefaultSequence : subtitle.sequence;
            _sequencer.entrytag = subtitle.entrytag;
            _sequencer.PlaySequence(sequence, _controller.displaySettings.subtitleSettings.GetDefaultDuration(subtitle.text));
        }

        /// <summary>After the public handlers (the UI may already have gone on): the line ends here only in mode Never.</summary>
        private void OnSequenceFinished()
        {
            if (!IsActive || _waitingForResponse) return;
            if (_controller.displaySettings.subtitleSettings.continueButton != DisplaySettings.SubtitleSettings.ContinueButtonMode.Never) return;
            GoOn();
        }

        private void OnContinue()
        {
            if (!IsActive || _waitingForResponse) return;
            GoOn();
        }

        private void OnResponseSelected(Response response)
        {
            if (!IsActive || !_waitingForResponse) return;
            _ui.HideResponses();
            Enter(response.destinationEntry);
        }

        private void GoOn()
        {
            _sequencer.Stop();
            var state = State;
            if (state.npcResponses.Length > 0)
            {
                Enter(state.npcResponses[0].destinationEntry);
            }
            else if (state.pcResponses.Length == 1 && string.IsNullOrEmpty(state.pcResponses[0].destinationEntry.MenuText))
            {
                Enter(state.pcResponses[0].destinationEntry);
            }
            else if (state.pcResponses.Length > 0)
            {
                _waitingForResponse = true;
                _ui.ShowResponses(state.pcResponses);
            }
            else
            {
                End();
            }
        }

        private void End()
        {
            if (!IsActive) return;
            IsActive = false;
            _lineCount++;
            _sequencer.Stop();
            _sequencer.SequenceEnded -= OnSequenceFinished;
            _ui.Continued -= OnContinue;
            _ui.ResponseSelected -= OnResponseSelected;
            _controller.ConversationEnded(this);
            _ui.Close();
            Object.Destroy(_sequencer);
            SendConversationMessage("OnConversationEnd");
            State = null;
        }

        /// <summary>To the actor (about the conversant), the conversant (about the actor) and the dialogue manager (about the actor).</summary>
        private void SendConversationMessage(string message)
        {
            var actor = _model.Actor;
            var conversant = _model.Conversant;
            var managerTransform = _controller.transform;
            if (actor != null) DialogueSystemController.SendMessageTo(actor, message, conversant);
            if (conversant != null && conversant != actor) DialogueSystemController.SendMessageTo(conversant, message, actor);
            if (managerTransform != actor && managerTransform != conversant) DialogueSystemController.SendMessageTo(managerTransform, message, actor);
        }
    }
}
