// Stand-in for UnityEngine's legacy Animation, AnimationClip and AnimationState: plain (timing only, no curves), for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    [Serializable]
    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip.length; } }
        public float time { get; set; }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        internal bool Queued;
    }

    public sealed class Animation : Behaviour
    {
        private List<AnimationState> _states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public AnimationState this[string name] { get { return _states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying { get { return _states.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            _states.RemoveAll(s => s.name == newName);
            _states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }

        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var s in _states.Where(s => s != state)) { s.enabled = false; s.Queued = false; }
            if (!state.enabled) state.time = 0;
            state.enabled = true;
            return true;
        }

        public AnimationState PlayQueued(string animation)
        {
            var state = this[animation];
            if (state == null) return null;
            if (isPlaying) state.Queued = true;
            else Play(animation);
            return state;
        }

        public void Stop() { foreach (var s in _states) { s.enabled = false; s.Queued = false; s.time = 0; } }
        public void Sample() { }

        internal static void AdvanceAll(float dt)
        {
            foreach (var a in Player.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animation>()).ToList())
                if (a.enabled) a.Advance(dt);
        }

        private void Advance(float dt)
        {
            foreach (var s in _states.Where(s => s.enabled).ToList())
            {
                s.time += dt * s.speed;
                if (s.time < s.length) continue;
                if (s.wrapMode == WrapMode.Loop) s.time = s.length > 0 ? s.time % s.length : 0;
                else
                {
                    s.time = s.length;
                    s.enabled = false;
                    var next = _states.FirstOrDefault(q => q.Queued);
                    if (next != null) { next.Queued = false; next.time = 0; next.enabled = true; }
                }
            }
        }
    }
}
