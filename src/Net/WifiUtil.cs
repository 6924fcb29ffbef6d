/*
 * Singleton that asks the iOS hotspot configuration manager to join a named Wi-Fi network and
 * reports the outcome through a bool callback.
 */
using System;
using Newtonsoft.Json;
using NetworkExtension;
using Foundation;

namespace Shared.Net
{
	public class WifiUtil
	{
		private static WifiUtil ourInstance = new WifiUtil();

		public static WifiUtil Instance
		{
			get { return ourInstance; }
		}

		public WifiUtil()
		{
		}

		/// <summary>
		/// Connects to a Wi-Fi network
		/// </summary>
		/// <param name="action">true if connected or already associated, otherwise false</param>
		public void ConnectToWifi(Action<bool> action, string wifiName, string wifiPwd = null)
		{
			// A null or empty password selects the open-network configuration; otherwise the
			// password overload is used with its bool set to false.
			var configuration = string.IsNullOrEmpty(wifiPwd) ? new NEHotspotConfiguration(wifiName) : new NEHotspotConfiguration(wifiName, wifiPwd, false);
			NEHotspotConfigurationManager.SharedManager.ApplyConfiguration(configuration, (error) =>
			{
				if (action != null)
				{
					// An error whose text contains "already associated" still counts as success;
					// with a null callback the result is dropped.
					if (error == null || error.ToString().Contains("already associated"))
					{
						action(true);
					}
					else
					{
						action(false);
					}
				}
			});
		}
	}
}
