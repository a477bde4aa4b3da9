using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[NotConverted]
[NotRenamed]
public static class MD5Wrapper
{

    ///<summary> Hash a plaintext String into an MD5 hash </summary>
    ///
    ///<param name="strToEncrypt"> A string to be hashed </param>
    /// 
    /// <returns>The MD5 hash as a hexadecimal string</returns>
	[NotRenamed]
    public static string Md5Sum(string strToEncrypt)
    {
        // Text is encoded as UTF-8 before hashing, and a null string throws here.
        var ue = new UTF8Encoding();
        var bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        var md5 = new MD5CryptoServiceProvider();
        var hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        var hashString = string.Empty;

        for (var i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits. For example, 10 gives "a", which is
            // padded to "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
