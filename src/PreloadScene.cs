/*
 * Loads the scene at build index 1 in the background but holds back activation until loading
 * reaches 0.9 and at least minimumLoadTime has passed. When Telbetor and ads are enabled, it then
 * waits until the Telbetor promo has been shown or maximumLoadTime is reached before switching
 * scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreloadScene : MonoBehaviour
{
    public bool EnableTelbetor = true;

    private AsyncOperation op;

    /// <summary>
    /// The load state.
    /// </summary>
    private float loadState;

    /// <summary>
    /// Load bar state.
    /// </summary>
    private float loadBarState;

    public float minimumLoadTime = 3f;
    public float maximumLoadTime = 5f;
    private readonly WaitForSeconds Wait0_1s = new WaitForSeconds(0.1f);
    private float wait;

    // Use this for initialization
    private void Start()
    {
        if (EnableTelbetor && Ads._.adsEnabled)
        {
            TelbetorPromo.RequestTelbetorPromo();
        }
        StartCoroutine(LoadNextScene());
    }

    private IEnumerator LoadNextScene()
    {
        wait = 0f;

        op = SceneManager.LoadSceneAsync(1);
        // While activation is held back, Unity stops progress at 0.9, which is why the loop checks
        // 0.9 rather than 1.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f || wait < minimumLoadTime)
        {
            yield return Wait0_1s;
            // Time is counted by adding 0.1 after each wait rather than measured, so both limits
            // are in those counted steps.
            wait += 0.1f;
        }

        while (EnableTelbetor && !Ads._.didShowTelbetor && wait < maximumLoadTime && Ads._.adsEnabled)
        {
            yield return Wait0_1s;
            wait += 0.1f;
        }

        op.allowSceneActivation = true;

        yield return op;
    }
}
