/*
 * Button handler that forwards the press to the share manager's screenshot save.
 */
using UnityEngine;
using Alrenix.Framework.Utility;
using Alrenix.Module.Leaderboard;

public class OpenShareManager : MonoBehaviour {

	public void OnButtonPress() {
		ShareManager._.SaveScreenshot ();
    }
}
