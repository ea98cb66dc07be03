// Stand-in for ParadoxNotion's StringUtils (library not available here): the string helpers the game calls.
namespace ParadoxNotion
{
    public static class StringUtils
    {
        /// <summary>Cuts a string to at most max characters, the last three of them "...".</summary>
        public static string CapLength(this string s, int max)
        {
            if (string.IsNullOrEmpty(s) || s.Length <= max || max <= 3) return s;
            return s.Substring(0, max - 3) + "...";
        }
    }
}
