/*
 * Button handler that asks the leaderboard singleton to try opening its leaderboard.
 */
using UnityEngine;
using Alrenix.Framework.Utility;
using Alrenix.Module.Leaderboard;

public class OpenLeaderboards : MonoBehaviour {

	public void OnButtonPress() {
		Singleton<Leaderboards>.Instance.TryOpenLeaderboard();
	}
}
