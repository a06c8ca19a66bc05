// Stand-in for Unity's Animator (value holders): parameters and played states are recorded, nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Records triggers, bools and the last state played on each layer for
    /// GetCurrentAnimatorStateInfo to return; unlike Unity, triggers never reset and nothing
    /// animates.
    /// </summary>
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        // States are known only by hash here, so no name matches.
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        internal readonly HashSet<string> triggers = new HashSet<string>();
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
        internal float normalizedTime;
        public bool isInitialized { get; set; } = true;
        public float speed { get; set; } = 1f;
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            states[layer < 0 ? 0 : layer] = new AnimatorStateInfo { fullPathHash = stateNameHash };
            this.normalizedTime = normalizedTime;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default(AnimatorStateInfo);
        }
    }
}
