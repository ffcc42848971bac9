/*
 * Declares serialized inspector fields for a web view demo: a URL, a six-line multiline HTML
 * string, two more strings and a scheme list defaulting to unity, mailto and tel. The class adds
 * fields only, no behavior of its own.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class WebViewDemo : NPDisabledFeatureDemo
    {
        #region Fields

        [SerializeField]
        private          string     m_url;

        [Multiline(6)]
        [SerializeField]
        private          string     m_HTMLString;

        [SerializeField]
        private          string     m_javaScript,
                                    m_evalString;
        
        [SerializeField]                            
        private          string[]   m_schemeList    = new string[]
        {
            "unity",
            "mailto",
            "tel"
        };

        #endregion
    }
}
