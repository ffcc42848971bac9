using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Loads assets from asset bundles for localization.
	/// </summary>
	public interface IResourceManager_Bundles
	{
		// return the Asset in the bundle and the Bundle ID (or null if not part of a bundle)
		T 	LoadFromBundle<T> (string path) where T : Object;
	}
}
