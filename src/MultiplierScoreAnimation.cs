/*
 * Spawns a short-lived popup clone at the player's position plus poppupOffset each time
 * CreatePoppup is called. The clone is parented either to the player, so it moves with them, or to
 * this object. It then plays the DOTween animations on the clone's root and destroys the clone 1.1
 * seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;

public class multiplierScoreAnimation : MonoBehaviour
{
	public GameObject poppup;

	public static multiplierScoreAnimation _;

	private List<GameObject> activePoppups;
	private List<GameObject> availablePoppups;

	public Vector3 poppupOffset = Vector3.forward;
	public bool followPlayerVertically = true;

	void Awake(){
		_ = this;
		availablePoppups = new List<GameObject>();
		activePoppups = new List<GameObject>();
	}

	public void CreatePoppup(){
		GameObject p;
		if (followPlayerVertically) {
			p = Instantiate (poppup, PlayerController._.player);
		} else {
			p = Instantiate (poppup, this.transform);
			foreach (DOTweenAnimation d in p.GetComponentsInChildren<DOTweenAnimation> ()) {
				// Under this object the clone inherits its scale, so dividing by the x scale keeps
				// the local move distance the same in world units; for example, a scale of 2 turns
				// an end value of 1 into 0.5.
				if (d.animationType == DOTweenAnimationType.LocalMove) {
					d.endValueV3 *= 1 / transform.localScale.x;
				}
			}
		}
		p.transform.position = PlayerController._.player.position + poppupOffset;
 
		p.SetActive (true);
		// Only components on the root are played here, although the scale adjustment above also
		// reached children.
		foreach (DOTweenAnimation d in p.GetComponents<DOTweenAnimation>()) {
			d.DOPlay ();
		}
		StartCoroutine (disableGameObject (p, 1.1f));
	}
	IEnumerator disableGameObject(GameObject go, float time){
		yield return new WaitForSeconds (time);
		Destroy (go);
	}
}
