// Stand-in for UnityEngine.AudioSource: plays nothing, but is playing for as long as its clip lasts (Unity is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour, IEngineUpdate, IEngineEnable
    {
        // Play-time state, made afresh for a copy (its owner is not the copy). It comes alive when the engine
        // enables the source or when a script touches it first, whichever is sooner.
        private class Runtime
        {
            public AudioSource owner;
            public bool live, playing, paused;
            public float time;
            public readonly List<float> shots = new List<float>();
        }

        private Runtime runtime;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        private Runtime Run
        {
            get
            {
                if (runtime == null || runtime.owner != this)
                    runtime = new Runtime { owner = this };
                if (!runtime.live && isActiveAndEnabled)
                {
                    runtime.live = true;
                    if (playOnAwake)
                        Play();
                }
                return runtime;
            }
        }

        public bool isPlaying
        {
            get
            {
                Runtime r = Run;
                return !r.paused && (r.playing || r.shots.Count > 0);
            }
        }

        void IEngineEnable.EngineEnable(bool on)
        {
            Runtime r = Run;
            if (!on)
            {
                r.live = false;
                Stop();
            }
        }

        void IEngineUpdate.EngineUpdate()
        {
            Runtime r = Run;
            if (r.paused)
                return;
            float step = Time.deltaTime * Mathf.Abs(pitch);
            for (int i = r.shots.Count - 1; i >= 0; i--)
            {
                r.shots[i] -= step;
                if (r.shots[i] <= 0f)
                    r.shots.RemoveAt(i);
            }
            if (!r.playing || clip == null)
                return;
            r.time += step;
            if (r.time < clip.length)
                return;
            if (loop && clip.length > 0f)
                r.time %= clip.length;
            else
            {
                r.playing = false;
                r.time = 0f;
            }
        }

        public void Play()
        {
            Runtime r = Run;
            r.paused = false;
            r.time = 0f;
            // A source that is not active and enabled stays silent here with no message, whereas
            // Unity logs a warning when a disabled audio source is played.
            r.playing = clip != null && isActiveAndEnabled;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Runtime r = Run;
            if (clip != null && isActiveAndEnabled)
                r.shots.Add(clip.length);
        }

        public void Stop()
        {
            Runtime r = Run;
            r.playing = r.paused = false;
            r.time = 0f;
            r.shots.Clear();
        }

        public void Pause()
        {
            Run.paused = isPlaying;
        }
    }
}
