namespace Alrenix.Framework.Utility
{
    /// <summary>
    /// Plain-class singleton: the instance is created on first use and lives as long as the
    /// process.
    /// </summary>
    public class SingletonClass<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new T();
                return instance;
            }
        }

        /// <summary>
        /// Tells whether the instance was created, without creating it.
        /// </summary>
        public static bool InstanceExists()
        {
            return instance != null;
        }
    }
}
