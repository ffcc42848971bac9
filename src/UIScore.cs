/*
 * Shows the last and best scores from StatManager each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;

public class UIScore : MonoBehaviour
{
    bool hasStarted;

    public Text lastScore;
    public Text bestScore;

    void OnEnable()
    {
        // OnEnable runs before the first Start, so refreshing from here waits until Start has run
        // once.
        if (!hasStarted)
        {
            return;
        }
        Start();
    }

    void Start()
    {
        hasStarted = true;

        lastScore.text = Singleton<StatManager>.Instance.GetStatFromName("Score").value.ToString();
        bestScore.text = Singleton<StatManager>.Instance.GetStatFromName("TopScore").value.ToString();
    }
}
