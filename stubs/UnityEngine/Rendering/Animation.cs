// Unity engine stand-in: the legacy Animation component and its states. Every clip name is a placeholder clip of 1 s;
// states advance with Time.time, worked out when they are asked about.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Tracks a weight and a time for each named state, with nothing posed. Most public Animation
    /// calls first run Sync, which steps every state by the Time.time elapsed since the previous
    /// call. Play sets weights at once; CrossFade and Blend start fades that Advance moves at
    /// 1/fadeLength per second. States that CrossFade fades out stop, and so do Once-mode states
    /// that have run to their end.
    /// </summary>
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
    public enum AnimationBlendMode { Blend = 0 }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        readonly Animation owner;
        bool playing;
        float weightValue, timeValue, speedValue = 1f;
        WrapMode wrap;
        // A fade moves the weight toward its target at a fixed rate; a fade-out may stop the state at zero.
        internal bool fading, stopWhenFaded;
        internal float targetWeight, fadeRate;

        internal AnimationState(Animation owner, string name) { this.owner = owner; this.name = name; }

        public string name { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return 1f; } }

        public float speed
        {
            get { return speedValue; }
            set { owner.Sync(); speedValue = value; }
        }
        public WrapMode wrapMode
        {
            get { return wrap; }
            set { owner.Sync(); wrap = value; }
        }

        internal bool Playing { get { return playing; } }

        internal void Start()
        {
            if (!playing) { playing = true; timeValue = 0f; weightValue = 0f; }
        }
        internal void SetWeight(float w) { weightValue = w; fading = false; }
        internal void FadeTo(float target, float fadeLength, bool stopAtZero)
        {
            if (fadeLength <= 0f) { weightValue = target; fading = false; if (stopAtZero && target == 0f) Stop(); return; }
            targetWeight = target; fadeRate = 1f / fadeLength; fading = true; stopWhenFaded = stopAtZero;
        }
        internal void Stop() { playing = false; timeValue = 0f; weightValue = 0f; fading = false; }

        internal void Advance(float dt)
        {
            if (!playing) return;
            if (fading)
            {
                weightValue = Mathf.MoveTowards(weightValue, targetWeight, fadeRate * dt);
                if (weightValue == targetWeight)
                {
                    fading = false;
                    if (stopWhenFaded && targetWeight == 0f) { Stop(); return; }
                }
            }
            timeValue += dt * speedValue;
            WrapMode mode = wrap == WrapMode.Default ? owner.wrapMode : wrap;
            bool once = mode == WrapMode.Default || mode == WrapMode.Once;
            if (once && (speedValue >= 0f ? timeValue >= length : timeValue <= 0f)) Stop();
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        WrapMode wrap;
        [NonSerialized] List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] float lastSync;
        [NonSerialized] bool wasRunning;

        public WrapMode wrapMode
        {
            get { return wrap; }
            set { Sync(); wrap = value; foreach (AnimationState s in states) s.wrapMode = value; }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = Find(name);
                // Here an unknown name gets a new state. Unity's indexer returns null for it
                // instead.
                if (s == null) { s = new AnimationState(this, name); states.Add(s); }
                return s;
            }
        }

        public bool IsPlaying(string name)
        {
            Sync();
            AnimationState s = Find(name);
            return s != null && s.Playing;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            Sync();
            AnimationState s = this[animation];
            foreach (AnimationState other in Others(s, mode)) other.Stop();
            s.Start();
            s.SetWeight(1f);
            // This returns true even for a name that no clip backs, where Unity returns false.
            return true;
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            if (fadeLength <= 0f) { Play(animation, mode); return; }
            Sync();
            AnimationState s = this[animation];
            foreach (AnimationState other in Others(s, mode)) if (other.Playing) other.FadeTo(0f, fadeLength, true);
            s.Start();
            s.FadeTo(1f, fadeLength, false);
        }

        // Fades one state toward a weight without touching the others.
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            Sync();
            AnimationState s = this[animation];
            s.Start();
            s.FadeTo(targetWeight, fadeLength, false);
        }

        public void Stop() { Sync(); foreach (AnimationState s in states) s.Stop(); }
        public void Stop(string name)
        {
            Sync();
            AnimationState s = Find(name);
            if (s != null) s.Stop();
        }

        // Synced layers keep their clips in step; with placeholder clips there is nothing to align.
        public void SyncLayer(int layer) { }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in states) if (s.name == name) return s;
            return null;
        }

        IEnumerable<AnimationState> Others(AnimationState s, PlayMode mode)
        {
            foreach (AnimationState other in states.ToArray())
                if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) yield return other;
        }

        // Brings the states up to Time.time; a state runs only while this component is enabled on an active object.
        // Becoming enabled plays the default clip.
        internal override void EnabledChanged() { Sync(); }
        internal void Sync()
        {
            bool running = enabledState;
            if (running != wasRunning)
            {
                wasRunning = running;
                lastSync = Time.time;
                if (running && clip != null) Play(clip.name);
                return;
            }
            float dt = Time.time - lastSync;
            lastSync = Time.time;
            if (!running || dt <= 0f) return;
            foreach (AnimationState s in states.ToArray()) s.Advance(dt);
        }
    }
}
