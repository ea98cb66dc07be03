// Stands in for NCUtils, the studio SDK's native share sheet; what was shared is kept.
using System.Collections.Generic;

public static class NCUtils
{
    public class ShareRecord
    {
        public string Text;
        public string Url;
        public string ImagePath;
    }

    /// <summary>Stand-in only: every share, in order.</summary>
    public static readonly List<ShareRecord> Shared = new List<ShareRecord>();

    public static void ShareMore(string text, string url, string imagePath)
    {
        Shared.Add(new ShareRecord { Text = text, Url = url, ImagePath = imagePath });
    }
}
