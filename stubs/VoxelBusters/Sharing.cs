// Stand-in for the VoxelBusters share sheet: showing it prints the text and the attached image path.
using System;

namespace VoxelBusters.NativePlugins.Internal
{
    public class ShareImageUtility
    {
        public string ImagePath { get; private set; }

        public void AttachImageAtPath(string path)
        {
            ImagePath = path;
        }
    }
}

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult
    {
        CLOSED
    }

    public class ShareSheet : Internal.ShareImageUtility
    {
        public string Text { get; set; }
    }

    public class Sharing
    {
        public void ShowView(ShareSheet sheet, Action<eShareResult> onCompletion)
        {
            Console.WriteLine("[Share] text: " + sheet.Text + " image: " + sheet.ImagePath);
            // Reports CLOSED at once, whereas the plugin reports after the user closes the sheet.
            if (onCompletion != null)
            {
                onCompletion(eShareResult.CLOSED);
            }
        }
    }
}
