// Stand-in for the Unity engine's animation: Animator holds its parameters (bools and set triggers); no state
// machine runs and no clip plays, so the current state reads as played to its end. WrapMode names how a clip ends.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        ClampForever = 8,
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void SetTrigger(string name) { triggers.Add(name); }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = 1f }; }

        internal override void OnCloned()
        {
            base.OnCloned();
            bools = new Dictionary<string, bool>(bools);
            triggers = new HashSet<string>(triggers);
        }
    }
}
