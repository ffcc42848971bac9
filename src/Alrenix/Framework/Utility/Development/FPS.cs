using UnityEngine;

namespace Alrenix.Framework.Utility.Development
{
    /// <summary>
    /// Counts the frames shown each second; CurrentFPS holds the last full second's count.
    /// </summary>
    public class FPS : MonoBehaviour
    {
        public float CurrentFPS { get; private set; }

        private int frames;
        private float elapsed;

        void Update()
        {
            frames++;
            elapsed += Time.unscaledDeltaTime;
            if (elapsed >= 1f)
            {
                CurrentFPS = frames / elapsed;
                frames = 0;
                elapsed = 0f;
            }
        }
    }
}
