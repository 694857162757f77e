// Unity engine stand-in: the legacy ParticleEmitter and the ParticleSystem. Nothing is drawn. The emitter counts its
// particles, emitting at maxEmission and each living maxEnergy (no random draws), brought up to Time.time when asked
// about; the system only keeps whether it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Particles as the times they die on the pool's own clock.
    internal class ParticlePool
    {
        readonly List<float> deaths = new List<float>();
        float clock, carry;

        internal int Count { get { return deaths.Count; } }

        internal void Emit(int count, float lifetime)
        {
            for (int i = 0; i < count; i++) deaths.Add(clock + lifetime);
        }

        // One step of dt seconds emitting at rate particles per second.
        internal void Step(float dt, float rate, float lifetime)
        {
            clock += dt;
            deaths.RemoveAll(d => d <= clock);
            if (rate <= 0f) return;
            carry += rate * dt;
            int n = (int)(carry + 0.01f); // float time steps must still add up to whole particles (50/s for 1 s is 50)
            carry -= n;
            Emit(n, lifetime);
        }

        internal void Clear() { deaths.Clear(); carry = 0f; }
    }

    public class ParticleEmitter : Component
    {
        bool enabledFlag = true, emitting = true;
        public float maxEmission = 50f;
        public float maxEnergy = 3f;
        [NonSerialized] ParticlePool pool = new ParticlePool();
        [NonSerialized] float lastSync = -1f;

        public bool enabled { get { return enabledFlag; } set { Sync(); enabledFlag = value; } }
        public bool emit { get { return emitting; } set { Sync(); emitting = value; } }
        public int particleCount { get { Sync(); return pool.Count; } }

        public void ClearParticles() { Sync(); pool.Clear(); }
        // Runs the emitter ahead by the given time at once.
        public void Simulate(float deltaTime) { Sync(); Run(deltaTime); }

        void Run(float seconds)
        {
            for (float left = seconds; left > 0f; left -= Time.FrameSeconds)
                pool.Step(Mathf.Min(left, Time.FrameSeconds), emitting ? maxEmission : 0f, maxEnergy);
        }

        // Particles live and are emitted while the emitter is enabled on an active object.
        internal override void EnabledChanged() { Sync(); }
        void Sync()
        {
            float now = Time.time;
            float dt = lastSync < 0f ? 0f : now - lastSync;
            lastSync = now;
            if (dt > 0f && enabledFlag && gameObject != null && gameObject.activeInHierarchy) Run(dt);
        }
    }

    // Plays from when it becomes active (as a system set to play on awake does) until stopped; Play and Stop
    // reach the systems below it too.
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { SetPlaying(true); }
        public void Stop() { SetPlaying(false); }

        void SetPlaying(bool value)
        {
            playing = value;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = value;
        }

        internal override void EnabledChanged() { if (enabledState) playing = true; }
    }
}
