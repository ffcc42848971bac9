// Stand-in for Unity's Animator and legacy Animation: parameters and states are kept, a clip only takes its time, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private float m_Speed = 1f;
        private string m_State;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public void Play(string stateName) { m_State = stateName; }
    }

    // Plays its clip for the clip's length in game time when enabled, if it plays automatically; moves nothing.
    public sealed class Animation : Behaviour
    {
        private float m_End = float.NegativeInfinity;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return Time.time < m_End; } }

        void OnEnable() { if (playAutomatically && clip != null) m_End = Time.time + clip.length; }
        void OnDisable() { m_End = float.NegativeInfinity; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
