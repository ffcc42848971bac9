/*
 * Switches between an empty and a full indicator object, so after each SetIndictator call exactly
 * one of the two is active.
 */
using UnityEngine;

public class PanelIndicator : MonoBehaviour {

    public GameObject IndicatorEmpty;
    public GameObject IndicatorFull;

	public void SetIndictator(bool full) {
        if (full) {
            IndicatorEmpty.SetActive(false);
            IndicatorFull.SetActive(true);
        } else {
            IndicatorEmpty.SetActive(true);
            IndicatorFull.SetActive(false);
        }
    }

}
