// Stand-in for Unity's Camera and RenderSettings: settings are kept, nothing is drawn.
using UnityStandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        private RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_Objects)
                {
                    Camera c = go.activeInHierarchy && go.CompareTag("MainCamera") ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        /// <summary>Renders at once into targetTexture; the texture stays blank.</summary>
        public void Render() { }
    }

    public sealed class RenderSettings : Object
    {
        private static Color s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static Color fogColor { get { return s_FogColor; } set { s_FogColor = value; } }
    }
}
