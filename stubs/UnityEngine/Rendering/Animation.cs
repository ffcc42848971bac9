// Stand-in for Unity's Animator and legacy Animation: parameters and states are kept, nothing moves.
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

    public sealed class Animation : Behaviour
    {
        // No clip ever runs here, so the animation is never playing.
        public bool isPlaying { get { return false; } }
    }
}
