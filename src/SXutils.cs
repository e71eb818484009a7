using System;
using System.Security.Cryptography;
using System.Text;

namespace SXapp
{
    /// <summary>
    /// Small helpers shared by the forms
    /// </summary>
    public static class SXutils
    {
        /// <summary>
        /// Base64 of the UTF-8 bytes of a string
        /// </summary>
        public static string base64Encode(string sz_data)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(sz_data));
        }

        /// <summary>
        /// MD5 of the UTF-8 bytes of a string, as lower-case hex
        /// </summary>
        public static string Md5Hash(string sz_data)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(sz_data)))
                {
                    sb.Append(b.ToString("x2"));
                }
            }
            return sb.ToString();
        }
    }
}
