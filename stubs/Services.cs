// Stand-in for iOS's UserNotifications, NetworkExtension (hotspot configuration), SystemConfiguration
// (reachability and the joined Wi-Fi network), MediaPlayer (the system volume view)
// and Xamarin.Essentials' DeviceInfo. The device's state is set by the host (the
// network joined, its Wi-Fi interfaces, the device model) and its answer to a Wi-Fi join is played by a call
// (Answers); the rest keeps its state.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace UserNotifications
{
	/// <summary>The library imports the namespace and calls nothing in it.</summary>
	public partial class UNUserNotificationCenter : NSObject { }
}

namespace NetworkExtension
{
	public partial class NEHotspotConfiguration : NSObject
	{
		public NEHotspotConfiguration(string ssid) { Ssid = ssid; }
		public NEHotspotConfiguration(string ssid, string passphrase, bool isWep) { Ssid = ssid; Passphrase = passphrase; IsWep = isWep; }
		public string Ssid { get; }
		public string Passphrase { get; }
		public bool IsWep { get; }
	}

	public partial class NEHotspotConfigurationManager : NSObject
	{
		public static NEHotspotConfigurationManager SharedManager { get; } = new NEHotspotConfigurationManager();
		Action<NSError> pending;
		public NEHotspotConfiguration LastConfiguration { get; private set; }
		public void ApplyConfiguration(NEHotspotConfiguration configuration, Action<NSError> completionHandler)
		{
			LastConfiguration = configuration;
			pending = completionHandler;
		}
		/// <summary>The device answers the join asked last, on another thread: null for success, else the error.</summary>
		public void Answers(NSError error)
		{
			var completionHandler = pending;
			pending = null;
			System.Threading.Tasks.Task.Run(() => completionHandler?.Invoke(error));
		}
	}
}

namespace SystemConfiguration
{
	[Flags] public enum NetworkReachabilityFlags : uint { Reachable = 2, IsWWAN = 1 << 18 }

	/// <summary>How the device reaches the network now; the host sets Current.</summary>
	public partial class NetworkReachability : IDisposable
	{
		public static NetworkReachabilityFlags Current = NetworkReachabilityFlags.Reachable;
		public NetworkReachability(System.Net.IPAddress address) { }
		public bool TryGetFlags(out NetworkReachabilityFlags flags) { flags = Current; return true; }
		public void Dispose() { }
	}

	public static class CaptiveNetwork
	{
		public static readonly NSString NetworkInfoKeySSID = new NSString("SSID");
		/// <summary>The Wi-Fi network the device has joined, or null; the host sets it.</summary>
		public static string JoinedSsid;
		/// <summary>The device's supported Wi-Fi interfaces; null, as iOS gives, when it has none. The host may take them away.</summary>
		public static string[] SupportedInterfaces = { "en0" };
		public static int TryGetSupportedInterfaces(out string[] supportedInterfaces) { supportedInterfaces = SupportedInterfaces; return 0; }
		public static int TryCopyCurrentNetworkInfo(string interfaceName, out NSDictionary currentNetworkInfo)
		{
			currentNetworkInfo = JoinedSsid == null ? null : NSDictionary.FromObjectAndKey(new NSString(JoinedSsid), NetworkInfoKeySSID);
			return 0;
		}
	}
}

namespace MediaPlayer
{
	/// <summary>The system volume view: its slider is the device's media volume (0..1).</summary>
	public partial class MPVolumeView : UIView
	{
		public MPVolumeView(CGRect frame) : base(frame) { AddSubview(new UISlider(new CGRect(0, 0, frame.Width, frame.Height))); }
	}
}

namespace Xamarin.Essentials
{
	/// <summary>The device's model identifier, e.g. "iPhone11,6"; the host sets it.</summary>
	public static class DeviceInfo
	{
		public static string Model { get; set; } = "iPhone10,4";
	}
}
