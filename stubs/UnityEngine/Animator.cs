// Stand-in for the Unity engine: Animator without clips. A state runs from time 0; normalizedTime grows with game time
// over the clip length (1 s unless set with Animator.SetClipLength). Animation events are raised by the host or tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal static readonly Dictionary<string, float> s_ClipLengths = new Dictionary<string, float>();

        // Registers the clip length (seconds) of a state name, for every Animator.
        public static void SetClipLength(string state, float seconds) { s_ClipLengths[state] = seconds; }
        static float LengthOf(string state) { float l; return state != null && s_ClipLengths.TryGetValue(state, out l) ? l : 1f; }

        string m_State = "";
        float m_Seconds;
        string m_Pending;
        float m_PendingTime;

        public Animator() { Engine.s_Animators.Add(this); }

        public float speed { get; set; } = 1f;

        // As in Unity, Play takes effect at the next animator update (after this frame's Update and coroutines), so the
        // state info read right after Play is still the previous state's (MainMenu_ButtonScript.cs:94 reads the length there).
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { m_Pending = stateName; m_PendingTime = normalizedTime; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = LengthOf(m_State);
            return new AnimatorStateInfo(m_State, m_Seconds / len, len);
        }

        public bool IsInTransition(int layerIndex) { return false; }

        internal void Tick(float dt)
        {
            if (m_Pending != null)
            {
                m_State = m_Pending;
                m_Seconds = m_PendingTime * LengthOf(m_State);
                m_Pending = null;
                return;
            }
            m_Seconds += dt * speed;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        internal AnimatorStateInfo(string name, float normalizedTime, float length) { m_Name = name; this.normalizedTime = normalizedTime; this.length = length; }
        public float normalizedTime { get; private set; }
        public float length { get; private set; }
        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
    }
}
