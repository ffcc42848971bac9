/*
 * Button handler that plays the shared button-press sound through the audio controller singleton.
 */
using UnityEngine;

public class PlayButtonSound : MonoBehaviour {

    public void ButtonPress() {
        AudioController._.ButtonPress();
    }
}
