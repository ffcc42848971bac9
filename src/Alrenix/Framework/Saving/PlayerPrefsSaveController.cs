/*
 * Implements ISaveController on Unity PlayerPrefs, which stores only ints, floats and strings.
 * Single-value Save and Load branch on typeof(T) and convert by boxing through object; any other
 * type logs an error and is not saved, or loads as default(T). Every array method throws
 * NotImplementedException. PlayerPrefs returns 0, 0f or an empty string for a missing key, so Load
 * cannot tell an absent key from a stored default; Exists answers that.
 */
using System;
using UnityEngine;

namespace Alrenix.Framework.Saving {

	public class PlayerPrefsSaveController : ISaveController
    {
		public void Save<T>(T param, string identifier)
		{
			if (typeof(T) == typeof(int))
			{
				PlayerPrefs.SetInt(identifier, (int)(object)param);
			}
			else if (typeof(T) == typeof(float))
			{
				PlayerPrefs.SetFloat(identifier, (float)(object)param);
			}
			else if (typeof(T) == typeof(string))
			{
				PlayerPrefs.SetString(identifier, (string)(object)param);
			}
			else
			{
				Debug.LogError("Param type " + typeof(T) + " not supported by PlayerPrefs!");
				return;
			}
		}

		public void SaveArray<T>(T[] param, string identifier)
		{
			throw new NotImplementedException();
		}

		public void Save2DArray<T>(T[,] param, string identifier)
		{
			throw new NotImplementedException();
		}

		public void Save3DArray<T>(T[,,] param, string identifier)
		{
			throw new NotImplementedException();
		}

		public T Load<T>(string identifier)
		{
			if (typeof(T) == typeof(int))
			{
				return (T)(object)PlayerPrefs.GetInt(identifier);
			}
			else if (typeof(T) == typeof(float))
			{
				return (T)(object)PlayerPrefs.GetFloat(identifier);
			}
			else if (typeof(T) == typeof(string))
			{
				return (T)(object)PlayerPrefs.GetString(identifier);
			}
			else
			{
				Debug.LogError("Param type " + typeof(T) + " not supported by PlayerPrefs!");
				return default (T);
			}
		}

		public T[] LoadArray<T>(string identifier)
		{
			throw new NotImplementedException();
		}

		public T[, ] Load2DArray<T>(string identifier)
		{
			throw new NotImplementedException();
		}

		public T[, , ] Load3DArray<T>(string identifier)
		{
			throw new NotImplementedException();
		}

        /// <summary>
        /// Probes int, then string, then float, and returns the first value that is not the
        /// default; a key holding 0, an empty string or 0f therefore loads as null.
        /// </summary>
        public object LoadObject(string identifier)
        {
            int i = PlayerPrefs.GetInt(identifier);
            if (i != 0)
                return i;

            string s = PlayerPrefs.GetString(identifier);
            if (!string.IsNullOrEmpty(s))
                return s;

            float f = PlayerPrefs.GetFloat(identifier);
            if (f != 0.0f)
                return f;

            return null;
        }

		public void DeleteAll()
		{
			// Clears every PlayerPrefs key, not only the keys written through this class.
			PlayerPrefs.DeleteAll();
		}

		public void Delete(string identifier)
		{
			PlayerPrefs.DeleteKey(identifier);
		}

        public bool Exists(string identifier)
        {
            return PlayerPrefs.HasKey(identifier);
        }

    }

}
