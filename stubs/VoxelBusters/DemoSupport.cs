// Stand-in for the VoxelBusters demo support types that the kept demo components name (compile only).
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}

namespace VoxelBusters.NativePlugins
{
    public class AddressBookContact
    {
    }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView
    {
    }
}
