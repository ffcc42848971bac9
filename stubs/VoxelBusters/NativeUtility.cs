// Stand-in for the VoxelBusters utility service: the app's bundle id and store links, printed.
using System;

namespace VoxelBusters.NativePlugins
{
    public class NativeUtility
    {
        public string BundleIdentifier = "com.company.game";

        public string GetBundleIdentifier()
        {
            return BundleIdentifier;
        }

        public void OpenStoreLink(string applicationId)
        {
            Console.WriteLine("[Store] open store page of " + applicationId);
        }
    }
}
