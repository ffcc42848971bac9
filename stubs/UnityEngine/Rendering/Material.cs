// Stand-in for Unity's Material: named colour properties and a main texture, never drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Texture m_MainTexture;

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_MainTexture = source.m_MainTexture;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }

        /// <summary>An unset property reads as clear (all zero).</summary>
        public Color GetColor(string name)
        {
            Color c;
            m_Colors.TryGetValue(name, out c);
            return c;
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
    }
}
