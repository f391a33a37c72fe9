// Stand-in for UnityEngine.ParticleSystem: no particles are drawn, but it plays, emits and dies down in time (Unity is absent).
namespace UnityEngine
{
    public class ParticleSystem : Component, IEngineUpdate, IEngineEnable
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }

            public MinMaxCurve rate
            {
                get { return system.rate; }
                set { system.rate = value; }
            }
        }

        public struct MinMaxCurve
        {
            internal float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }

        // Set by the host, as the inspector would.
        internal bool playOnAwake = true, loop = true;
        internal float duration = 5f;
        internal MinMaxCurve rate = new MinMaxCurve(10f);
        internal bool emitting = true;

        public Color startColor = Color.white;
        public float startSpeed = 5f;
        public float startLifetime = 5f;

        // Play-time state, made afresh for a copy (its owner is not the copy). It comes alive when the engine
        // activates the system or when a script touches it first, whichever is sooner.
        private class Runtime
        {
            public ParticleSystem owner;
            public bool live, playing, paused;
            public float playTime, aliveUntil;
        }

        private Runtime runtime;

        private Runtime Run
        {
            get
            {
                if (runtime == null || runtime.owner != this)
                    runtime = new Runtime { owner = this };
                if (!runtime.live && gameObject.activeInHierarchy)
                {
                    runtime.live = true;
                    if (playOnAwake)
                        Play();
                }
                return runtime;
            }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule { system = this }; }
        }

        public bool enableEmission
        {
            get { return emitting; }
            set { emitting = value; }
        }

        public bool isPlaying
        {
            get { return Run.playing && !Run.paused; }
        }

        public bool isStopped
        {
            get
            {
                Runtime r = Run;
                return !r.playing && !r.paused && r.aliveUntil <= Time.time;
            }
        }

        void IEngineEnable.EngineEnable(bool on)
        {
            Runtime r = Run;
            if (!on)
            {
                r.live = false;
                Stop();
                r.aliveUntil = 0f;
            }
        }

        /// <summary>
        /// No particles are moved or counted in this stub, unlike Unity, which simulates each one.
        /// Only the time when the last emitted particle would die is tracked, as Time.time plus
        /// startLifetime, and isStopped reads that time.
        /// </summary>
        void IEngineUpdate.EngineUpdate()
        {
            Runtime r = Run;
            if (!r.playing || r.paused)
                return;
            r.playTime += Time.deltaTime;
            bool emittingNow = loop || r.playTime <= duration;
            if (emittingNow && emitting && rate.constant > 0f)
                r.aliveUntil = Time.time + startLifetime;
            if (!emittingNow && r.aliveUntil <= Time.time)
                r.playing = false;
        }

        public void Play()
        {
            Runtime r = Run;
            if (!r.playing)
                r.playTime = 0f;
            r.playing = true;
            r.paused = false;
        }

        public void Stop()
        {
            Runtime r = Run;
            r.playing = r.paused = false;
        }

        /// <summary>
        /// Unlike Unity, which spawns count particles, this stub creates none. A positive count
        /// only pushes aliveUntil to at least now plus startLifetime, so isStopped stays false that
        /// long.
        /// </summary>
        public void Emit(int count)
        {
            Runtime r = Run;
            if (count > 0)
                r.aliveUntil = Mathf.Max(r.aliveUntil, Time.time + startLifetime);
        }
    }
}
