using UnityEngine;
using Alrenix.Framework.Saving;

public class Version : MonoBehaviour {

    /// <summary>
    /// From 1.0.3 on, the IDs have an extra digit (1.0.4 is 1040). The order stays numeric, so the
    /// &lt; test below still works.
    /// </summary>
    public const int VersionUnknown = 0;
    public const int Version100 = 100;
    public const int Version101 = 101;
    public const int Version102 = 102;
    public const int Version103 = 103;
    public const int Version103_Hotfix = 1031;
    public const int Version103_2 = 1032;
    public const int Version104 = 1040;
    public const int Version105 = 1050;
    public const int CurrentVersion = Version104;

    public static bool IsFirstTimeOnCurrentVersion = false;

    public static int PreviousVersion;

    void Awake()    //Allows for checking gone before, perfect for updating player store
    {
        int savedVersion = SaveManager.Load<int>("FloorIsLava_VersionID");  //See if there is a previous version
        PreviousVersion = savedVersion;

        if (savedVersion == VersionUnknown) //Unkown
        {
            IsFirstTimeOnCurrentVersion = true;
        }

        // Any older stored ID, including 0 when nothing was saved, counts as a first launch. A
        // newer stored ID leaves the flag false.
        if (savedVersion < CurrentVersion) //Version changed
        {
            IsFirstTimeOnCurrentVersion = true;
        }

        if (savedVersion == CurrentVersion)
        {
            IsFirstTimeOnCurrentVersion = false;
        }

        // Saved on every launch, so the flag is true only on the first launch after an update.
        SaveManager.Save(CurrentVersion, "FloorIsLava_VersionID");   //Save the new current version
    }

}
