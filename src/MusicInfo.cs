using Shared.Net;

namespace Shared
{
	/// <summary>
	/// The music feature: starts the music file server on the phone's Wi-Fi address.
	/// </summary>
	public class MusicInfo
	{
		public MusicInfo()
		{
			com.renveto.on.Server.Start(new NetWiFi().IpAddress);
		}
	}
}
