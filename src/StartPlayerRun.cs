using UnityEngine;

public class StartPlayerRun : MonoBehaviour
{
    public void ButtonPressed() //Setup Player on button to ensure Player is set up only after menu has loaded
    {
        // The character must be set up before StartRun is called.
        PlayerSetupManager._.SetupCharacter();
        PlayerController._.StartRun();
    }

}
