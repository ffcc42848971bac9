using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Extension methods to cancel coroutines based on game object activity.
// Example yield usage: yield return coroutine.CancelWith(this.gameObject);
// Example yield usage: yield return coroutine.CancelWith(this.gameObject, otherObject);
// Example yield usage: yield return coroutine.CancelWith(this.gameObject, otherObject, anotherObject);
// etc.
public static class MECExtensionMethods
{
	/// <summary>
	/// Ends the wrapped coroutine once the object is destroyed or inactive in the hierarchy. The
	/// check runs before each step, so reactivation does not resume it.
	/// </summary>
	public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
	{
		while (gameObject && gameObject.activeInHierarchy && coroutine.MoveNext()) yield return coroutine.Current;
	}

	/// <summary>
	/// Checks short-circuit, so the wrapped coroutine is not advanced once either object fails.
	/// </summary>
	public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject1, GameObject gameObject2)
	{
		while (gameObject1 && gameObject1.activeInHierarchy && gameObject2 && gameObject2.activeInHierarchy && coroutine.MoveNext()) yield return coroutine.Current;
	}

	public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject1, GameObject gameObject2, GameObject gameObject3)
	{
		while (gameObject1 && gameObject1.activeInHierarchy && gameObject2 && gameObject2.activeInHierarchy && gameObject3 && gameObject3.activeInHierarchy && coroutine.MoveNext()) yield return coroutine.Current;
	}
}
