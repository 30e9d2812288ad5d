/*
 * Builds the traffic-exchange API address for a surf mode and a user name. Each mode maps to its
 * own path segment, and the query carries the user name plus a hash token. The token is the
 * lowercase hex MD5 of the UTF-8 user name followed by the local day of the month as two digits,
 * so it changes every day.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ZenbeRix.Browser.Enumerables;

namespace ZenbeRix.Browser.Helpers
{
    public static class ConvertSurfTypeToUrl
    {
        public static string CreateUrlForSurfType(SurfTypeEnum surfTypeEnum, string userName)
        {
            // The modes differ only in the path segment; a value outside the enum, such as a cast
            // from 0, falls to the default branch and throws.
            switch (surfTypeEnum)
            {
                case SurfTypeEnum.Auto:
                    return $"http://www.traffic-exchange.example/auto/browser_api.php?name={userName}&hash={CreateMd5Hash(userName)}";
                case SurfTypeEnum.Manual:
                    return $"http://www.traffic-exchange.example/manual/browser_api.php?name={userName}&hash={CreateMd5Hash(userName)}";
                case SurfTypeEnum.Best:
                    return $"http://www.traffic-exchange.example/best/browser_api.php?name={userName}&hash={CreateMd5Hash(userName)}";
                case SurfTypeEnum.Pay:
                    return $"http://www.traffic-exchange.example/pay/browser_api.php?name={userName}&hash={CreateMd5Hash(userName)}";
                case SurfTypeEnum.Video:
                    return $"http://www.traffic-exchange.example/video/browser_api.php?name={userName}&hash={CreateMd5Hash(userName)}";
                default:
                    throw new Exception("Value of surfTypeEnum doesn't exist");
            }
        }

        private static string CreateMd5Hash(string userName)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            using (var md5Hash = MD5.Create())
            {
                // ReSharper disable once PossibleNullReferenceException
                var data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(userName));

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                var sb = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    // The x2 format gives two lowercase hex digits per byte and keeps leading
                    // zeros, so the 16-byte digest always becomes 32 characters.
                    sb.Append(data[i].ToString("x2"));
                }

                // Example: on the 7th a digest ending in "ab" gives a token ending in "ab07",
                // which is 34 characters; the value changes at local midnight.
                return sb.ToString() + DateTime.Now.Day.ToString("D2");
            }
        }
    }
}
