// Unity engine stand-in: the legacy ParticleEmitter and the ParticleSystem. Nothing is drawn; they count their particles,
// emitting at the mean of their rates and living the mean of their lifetimes (no random draws), brought up to
// Time.time when asked about.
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
        public float minEmission = 50f, maxEmission = 50f;
        public float minEnergy = 3f, maxEnergy = 3f;
        [NonSerialized] ParticlePool pool = new ParticlePool();
        [NonSerialized] float lastSync = -1f;

        public bool enabled { get { return enabledFlag; } set { Sync(); enabledFlag = value; } }
        public bool emit { get { return emitting; } set { Sync(); emitting = value; } }
        public int particleCount { get { Sync(); return pool.Count; } }

        public void ClearParticles() { Sync(); pool.Clear(); }
        // Runs the emitter ahead by the given time at once.
        public void Simulate(float deltaTime) { Sync(); Run(deltaTime); }

        float Energy { get { return (minEnergy + maxEnergy) * 0.5f; } }

        void Run(float seconds)
        {
            for (float left = seconds; left > 0f; left -= Time.FrameSeconds)
                pool.Step(Mathf.Min(left, Time.FrameSeconds), emitting ? (minEmission + maxEmission) * 0.5f : 0f, Energy);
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

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public float startLifetime = 5f;
        [NonSerialized] ParticlePool pool = new ParticlePool();
        [NonSerialized] bool playing, wasRunning;
        [NonSerialized] float systemTime, lastSync;

        public bool isPlaying { get { Sync(); return playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            Sync();
            if (!playing) { playing = true; systemTime = 0f; }
            if (withChildren) foreach (ParticleSystem child in Children()) child.Play(false);
        }
        // Stops emitting; the particles already out live their time.
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            Sync();
            playing = false;
            if (withChildren) foreach (ParticleSystem child in Children()) child.Stop(false);
        }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                if (ps != this) yield return ps;
        }

        // Runs up to Time.time while the object is active. Becoming active plays the system when playOnAwake is set.
        internal override void EnabledChanged() { Sync(); }
        void Sync()
        {
            float now = Time.time;
            bool running = enabledState;
            if (running != wasRunning)
            {
                wasRunning = running;
                lastSync = now;
                if (running && playOnAwake) { playing = true; systemTime = 0f; }
                return;
            }
            float dt = now - lastSync;
            lastSync = now;
            if (!running) return;
            for (float left = dt; left > 0f; left -= Time.FrameSeconds)
            {
                float h = Mathf.Min(left, Time.FrameSeconds);
                bool emitting = playing && enableEmission && (loop || systemTime < duration);
                pool.Step(h, emitting ? emissionRate : 0f, startLifetime);
                if (!playing) continue;
                systemTime += h;
                if (loop) systemTime %= duration;
                else if (systemTime >= duration && pool.Count == 0) playing = false;
            }
        }
    }
}
