using System.Security.Cryptography;
using System.Text;

namespace Shell
{
    public class Md5
    {
        /// <summary>
        /// The lowercase hex MD5 of the text's UTF-8 bytes, for example "12" gives
        /// c20ad4d76fe97759aa27a0c99bff6710.
        /// </summary>
        static public string Sum(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
