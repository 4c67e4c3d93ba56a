/*
 * String and Uri extensions that resolve a URI's host to IP addresses; every overload ends in one
 * blocking DNS lookup, and the single-address form takes the first result.
 */
using System.Net;

namespace Commons
{
    static public class UriExtensions
    {
        static public IPAddress ResolveIP(this string uriString)
        {
            return new System.Uri(uriString).ResolveIP();
        }

        static public IPAddress[] ResolveIPs(this string uriString)
        {
            return new System.Uri(uriString).ResolveIPs();
        }

        static public IPAddress ResolveIP(this System.Uri uri)
        {
            var ips = uri.ResolveIPs();
            // Null when the lookup returns no addresses.
            return ips.Length==0 ? null : ips[0];
        }

        static public IPAddress[] ResolveIPs(this System.Uri uri)
        {
            return Dns.GetHostEntry(uri.DnsSafeHost).AddressList;
        }
    }
}
