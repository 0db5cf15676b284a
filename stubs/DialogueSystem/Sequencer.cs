// Replacement for the Pixel Crushers Dialogue System's Sequencer: plays a sequence, a list of commands
// "Command(arg, arg)@time;" separated by semicolons. Each command starts at its time (seconds of DialogueTime after
// the sequence starts; no "@" is 0; "{{end}}" is the time the line's text takes to read) as a component of the
// game's class SequencerCommand<Command> (namespace PixelCrushers.DialogueSystem.SequencerCommands, found by name
// in the loaded assemblies). The sequencer calls the command's Start (running it as a coroutine when it returns
// IEnumerator); the engine calls its Update and OnDestroy. A command runs until it calls Stop(). Built in:
// None() does nothing, Delay(seconds) lasts that long. The sequence is over when every command has stopped: the
// sequencer stops playing and raises FinishedSequenceHandler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class Sequencer : MonoBehaviour
    {
        private const string CommandNamespace = "PixelCrushers.DialogueSystem.SequencerCommands";
        private static readonly Dictionary<string, Type> _commandTypes = new Dictionary<string, Type>();

        private class QueuedCommand
        {
            public string name;
            public string[] parameters;
            public float time;
        }

        private readonly List<QueuedCommand> _queued = new List<QueuedCommand>();
        private readonly List<SequencerCommand> _toStart = new List<SequencerCommand>();
        private readonly List<SequencerCommand> _active = new List<SequencerCommand>();
        private readonly List<float> _delays = new List<float>();
        private float _startTime;
        private int _playCount;

        /// <summary>Raised when a sequence has played to its end (not when it is stopped).</summary>
        public event Action FinishedSequenceHandler;

        /// <summary>Raised after FinishedSequenceHandler, unless one of its handlers started another sequence.</summary>
        internal event Action SequenceEnded;

        public bool IsPlaying { get; private set; }

        /// <summary>The tag of the line whose sequence is playing.</summary>
        public string entrytag { get; internal set; }

        /// <summary>The line's tag followed by "_" and the current language, when one is set.</summary>
        public string entrytaglocal => string.IsNullOrEmpty(Localization.Language) ? entrytag : entrytag + "_" + Localization.Language;

        /// <summary>Destroy this component when the sequence ends (a sequencer made by DialogueManager.PlaySequence).</summary>
        internal bool disposeOnFinish;

        /// <summary>Stops what plays and starts a sequence; endTime is the value of {{end}}.</summary>
        internal void PlaySequence(string sequence, float endTime)
        {
            Stop();
            _playCount++;
            IsPlaying = true;
            _startTime = DialogueTime.time;
            foreach (var command in Parse(sequence, endTime))
            {
                _queued.Add(command);
            }
            ActivateDueCommands();
        }

        /// <summary>Ends the sequence at once: queued commands are dropped, running ones destroyed. No finished event.</summary>
        internal void Stop()
        {
            _queued.Clear();
            _delays.Clear();
            _toStart.Clear();
            foreach (var command in _active.ToArray())
            {
                if (command != null && !command.IsStopped) Destroy(command);
            }
            _active.Clear();
            IsPlaying = false;
        }

        private void Update()
        {
            if (!IsPlaying) return;
            int playCount = _playCount;
            ActivateDueCommands();
            foreach (var command in _toStart.ToArray())
            {
                _toStart.Remove(command);
                if (command == null || command.IsStopped) continue;
                var started = command.Call("Start");
                if (started is IEnumerator routine && command != null && !command.IsStopped) command.StartCoroutine(routine);
                if (playCount != _playCount || !IsPlaying) return;
            }
            float now = DialogueTime.time;
            _delays.RemoveAll(end => end <= now);
            _active.RemoveAll(command => command == null || command.IsStopped);
            if (_queued.Count == 0 && _toStart.Count == 0 && _active.Count == 0 && _delays.Count == 0)
            {
                Finish();
            }
        }

        private void Finish()
        {
            IsPlaying = false;
            int playCount = _playCount;
            FinishedSequenceHandler?.Invoke();
            if (playCount != _playCount || IsPlaying) return;
            SequenceEnded?.Invoke();
            if (disposeOnFinish) Destroy(this);
        }

        private void ActivateDueCommands()
        {
            float elapsed = DialogueTime.time - _startTime;
            foreach (var command in _queued.ToArray())
            {
                if (command.time > elapsed + 0.0001f) continue;
                _queued.Remove(command);
                Activate(command);
            }
        }

        private void Activate(QueuedCommand queued)
        {
            switch (queued.name)
            {
                case "None":
                    return;
                case "Delay":
                    _delays.Add(DialogueTime.time + ToFloat(queued.parameters.Length > 0 ? queued.parameters[0] : null, 0f));
                    return;
            }
            var type = FindCommandType(queued.name);
            if (type == null)
            {
                Debug.LogWarning(string.Format("{0}: Can't find sequencer command {1}()", DialogueDebug.Prefix, queued.name));
                return;
            }
            var command = (SequencerCommand)gameObject.AddComponent(type);
            command.Initialize(this, queued.parameters);
            // The sequencer calls Start itself (coroutine or not); the engine only calls Update and OnDestroy.
            command.started = true;
            _active.Add(command);
            _toStart.Add(command);
        }

        private static Type FindCommandType(string name)
        {
            lock (_commandTypes)
            {
                Type type;
                if (_commandTypes.TryGetValue(name, out type)) return type;
                var fullName = CommandNamespace + ".SequencerCommand" + name;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(fullName, false);
                    if (type != null && typeof(SequencerCommand).IsAssignableFrom(type) && !type.IsAbstract) break;
                    type = null;
                }
                _commandTypes[name] = type;
                return type;
            }
        }

        /// <summary>Splits a sequence into its commands: "Name(arg, arg)@time" parts separated by semicolons.</summary>
        private static List<QueuedCommand> Parse(string sequence, float endTime)
        {
            var commands = new List<QueuedCommand>();
            if (string.IsNullOrEmpty(sequence)) return commands;
            var endText = endTime.ToString("R", CultureInfo.InvariantCulture);
            foreach (var part in SplitTopLevel(sequence.Replace("{{end}}", endText), ';'))
            {
                var text = part.Trim();
                if (text.StartsWith("required ", StringComparison.Ordinal)) text = text.Substring("required ".Length).Trim();
                if (text.Length == 0) continue;
                int open = text.IndexOf('(');
                int close = open >= 0 ? FindClosingParenthesis(text, open) : -1;
                if (open <= 0 || close < 0)
                {
                    Debug.LogWarning(string.Format("{0}: Can't parse sequencer command '{1}'", DialogueDebug.Prefix, text));
                    continue;
                }
                var command = new QueuedCommand { name = text.Substring(0, open).Trim() };
                var args = text.Substring(open + 1, close - open - 1);
                command.parameters = args.Trim().Length == 0
                    ? new string[0]
                    : SplitTopLevel(args, ',').Select(Unquote).ToArray();
                var rest = text.Substring(close + 1).Trim();
                if (rest.StartsWith("@", StringComparison.Ordinal)) command.time = ToFloat(rest.Substring(1), 0f);
                commands.Add(command);
            }
            return commands;
        }

        private static int FindClosingParenthesis(string text, int open)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = open; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '"') quoted = !quoted;
                if (quoted) continue;
                if (c == '(') depth++;
                else if (c == ')' && --depth == 0) return i;
            }
            return -1;
        }

        private static List<string> SplitTopLevel(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (var c in text)
            {
                if (c == '"') quoted = !quoted;
                if (!quoted)
                {
                    if (c == '(') depth++;
                    else if (c == ')') depth--;
                    else if (c == separator && depth == 0)
                    {
                        parts.Add(current.ToString());
                        current.Clear();
                        continue;
                    }
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }

        private static string Unquote(string parameter)
        {
            var text = parameter.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return text.Substring(1, text.Length - 2);
            return text;
        }

        internal static float ToFloat(string text, float defaultValue)
        {
            float value;
            return text != null && float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
