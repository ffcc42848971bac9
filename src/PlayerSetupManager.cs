/*
 * Replaces the placeholder player object in the scene with an instance of the selected character's
 * model. It copies the player's controller, collider and rigidbody onto the new model, moves the
 * attached effect objects across, then destroys the placeholder. Setup runs from Start, and again
 * each time a scene finishes loading, through a handler registered in OnEnable and removed in
 * OnDisable. On the first launch it also writes a save key, sends the starting currency through
 * the event manager and saves all stats.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Module.Character;
using DG.Tweening;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerSetupManager : MonoBehaviour
{
    /// <summary>
    /// Set to the most recent instance in Awake; other code reaches this manager through it.
    /// </summary>
    public static PlayerSetupManager _;

    /// <summary>
    /// The character scene object, maintained if the first default character is chosen.
    /// </summary>
    private GameObject characterSceneObject;
    /// <summary>
    /// Save key whose presence alone marks first-play setup as done; the stored value is never read
    /// here.
    /// </summary>
    static string FirstTimePlayingKey = "FirstTimePlayingKey";

    /// <summary>
    /// Stays null while no character is selected, and then SetupCharacter leaves the scene
    /// unchanged.
    /// </summary>
    private CharacterItem currentCharacter;

    public int newCharacterStartCurrency = 75;

    private void Awake()
    {
        _ = this;
    }

    // Use this for initialization
    void Start ()
    {
        characterSceneObject = PlayerController._.gameObject;
        // The scene-loaded handler runs before Start; when it has already set up the character,
        // it is not set up a second time here.
        if (currentCharacter == null && CharacterSelect._ != null && CharacterSelect._.SelectedCharacter != null)
        {
            SetupCharacter();
        }

        // The key is absent only before the first setup, and FirstPlayerSetup saves it, so the
        // starting currency is granted once.
        if (!ES2.Exists(FirstTimePlayingKey))
        {
            FirstPlayerSetup();
        }
	}

    private void FirstPlayerSetup()
    {
        // Writing the key before the grant means every later Start skips this block, whatever
        // value was stored.
        ES2.Save(false, FirstTimePlayingKey);

        // The starting currency goes out as an "UpdateCurrency" event for listeners to apply; the
        // stats are saved after it.
        SingletonClass<GameEventManager>.Instance.Notify("UpdateCurrency", new GameEventArgs(newCharacterStartCurrency));
        Singleton<StatManager>.Instance.SaveAllStats();
    }

    private void GetCharacterItem()
    {
        if (CharacterSelect._ != null && CharacterSelect._.SelectedCharacter != null)
        {
            // The cache is only overwritten when a selection exists, so an earlier choice is kept
            // if the selector is gone.
            currentCharacter = CharacterSelect._.SelectedCharacter;
        }
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Re-reads the placeholder for the newly loaded scene, because the stored reference
        // belongs to the previous scene.
        characterSceneObject = PlayerController._.gameObject;
        SetupCharacter();
    }

    /// <summary>
    /// Sets up the character.
    /// </summary>
    public void SetupCharacter()
    {
        GetCharacterItem();

        // Falls back to the current player controller's object when no placeholder is stored yet.
        if (characterSceneObject == null)
        {
            characterSceneObject = PlayerController._.gameObject;
        }
       
        if (currentCharacter != null && characterSceneObject != null)
        {
            // The model is spawned at the placeholder's position and rotation, so the player keeps
            // its place during the swap.
            GameObject newCharacterObject = Instantiate(currentCharacter.Model);
            newCharacterObject.transform.position = characterSceneObject.transform.position;
            newCharacterObject.transform.rotation = characterSceneObject.transform.rotation;

            // CopyComponent copies only public fields, so properties such as the collider's size,
            // center and trigger flag and the rigidbody's kinematic and gravity flags are set one
            // by one below.
            CopyComponent(characterSceneObject.GetComponent<PlayerController>(), newCharacterObject);
            CopyComponent(characterSceneObject.GetComponent<BoxCollider>(), newCharacterObject);
            CopyComponent(characterSceneObject.GetComponent<Rigidbody>(), newCharacterObject);

            PlayerController base_character = characterSceneObject.GetComponent<PlayerController>();
            PlayerController model = newCharacterObject.GetComponent<PlayerController>();

            model.GetComponent<BoxCollider>().size = base_character.GetComponent<BoxCollider>().size;
            model.GetComponent<BoxCollider>().center = base_character.GetComponent<BoxCollider>().center;
            model.GetComponent<BoxCollider>().isTrigger = base_character.GetComponent<BoxCollider>().isTrigger;

            model.GetComponent<Rigidbody>().isKinematic = base_character.GetComponent<Rigidbody>().isKinematic;
            model.GetComponent<Rigidbody>().useGravity = base_character.GetComponent<Rigidbody>().useGravity;

            // Effect objects are re-parented from the placeholder to the new model first, because
            // destroying the placeholder also destroys its children.
            base_character.rocketObject.transform.parent = newCharacterObject.transform;
            model.rocketObject = base_character.rocketObject;

            base_character.balloonObject.transform.parent = newCharacterObject.transform;
            model.balloonObject = base_character.balloonObject;

            model.jumpOnFireParticles = base_character.jumpOnFireParticles;
            model.reviveParticles = base_character.reviveParticles;
            model.multiplierParticlesLanding = base_character.multiplierParticlesLanding;
            // Landing particles kept under the placeholder move with it; ones placed in the world stay.
            if (model.multiplierParticlesLanding.transform.parent == characterSceneObject.transform)
                model.multiplierParticlesLanding.transform.parent = newCharacterObject.transform;

            base_character.multiplierParticles.transform.parent = newCharacterObject.transform;
            model.multiplierParticles = base_character.multiplierParticles;
            base_character.jumpOnFireParticles.gameObject.transform.parent = newCharacterObject.transform;
            base_character.shadowProjector.gameObject.transform.parent = newCharacterObject.transform;
            model.shadowProjector = base_character.shadowProjector;
            model.reviveParticles.transform.parent = newCharacterObject.transform;

            // Renderer, player transform and animator are pointed at the new model's own objects
            // rather than the placeholder's.
            model.meshRenderer = model.GetComponentInChildren<SkinnedMeshRenderer>();

            model.player = newCharacterObject.transform;
            model.animator = newCharacterObject.GetComponent<Animator>();

            // The new model then stands in as the placeholder, so a later setup in the same scene
            // swaps it in turn.
            Destroy(characterSceneObject);
            characterSceneObject = newCharacterObject;
        }
    }

    // Update is called once per frame
    void Update ()
    {
  
	}

    private void OnEnable()
    {
        // The matching unsubscribe in OnDisable stops scene loads from calling into a disabled or
        // destroyed manager.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Uses the runtime type rather than T, so a subclass is copied as that subclass. For a
    /// PlayerController, this adds a new PlayerController to destination, sets each public instance
    /// field from the original and returns it cast to T.
    /// </summary>
    static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        Type type = original.GetType();
        Component copy = destination.AddComponent(type);

        FieldInfo[] fields = type.GetFields();
        foreach (FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }

  
}
