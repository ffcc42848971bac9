/*
 * Copies the player's heart count into the sibling Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeartsIngame : MonoBehaviour
{
    Text heartsText;

    // Use this for initialization
    void Start()
    {
        heartsText = GetComponent<Text>();
    }

    void Update()
    {
        heartsText.text = PlayerController._.hearts.ToString();
    }
}
