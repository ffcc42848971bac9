/*
 * An editor-created asset holding a module's display name, version text and an activation flag;
 * name and version are read only through getters, while SetActivated changes the flag.
 */
using UnityEngine;

namespace Alrenix.Framework.Settings
{
    [CreateAssetMenu(fileName = "ModuleData", menuName = "Module Data")]
    public class ModuleData : ScriptableObject
    {
        [SerializeField]
        private bool activated;

        [SerializeField]
        private string moduleName = "Module";

        [SerializeField]
        private string version = "v0.1";

        public string GetModuleName()
        {
            return moduleName;
        }

        public string GetVersion()
        {
            return version;
        }

        public bool GetActivated()
        {
            return activated;
        }

        public void SetActivated(bool value)
        {
            activated = value;
        }
    }
}
