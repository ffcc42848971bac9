// Stand-in for Unity's renderers and particle systems: they keep their state and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private float m_Duration = 5f;
        private int m_MaxParticles = 1000;

        /// <summary>Playing, and on an active object (a system on an inactive object does not play).</summary>
        public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }
        public float duration { get { return m_Duration; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = false; }
        // No particles exist, so there is nothing to clear.
        public void Clear() { }
        public void Clear(bool withChildren) { }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (!gameObject.activeInHierarchy) return new ParticleSystem[0];
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }
    }
}
