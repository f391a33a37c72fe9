// Stand-in for UnityEngine.ParticleEmitter and Particle, the legacy particles: plain data, nothing drawn (Unity is absent).
namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position;
    }

    public class ParticleEmitter : Component
    {
        private Particle[] current = new Particle[0];

        public Particle[] particles
        {
            get { return (Particle[])current.Clone(); }
            set { current = (Particle[])value.Clone(); }
        }
    }
}
