// Stand-in for the engine's legacy animation (Animation, AnimationState, AnimationClip, WrapMode, AnimationCullingType, Keyframe, AnimationCurve): clips play on the loop's clock; no pose is computed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; } = WrapMode.Default;
        public AnimationCullingType cullingType { get; set; } = AnimationCullingType.AlwaysAnimate;

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States) if (s.name == name) return s;
                return null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s == null) { s = new AnimationState(this, newName); m_States.Add(s); }
            s.clip = clip;
            if (this.clip == null) this.clip = clip;
        }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

        // a copy (Instantiate) plays its own states of the same clips, not the original's
        internal override void ResetForCopy(GameObject go)
        {
            base.ResetForCopy(go);
            List<AnimationState> original = new List<AnimationState>(m_States);
            m_States.Clear();
            foreach (AnimationState s in original) AddClip(s.clip, s.name);
        }

        public bool Play() { return clip != null && Play(StateOf(clip).name); }
        /// <summary>
        /// Play always rewinds the state to time 0, unlike Unity, which leaves an already playing
        /// clip at its current time and only stops the others.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState o in m_States) if (o != s) o.m_Playing = false;
            s.time = 0f;
            s.m_Playing = true;
            s.m_StartTime = Time.time;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored here: the named clip starts at once and every other state stops at
        /// once, unlike Unity, which blends the two over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in m_States) s.m_Playing = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.m_Playing = false; }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
        public bool isPlaying
        {
            get { foreach (AnimationState s in m_States) if (s.playing) return true; return false; }
        }

        AnimationState StateOf(AnimationClip c)
        {
            foreach (AnimationState s in m_States) if (s.clip == c) return s;
            AddClip(c, c.name);
            return this[c.name];
        }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }

    public sealed class AnimationState
    {
        readonly Animation m_Owner;
        internal bool m_Playing;
        internal float m_StartTime;
        float m_Time;

        internal AnimationState(Animation owner, string name) { m_Owner = owner; this.name = name; }

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; } = WrapMode.Default;
        public float length { get { return clip == null ? 0f : clip.length; } }

        // time runs on the loop's clock while playing, at this state's speed
        public float time
        {
            get { return m_Playing ? m_Time + (Time.time - m_StartTime) * speed : m_Time; }
            set { m_Time = value; m_StartTime = Time.time; }
        }

        internal bool playing
        {
            get
            {
                if (!m_Playing) return false;
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : (clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_Owner.wrapMode);
                if (mode == WrapMode.Loop) return true;
                if (time >= length) { m_Time = length; m_Playing = false; }
                return m_Playing;
            }
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; } = WrapMode.Default;
    }

    /// <summary>
    /// This stub has only Default, Once and Loop, while Unity's WrapMode also has PingPong and
    /// ClampForever.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    /// <summary>
    /// This stub has only AlwaysAnimate, while Unity's AnimationCullingType also has
    /// BasedOnRenderers.
    /// </summary>
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    // a curve through its keys, Hermite between neighbours, clamped outside them
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                float t = dt <= 0f ? 0f : (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                     + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }
    }
}
