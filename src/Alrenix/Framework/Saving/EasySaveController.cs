/*
 * Implements ISaveController by forwarding each call to the ES2 static API under the given
 * identifier. Loads check ES2.Exists first, so a missing key returns default(T) for single values
 * and null for arrays and objects instead of attempting an ES2 load. Delete likewise skips absent
 * keys, and DeleteAll removes ES2's default folder.
 */
namespace Alrenix.Framework.Saving {
	public class EasySaveController : ISaveController
    {
		public void Save<T>(T param, string identifier)
		{
			ES2.Save<T>(param, identifier);
		}

		public void SaveArray<T>(T[] param, string identifier)
		{
			ES2.Save<T>(param, identifier);
		}

		public void Save2DArray<T>(T[,] param, string identifier)
		{
			ES2.Save2DArray<T>(param, identifier);
		}

		public void Save3DArray<T>(T[,,] param, string identifier)
		{
			ES2.Save3DArray<T>(param, identifier);
		}

		public T Load<T>(string identifier)
		{
			if (ES2.Exists(identifier))
				return ES2.Load<T>(identifier);
			else
				return default(T);
		}

		public T[] LoadArray<T>(string identifier)
		{
			if (ES2.Exists(identifier))
				return ES2.LoadArray<T>(identifier);
			else
				return null;
		}

		public T[, ] Load2DArray<T>(string identifier)
		{
			if (ES2.Exists(identifier))
				return ES2.Load2DArray<T>(identifier);
			else
				return null;
		}

		public T[, , ] Load3DArray<T>(string identifier)
		{
			if (ES2.Exists(identifier))
				return ES2.Load3DArray<T>(identifier);
			else
				return null;
		}

		public object LoadObject(string identifier)
		{
			if (ES2.Exists(identifier))
				return ES2.LoadObject(identifier);
			else
				return null;
		}

		public void DeleteAll()
		{
			ES2.DeleteDefaultFolder();
		}

		public void Delete(string identifier)
		{
			if (ES2.Exists(identifier))
				ES2.Delete(identifier);
		}

        /// <summary>
        /// Answers directly from ES2, which is the same check the load and delete methods make
        /// before acting.
        /// </summary>
        public bool Exists(string identifier)
        {
            return ES2.Exists(identifier);
        }
    }
}
