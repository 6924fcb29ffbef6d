/*
 * Exposes the device's local and broadcast IPv4 addresses, taken from the native MyIpAddress
 * binding as strings and parsed into IPAddress.
 */
using System.Net;
using Foundation;

namespace Shared.Net
{
	public class NetWiFi
	{
		public NetWiFi()
		{
		}

		/// <summary>
		/// 获取本机IP
		/// </summary>
		public static string GetIPAddress()
		{
			return MyIpAddress.GetIPAddress();
		}

		/// <summary>
		/// 获取本机IP
		/// </summary>
		public IPAddress IpAddress
		{
			// IPAddress.Parse throws if the native string is null or not a valid address.
			get { return IPAddress.Parse(GetIPAddress()); }
		}
		/// <summary>
		/// 获取本机广播IP
		/// </summary>
		public IPAddress BroadcastIpAddress
		{
			get { return IPAddress.Parse(MyIpAddress.GetCurrentBroadcastIP()); }
		}
	}
}
