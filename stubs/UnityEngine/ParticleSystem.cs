// Stand-in for the engine's particles (ParticleSystem, ParticleSystemRenderer, ParticleEmitter): settings kept as values; no particle is simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public Color startColor { get; set; } = Color.white;
        public float time { get; set; }
        public float startLifetime { get; set; } = 5f;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
