/*
 * Mirrors ScoreController's current score into the sibling Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScoreIngame : MonoBehaviour
{
    Text scoreText;

	void Start ()
    {
        scoreText = GetComponent<Text>();
    }
	
	void Update ()
    {
        scoreText.text = ScoreController._.score.ToString();
    }
}
