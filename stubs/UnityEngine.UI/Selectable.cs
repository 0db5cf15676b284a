// Stand-in for Unity's UnityEngine.UI controls: Selectable, Navigation, Button, Toggle, ToggleGroup, Slider,
// InputField and Dropdown hold their values and fire their events. Button.onClick.Invoke() is a click; setting
// isOn/value fires onValueChanged when the value changes. No input device drives them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IRequireRectTransform
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; }
    }

    public struct Navigation
    {
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        internal override void OnCloned()
        {
            base.OnCloned();
            onClick = new ButtonClickedEvent();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        private ToggleGroup _group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>
        /// The group set on it. A placeholder toggle (prefab content) with none set belongs to the ToggleGroup on its
        /// parent, as the game's prefabs are built.
        /// </summary>
        public ToggleGroup group
        {
            get
            {
                if (_group != null) return _group;
                if (!gameObject.isPlaceholder || transform.parent == null) return null;
                return transform.parent.gameObject.GetComponents<ToggleGroup>().FirstOrDefault();
            }
            // Unlike Unity, joining a group while this toggle is on leaves the group's other
            // toggles on; Unity's setter has the group turn them off.
            set
            {
                if (_group != null) _group.toggles.Remove(this);
                _group = value;
                if (value != null) value.toggles.Add(this);
            }
        }

        /// <summary>Setting it fires onValueChanged when it changes. In a group, turning it on turns the others off,
        /// and the last one on stays on.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                var g = group;
                if (g != null && g.isActiveAndEnabled && isActiveAndEnabled && (_isOn || (!g.AnyTogglesOn() && !g.allowSwitchOff)))
                {
                    _isOn = true;
                    g.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(_isOn);
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            onValueChanged = new ToggleEvent();
            if (_group != null) _group.toggles.Add(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
        /// <summary>
        /// This is internal here and stays false except briefly inside SetAllTogglesOff; Unity's
        /// ToggleGroup exposes it as a public property the game can set.
        /// </summary>
        internal bool allowSwitchOff;

        /// <summary>The active toggles of the group.</summary>
        private List<Toggle> Members()
        {
            var found = new List<Toggle>(toggles);
            foreach (var child in transform.children)
            {
                foreach (var t in child.gameObject.GetComponents<Toggle>())
                    if (!found.Contains(t) && t.group == this) found.Add(t);
            }
            return found.Where(t => t != null && t.isActiveAndEnabled).ToList();
        }

        internal bool AnyTogglesOn() { return Members().Any(t => t.isOn); }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Members())
                if (t != toggle) t.isOn = false;
        }

        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in Members()) t.isOn = false;
            allowSwitchOff = old;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            toggles = new List<Toggle>();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Kept in Unity's default range 0..1; fires onValueChanged when it changes.</summary>
        public float value
        {
            get => _value;
            set
            {
                var v = Mathf.Clamp01(value);
                if (_value == v) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            onValueChanged = new SliderEvent();
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        private string _text = "";

        public string text
        {
            get => _text;
            // The text is stored as given, with null stored as empty; Unity's InputField would
            // also drop line breaks in a single-line field and cut the text to any character
            // limit.
            set => _text = value ?? "";
        }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        internal override void OnCloned()
        {
            base.OnCloned();
            onEndEdit = new SubmitEvent();
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }

            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private List<OptionData> _options = new List<OptionData>();
        private int _value;

        public List<OptionData> options => _options;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>The chosen option's index, kept within the options; fires onValueChanged when it changes.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (value == _value || _options.Count == 0) return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                onValueChanged.Invoke(_value);
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            // The clone gets a new list, but its OptionData entries are shared with the original,
            // so renaming a clone's option renames the original's too; Unity's Instantiate copies
            // each entry.
            _options = new List<OptionData>(_options);
            onValueChanged = new DropdownEvent();
        }
    }
}
