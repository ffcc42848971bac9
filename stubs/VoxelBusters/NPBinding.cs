// Stand-in for the VoxelBusters native plugins' entry point: plain services that print what a
// device would show instead of calling native code.
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

public static class NPBinding
{
    public static readonly NativeUI UI = new NativeUI();
    public static readonly Sharing Sharing = new Sharing();
    public static readonly NativeUtility Utility = new NativeUtility();
    public static readonly GameServices GameServices = new GameServices();
    public static readonly Billing Billing = new Billing();
}
