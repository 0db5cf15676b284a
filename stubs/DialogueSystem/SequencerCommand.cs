// Replacement for the Pixel Crushers Dialogue System's SequencerCommand: the base of the game's sequencer commands
// (SequencerCommand<Name> components made by the Sequencer), with the command's parameters and Stop().
using System;
using System.Globalization;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommand : MonoBehaviour
    {
        private string[] _parameters = new string[0];

        /// <summary>The sequencer that runs this command.</summary>
        protected Sequencer Sequencer { get; private set; }

        /// <summary>The text between the parentheses, split at the commas.</summary>
        protected string[] Parameters => _parameters;

        internal bool IsStopped { get; private set; }

        internal void Initialize(Sequencer sequencer, string[] parameters)
        {
            Sequencer = sequencer;
            _parameters = parameters ?? new string[0];
        }

        /// <summary>Ends the command: the sequencer no longer waits for it and the component is destroyed.</summary>
        protected void Stop()
        {
            if (IsStopped) return;
            IsStopped = true;
            Destroy(this);
        }

        protected string GetParameter(int i, string defaultValue = null)
        {
            return i >= 0 && i < _parameters.Length ? _parameters[i] : defaultValue;
        }

        protected float GetParameterAsFloat(int i, float defaultValue = 0f)
        {
            return PixelCrushers.DialogueSystem.Sequencer.ToFloat(GetParameter(i), defaultValue);
        }

        protected int GetParameterAsInt(int i, int defaultValue = 0)
        {
            int value;
            var text = GetParameter(i);
            return text != null && int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>True for "true", false for "false" (any case); anything else gives the default.</summary>
        protected bool GetParameterAsBool(int i, bool defaultValue = false)
        {
            var text = GetParameter(i);
            if (text == null) return defaultValue;
            switch (text.Trim().ToLowerInvariant())
            {
                case "true":
                    return true;
                case "false":
                    return false;
                default:
                    return defaultValue;
            }
        }

        /// <summary>The parameter converted to T (a number, bool, string or enum name), or the default if it can't be.</summary>
        protected T GetParameterAs<T>(int i, T defaultValue)
        {
            var text = GetParameter(i);
            if (text == null) return defaultValue;
            try
            {
                var type = typeof(T);
                if (type.IsEnum) return (T)Enum.Parse(type, text.Trim(), true);
                return (T)Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return defaultValue;
            }
        }
    }
}
