/*
 * Renders the camera into a 500×500 image after writing the current score into the UI. The image
 * then either fills a widget image or is saved as a PNG and offered through the native share sheet
 * with the score text. SaveScreenShot reactivates the camera object and starts the Save coroutine,
 * which deactivates that object again when it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Stats;

[RequireComponent(typeof(Camera))]
public class ShareScreenshot : MonoBehaviour
{
    public static ShareScreenshot _;

    public Text score;
    /// <summary>
    /// Set once in OnEnable to the persistent data path; every capture is written there as
    /// screenshot.png.
    /// </summary>
    private string SaveFolder;
    public RenderTexture finalTex;

    [Header("Screenshots")]
    public RawImage screenshotSlot;
    public RawImage widgetImage;

    [Header("UI Parts")]
    public GameObject topBar;
    public GameObject bottomBar;

    /// <summary>
    /// The [score] and [link] placeholders are filled on each capture; currentShareText keeps the
    /// result for the share sheet.
    /// </summary>
    public string shareText = "OMG! I scored [score] points in #JellyEscape ! Can you beat my score? [link]!";
    private string currentShareText = "OMG! I scored [score] points in #JellyEscape ! Can you beat my score? [link]!";

    public string linkToJellyEscape = "http://onelink.to/rush";

    void Awake()
    {
        _ = this;
    }

    void OnEnable()
    {
        if (string.IsNullOrEmpty(SaveFolder))
        {
            SaveFolder = Application.persistentDataPath;
        }
    }


    public void SaveScreenshotWidget()
    {
        // The bars are hidden so they are left out of the widget image; nothing here shows them
        // again.
        topBar.SetActive(false);
        bottomBar.SetActive(false);
        SaveScreenShot(false);
    }

    public void SaveScreenShotNormal()
    {
        SaveScreenShot(true);
    }

    [ContextMenu("save screenshot")]
    public void SaveScreenShot(bool save)
    {
        // Save ends by turning this object off, so it must be active again before the coroutine
        // can start.
        gameObject.SetActive(true);

        string _score = Singleton<StatManager>.Instance.GetStatFromName("Score").value.ToString();
        // For example, a score of 1200 turns "[score] points" into "1200 points".
        currentShareText = shareText.Replace("[score]", _score.ToString());
        currentShareText = currentShareText.Replace("[link]", linkToJellyEscape);

        score.text = _score.ToString();
        StartCoroutine(Save(save));
    }

    IEnumerator Save(bool save)
    {
        finalTex = new RenderTexture(500, 500, 0, RenderTextureFormat.ARGB32);
        GetComponent<Camera>().targetTexture = finalTex;

        // Waiting one frame lets the new score text and the hidden bars appear in the render.
        yield return null;
        GetComponent<Camera>().Render();

        Texture2D newTex = new Texture2D(finalTex.width, finalTex.height, TextureFormat.RGB24, false);
        RenderTexture.active = finalTex;
        newTex.ReadPixels(new Rect(0, 0, finalTex.width, finalTex.height), 0, 0);
        newTex.Apply();
        RenderTexture.active = null;

        if (!save)
        {
            widgetImage.texture = newTex;
        }

        if (save)
        {
            var bytes = newTex.EncodeToPNG();
            // Replaces any earlier capture at the fixed path that the share sheet attaches.
            System.IO.File.Delete(SaveFolder + "/screenshot.png");
            System.IO.File.WriteAllBytes(SaveFolder + "/screenshot.png", bytes);

            var shareSheet = new ShareSheet();
            shareSheet.AttachImageAtPath(SaveFolder + "/screenshot.png");
            shareSheet.Text = currentShareText;

            NPBinding.UI.SetPopoverPointAtLastTouchPosition();
            NPBinding.Sharing.ShowView(shareSheet, callback);
        }

        // The Camera sits on this object, so this turns the capturer off until the next
        // SaveScreenShot.
        GetComponent<Camera>().gameObject.SetActive(false);
    }

    void callback(eShareResult response)
    {
    }

}
