/*
 * Picks a random background texture for the share image each time it is enabled and again before
 * saving, then asks the ShareScreenshot instance to save the screenshot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareManager : MonoBehaviour
{
    public static ShareManager _;

    public ShareScreenshot ShareScreenshot;

    public Texture2D[] BackgroundImages;

    public Image CanvasImage;

    private void OnEnable()
    {
        _ = this;
        CanvasImage.material.mainTexture = BackgroundImages[Random.Range(0, BackgroundImages.Length)];
    }

    void Start()
    {
        // Publishes the assigned ShareScreenshot as that class's static instance, which
        // SaveScreenshot then calls.
        global::ShareScreenshot._ = ShareScreenshot;
    }

    public void SaveScreenshot()
    {
        CanvasImage.material.mainTexture = BackgroundImages[Random.Range(0, BackgroundImages.Length)];
        global::ShareScreenshot._.SaveScreenShotNormal();
    }
}
