/*
 * Toggles the level between a floor mode and a lava mode, driving DOTween animations, audio, fog
 * and the camera background. Awake publishes the instance in the static field _. Start registers
 * it with the player controller, restarts the floor animation, shows the warning text object,
 * saves the scene fog color and applies fogColor with the fog effect's alpha at 0. Each
 * SwitchStates call flips currentState and starts two coroutines that blend fog color, camera
 * background and fog alpha over fogChangeTime seconds.
 */
using DG.Tweening;
using DynamicFogAndMist;
using System.Collections;
using UnityEngine;

public class LavaFloorController : MonoBehaviour
{
    public DOTweenAnimation lavaFloorAnimation;

    public GameObject floorIsLavaTextAnimation;

    //the color that fog will be when in lava mode
    public Color fogColor;

    //the amount of time it takes the fog and the lava fog to equalize
    public float fogChangeTime;

    public DynamicFog fogScript;

    private Color oldFogColor;

    private GameObject poppup;

    public DOTweenAnimation[] poppupAnimations;

    private WorldCreator.levelState currentState;

    public Camera mainCamera;

    public static LavaFloorController _;

    public WorldCreator.levelState CurrentState
    {
        get { return currentState; }
    }
        

    private void Awake() {
        _ = this;
    }


    // Use this for initialization
    void Start() {
        PlayerController._.SetfloorController(this);

        lavaFloorAnimation.DORestart();

        if (!floorIsLavaTextAnimation.activeSelf)
        {
            floorIsLavaTextAnimation.SetActive(true);
        }

        oldFogColor = RenderSettings.fogColor;
        RenderSettings.fogColor = fogColor;
        fogScript.alpha = 0;
    }

    public void SwitchStates()
    {
            
        // Entering lava plays the floor animation backwards, restarts the tweens with ids
        // ShowWarningText and moveDown, and sets WorldCreator's wallState to true.
        if (currentState == WorldCreator.levelState.Floor)
        {
            currentState = WorldCreator.levelState.Lava;
            AudioController._.StartLava();
            lavaFloorAnimation.DOPlayBackwards();
            DOTween.Restart("ShowWarningText");

            // Blends from fogColor to the color saved in Start while alpha rises from 0 to 1;
            // leaving lava runs both blends the other way, using the same duration so they finish
            // together.
            StartCoroutine(ChangeFogColor(fogColor, oldFogColor));
            StartCoroutine(ChangeFogAlpha(0, 1));
            DOTween.Restart("moveDown");
                
            WorldCreator._.wallState = true;
        }
        else
        {
            // The lava-trigger event is sent only when leaving lava while the player is alive.
            if (!PlayerController._.dead)
                Alrenix.Framework.Utility.SingletonClass<Alrenix.Framework.Events.GameEventManager>.Instance.Notify("OnLavaTrigger", new Alrenix.Framework.Events.GameEventArgs(1));

            currentState = WorldCreator.levelState.Floor;
            lavaFloorAnimation.DORestart();
            AudioController._.StopLava();

            StartCoroutine(ChangeFogColor(oldFogColor, fogColor));
            StartCoroutine(ChangeFogAlpha(1, 0));
            DOTween.Restart("moveUp");


            WorldCreator._.wallState = false;
                
        }
    }

    public void DeletePoppup()
    {

    }

    //changes the color of the fog 
    IEnumerator ChangeFogColor(Color from, Color to)
    {
        float fogChangeTimer = 0;

        while (fogChangeTimer < fogChangeTime)
        {
            RenderSettings.fogColor = Color.Lerp(from, to, fogChangeTimer / fogChangeTime);
            mainCamera.backgroundColor = Color.Lerp(from, to, fogChangeTimer / fogChangeTime);

            fogChangeTimer += Time.deltaTime;

            yield return null;
        }

        // The loop exits before t reaches 1, so the exact target is assigned here; with
        // fogChangeTime of 0 the loop is skipped and this snap is the whole change.
        RenderSettings.fogColor = to; 
        mainCamera.backgroundColor = to;

        yield break;
    }

    IEnumerator ChangeFogAlpha(float from, float to)
    {
        float fogChangeTimer = 0;

        while (fogChangeTimer < fogChangeTime)
        {
            // Linear blend: with fogChangeTime 2 and 0.5 s elapsed, t is 0.25, so a change from 0
            // to 1 gives an alpha of 0.25.
            fogScript.alpha = from + (to - from) * (fogChangeTimer / fogChangeTime);

            fogChangeTimer += Time.deltaTime;

            yield return null;
        }

        fogScript.alpha= to;

        yield break;
    }


}
