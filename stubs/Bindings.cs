// Small working replacements of the classes Xamarin's binding generator made from the library's binding
// definitions in src/Shared.iOS.objcbindings.cs: MyIpAddress reads this machine's interfaces;
// WiimuSmartlink stands in for the Wiimu SmartLink SDK (a device module's answer is the host's call
// ModuleAnswers).
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Foundation;

namespace Shared
{
	public delegate void CommunSmartPlugBolck(string arg0);

	public partial class MyIpAddress : NSObject
	{
		static UnicastIPAddressInformation Current()
		{
			var all = NetworkInterface.GetAllNetworkInterfaces()
				.Where(n => n.OperationalStatus == OperationalStatus.Up)
				.SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(a => (n, a)))
				.Where(x => x.a.Address.AddressFamily == AddressFamily.InterNetwork)
				.OrderBy(x => x.n.NetworkInterfaceType == NetworkInterfaceType.Loopback ? 1 : 0)
				.ToList();
			return all.Count > 0 ? all[0].a : null;
		}
		/// <summary>This machine's IPv4 address (loopback only when it has no other).</summary>
		public static string GetIPAddress() => Current()?.Address.ToString();
		/// <summary>The broadcast address of that interface: the address with the host bits of its mask set.</summary>
		public static string GetCurrentBroadcastIP()
		{
			var info = Current();
			if (info == null || info.IPv4Mask == null) return null;
			var address = info.Address.GetAddressBytes();
			var mask = info.IPv4Mask.GetAddressBytes();
			return new System.Net.IPAddress(address.Select((b, i) => (byte)(b | ~mask[i])).ToArray()).ToString();
		}
	}

	public partial class WiimuSmartlink : NSObject
	{
		public static WiimuSmartlink SharedInstance { get; } = new WiimuSmartlink();
		CommunSmartPlugBolck pending;
		/// <summary>The network and password being sent to modules, while provisioning runs.</summary>
		public string Ssid { get; private set; }
		public string Password { get; private set; }
		public bool Provisioning => pending != null;
		public void StartProvision(string ssidStr, string passwdStr, CommunSmartPlugBolck block)
		{
			Ssid = ssidStr;
			Password = passwdStr;
			pending = block;
		}
		public void StopProvision(CommunSmartPlugBolck block) => pending = null;
		/// <summary>A module that heard the network answers: the running provisioning reports it.</summary>
		public void ModuleAnswers(string answer) => pending?.Invoke(answer);
	}
}
