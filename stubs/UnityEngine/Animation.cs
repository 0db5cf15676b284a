// Stand-in for the Unity engine's animation: Animator holds its parameters (bools and set triggers); no state
// machine runs. WrapMode names how a clip ends.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        ClampForever = 8,
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void SetTrigger(string name) { triggers.Add(name); }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        internal override void OnCloned()
        {
            base.OnCloned();
            bools = new Dictionary<string, bool>(bools);
            triggers = new HashSet<string>(triggers);
        }
    }
}
