using System.Net;
using SystemConfiguration;

namespace Shared
{
	/// <summary>
	/// Tells how the internet is reached now: through Wi-Fi, the carrier's data network, or not at all.
	/// </summary>
	internal static class MyReachability
	{
		public static MyNetworkStatus InternetConnectionStatus()
		{
			NetworkReachabilityFlags flags;
			using (var reachability = new NetworkReachability(new IPAddress(0)))
			{
				if (!reachability.TryGetFlags(out flags) || (flags & NetworkReachabilityFlags.Reachable) == 0)
				{
					return MyNetworkStatus.NotReachable;
				}
			}
			if ((flags & NetworkReachabilityFlags.IsWWAN) != 0)
			{
				return MyNetworkStatus.ReachableViaCarrierDataNetwork;
			}
			return MyNetworkStatus.ReachableViaWiFiNetwork;
		}
	}
}
