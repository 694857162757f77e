// Unity engine stand-in: AudioSource, silent playback that keeps time. A placeholder clip lasts AudioClip.length (1 s);
// like Unity's audio it runs on unscaled time (Time.realtimeSinceStartup, which the stand-in simulates per frame).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float volumeValue = 1f, pitchValue = 1f;
        bool looping;
        [NonSerialized] bool playing, wasRunning;
        [NonSerialized] float position, lastSync;

        public AudioClip clip;
        public float minDistance = 1f;
        public float dopplerLevel = 1f;

        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public float pitch { get { return pitchValue; } set { Sync(); pitchValue = value; } }
        public bool loop { get { return looping; } set { Sync(); looping = value; } }

        public bool isPlaying { get { Sync(); return playing; } }

        // Starts the clip from the beginning.
        public void Play()
        {
            Sync();
            if (!CanPlay()) return;
            if (clip == null) return;
            position = 0f;
            playing = true;
        }
        public void Stop() { Sync(); playing = false; position = 0f; }

        float Rate { get { return Mathf.Abs(pitchValue); } }

        bool CanPlay()
        {
            if (enabledState) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        // Brings playback up to the current time. Becoming enabled plays the clip (as a source set to play on awake does); becoming disabled stops it, as Unity does.
        internal override void EnabledChanged() { Sync(); }
        void Sync()
        {
            float now = Time.realtimeSinceStartup;
            bool running = enabledState;
            if (running != wasRunning)
            {
                wasRunning = running;
                lastSync = now;
                if (running && clip != null) { playing = true; position = 0f; }
                if (!running) { playing = false; position = 0f; }
                return;
            }
            float dt = now - lastSync;
            lastSync = now;
            if (playing && dt > 0f && clip != null)
            {
                position += dt * Rate;
                if (position >= clip.length)
                {
                    if (looping) position %= clip.length;
                    else { playing = false; position = 0f; }
                }
            }
        }
    }
}
