// Stands in for CryptUtils, the studio SDK's hashing helper; MD5 through System.Security.Cryptography.
using System.Security.Cryptography;
using System.Text;

public static class CryptUtils
{
    /// <summary>MD5 of the text in the given encoding, as upper-case hex.</summary>
    public static string Md5(string input, Encoding encoding)
    {
        byte[] hash = MD5.HashData((encoding ?? Encoding.UTF8).GetBytes(input ?? ""));
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash) sb.Append(b.ToString("X2"));
        return sb.ToString();
    }
}
