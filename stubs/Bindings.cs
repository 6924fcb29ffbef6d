// Small working replacements of the classes Xamarin's binding generator made from the library's binding
// definitions (src/Shared.iOS.objcbindings.cs, src/AM_PopTip.cs): MyIpAddress reads this machine's
// interfaces; WiimuSmartlink stands in for the Wiimu SmartLink SDK (a device module's answer is the
// host's call ModuleAnswers); AMPopTip stands in for the AMPopTip library's tip bubble.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CoreGraphics;
using Foundation;
using UIKit;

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
		public void StopProvision(CommunSmartPlugBolck block)
		{
			pending = null;
			block?.Invoke("stop");
		}
		/// <summary>A module that heard the network answers: the running provisioning reports it.</summary>
		public void ModuleAnswers(string answer) => pending?.Invoke(answer);
	}

	/// <summary>A tip bubble shown in a view, pointing at a frame; it removes itself after the duration.</summary>
	public partial class AMPopTip : UIView
	{
		public static AMPopTip PopTip() => new AMPopTip();
		public UIColor PopoverColor { get; set; }
		public UILabel Label { get; } = new UILabel();
		public CGRect FromFrame { get; private set; }
		/// <summary>The library's AMPopTipDirection (Up, Down, Left, Right, None); that enum lives in the library.</summary>
		public int Direction { get; private set; }
		/// <summary>direction is the library's AMPopTipDirection, passed by value since that enum lives in the library.</summary>
		public void ShowText<TDirection>(string text, TDirection direction, nfloat maxWidth, UIView view, CGRect frame, double interval) where TDirection : struct, IConvertible
		{
			Direction = direction.ToInt32(null);
			FromFrame = frame;
			Label.Text = text;
			Label.Lines = 0;
			BackgroundColor = PopoverColor;
			var size = UIStringDrawing.StringSize(text, Label.Font);
			nfloat width = maxWidth > 0 && size.Width > maxWidth ? maxWidth : size.Width;
			nfloat height = size.Height * (nfloat)Math.Ceiling((double)(size.Width / (width > 0 ? width : 1)));
			nfloat gap = 8;
			nfloat x = frame.GetMidX() - width / 2, y = frame.GetMidY() - height / 2;
			switch (Direction)
			{
				case 0: y = frame.Y - height - gap; break;
				case 1: y = frame.Bottom + gap; break;
				case 2: x = frame.X - width - gap; break;
				case 3: x = frame.Right + gap; break;
			}
			Frame = new CGRect(x, y, width, height);
			Label.Frame = new CGRect(0, 0, width, height);
			AddSubview(Label);
			view.AddSubview(this);
			if (interval > 0) UIView.AnimateNotify(interval, () => { }, finished => Hide());
		}
		public void Hide() => RemoveFromSuperview();
	}
}
