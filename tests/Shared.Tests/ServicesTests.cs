/*
 * Checks the camera monitor, file server, volume, Wi-Fi, network address and utility services by
 * running them against local servers and simulated device answers. The UrlMonitor tests share two
 * fields with Camera: its background thread counts every request and serves whatever bytes frame
 * holds at that moment, so a test can swap the image mid-run and measure the polling rate. File
 * server tests take a port from FreePort and fetch through Get, which first waits for the server
 * to accept connections. Tests that change static state, such as Volume.VolumeChange or
 * CaptiveNetwork.JoinedSsid, set it back, because all tests run one at a time in one process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.renveto.on;
using Foundation;
using NetworkExtension;
using QRCoder;
using Shared.Net;
using SystemConfiguration;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	public class ServicesTests
	{
		/// <summary>
		/// The camera thread increments this with Interlocked, counting 401 answers too, and tests
		/// read it to count polls.
		/// </summary>
		int requests;
		/// <summary>
		/// The camera thread reads this on each request, so assigning a new Png changes the next
		/// frame it serves.
		/// </summary>
		byte[] frame;

		[Fact]
		public void UrlMonitorShowsEachPolledFrameAQuarterTurnClockwise()
		{
			TestApp.Start();
			var monitor = new UrlMonitor { UserName = "admin", Password = "secret" };
			Application.MainPage.AddChidren(monitor);
			var view = (UIImageView)monitor.RealView;
			frame = Png(System.Drawing.Color.Red);
			using (Camera(out monitor.URL))
			{
				monitor.Start();
				// The 3x2 frame comes out 2x3: its bottom row is the left column, its top row the right.
				Assert.True(Until(() => view.Image != null));
				Assert.Equal(new CoreGraphics.CGSize(2, 3), view.Image.Size);
				Assert.Equal(new[] { "0000ff", "ff0000", "ffffff", "ffffff", "ffffff", "00ff00" },
					new[] { (0, 0), (1, 0), (0, 1), (1, 1), (0, 2), (1, 2) }.Select(p => Rgb(view.Image, p.Item1, p.Item2)));
				frame = Png(System.Drawing.Color.Yellow);
				// Only the corner pixel changes colour, so (1,0) turning yellow proves that a
				// later poll replaced the image.
				Assert.True(Until(() => Rgb(view.Image, 1, 0) == "ffff00"));
				int before = requests;
				Thread.Sleep(1000);
				// A range of 4 to 11 requests per second bounds the polling rate; a second polling
				// loop would roughly double the count.
				Assert.InRange(requests - before, 4, 11);
				// Stopped and started again while its loop sleeps, it still polls in one loop.
				monitor.Stop();
				monitor.Start();
				before = requests;
				Thread.Sleep(1000);
				Assert.InRange(requests - before, 4, 11);
				monitor.Stop();
				// The 300 ms pause lets a poll already in flight finish before counting starts,
				// and no request may follow in the next 400 ms.
				Thread.Sleep(300);
				before = requests;
				Thread.Sleep(400);
				Assert.Equal(before, requests);
			}
		}

		[Fact]
		public void MusicInfoServesCachedFilesOnThisMachinesAddressUntilStopped()
		{
			var song = Encoding.ASCII.GetBytes(new string('x', 3000));
			File.WriteAllBytes(Path.Combine(Caches, "song.mp3"), song);
			Server.Port = FreePort();
			// Constructing MusicInfo is what starts Server here; the test makes no explicit Start
			// call.
			new MusicInfo();
			var url = $"http://{new NetWiFi().IpAddress}:{Server.Port}/?f=song.mp3";
			try { Assert.Equal(song, Get(url)); }
			finally { Server.Stop(); File.Delete(Path.Combine(Caches, "song.mp3")); }
			// After Stop, the same url must fail, and WebClient raises WebException.
			Assert.Throws<WebException>(() => new WebClient().DownloadData(url));
		}

		[Fact]
		public void NetWiFiGivesThisMachinesAddressAndTheBroadcastOfItsMask()
		{
			var wifi = new NetWiFi();
			var mask = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
				.Single(a => a.Address.Equals(wifi.IpAddress)).IPv4Mask.GetAddressBytes();
			// Each broadcast byte is the address byte with its host bits set: an address byte of 9
			// with a mask byte of 0 gives 255, while a mask byte of 255 keeps the address byte.
			Assert.Equal(wifi.IpAddress.GetAddressBytes().Select((b, i) => (byte)(b | ~mask[i])), wifi.BroadcastIpAddress.GetAddressBytes());
		}

		[Fact]
		public void VolumeReportsTheSystemVolumeButNotTheEchoOfItsOwnSet()
		{
			TestApp.Start();
			var slider = (UISlider)BaseViewController.MPVolumeView.Subviews[0];
			var got = new List<int>();
			Volume.VolumeChange = got.Add;
			Volume.Init();
			Volume.MusicVolume = 30;
			// A music volume of 30 reaches the system volume slider as 0.3.
			Assert.Equal(0.3f, slider.Value);
			SystemVolume(0.3);
			// The notification for the value the app itself just set counts as its own echo and is
			// not reported.
			Assert.Empty(got);
			SystemVolume(0.6875);
			// 0.6875 reports 68, not 69, so the percentage is not rounded up; Distinct allows the
			// same value to arrive more than once.
			Assert.Equal(new[] { 68 }, got.Distinct());
			// Where a comma separates decimals, the device's 0.5 is still half.
			var culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			SystemVolume(0.5);
			Thread.CurrentThread.CurrentCulture = culture;
			Assert.Equal(new[] { 68, 50 }, got.Distinct());
			// Within 2 s of the user's change the app's set is dropped.
			Volume.MusicVolume = 20;
			Assert.Equal(0.3f, slider.Value);
			// VolumeChange is static, so it is cleared to keep later tests from adding to this
			// list.
			Volume.VolumeChange = null;
		}

		[Fact]
		public void WifiJoinBuildsOpenOrProtectedConfigurationAndTakesAlreadyAssociatedAsJoined()
		{
			var manager = NEHotspotConfigurationManager.SharedManager;
			// A null error counts as joined, and a password gives a protected, non-WEP
			// configuration.
			Assert.True(Join("Home", "password1", null));
			Assert.Equal(("Home", "password1", false), (manager.LastConfiguration.Ssid, manager.LastConfiguration.Passphrase, manager.LastConfiguration.IsWep));
			// An empty password builds an open configuration, so Passphrase is null, and the
			// "already associated." error still counts as joined.
			Assert.True(Join("Cafe", "", new NSError("already associated.")));
			Assert.Null(manager.LastConfiguration.Passphrase);
		}

		[Fact]
		public void SmartLinkSendsTheJoinedNetworkReportsTheModuleAndStops()
		{
			var link = WiimuSmartlink.SharedInstance;
			var got = new List<string>();
			CaptiveNetwork.JoinedSsid = "Home";
			// Start reads the SSID from CaptiveNetwork and hands it, with the password, to the
			// shared WiimuSmartlink.
			WiimuUPnP.Start("pw", got.Add);
			Assert.Equal(("Home", "pw", true), (link.Ssid, link.Password, link.Provisioning));
			link.ModuleAnswers("192.168.1.9");
			Assert.Equal(new[] { "192.168.1.9" }, got);
			Assert.False(link.Provisioning);
			// A second run ended by Stop must drop the module's late answer, so got keeps its
			// single entry.
			WiimuUPnP.Start("pw", got.Add);
			WiimuUPnP.Stop();
			link.ModuleAnswers("late");
			Assert.Single(got);
			CaptiveNetwork.JoinedSsid = null;
		}

		[Fact]
		public void UtilsColourFromArgbAndOpenOnlyWhatCanBeOpened()
		{
			RENVETOUtils.GetUIColorWithUint(0x80112233).GetRGBA(out var r, out var g, out var b, out var a);
			// The components come back as fractions of 1 and are scaled by 255, so alpha 0x80
			// reads as 128.
			Assert.Equal(new[] { 0x11, 0x22, 0x33, 0x80 }, new[] { r, g, b, a }.Select(c => (int)Math.Round((double)c * 255)));
			var app = UIApplication.SharedApplication;
			app.OpenedUrls.Clear();
			RENVETOUtils.OpenUrl("https://example.org/");
			// OpenApp opens only a url whose scheme the application reports as openable. OpenUrl
			// opens without that check, so only the refused call is missing from OpenedUrls.
			Assert.False(RENVETOUtils.OpenApp("weixin://"));
			app.OpenableSchemes.Add("weixin");
			Assert.True(RENVETOUtils.OpenApp("weixin://"));
			app.OpenableSchemes.Remove("weixin");
			Assert.Equal(new[] { "https://example.org/", "weixin://" }, app.OpenedUrls);
		}

		[Fact]
		public void QrCodeOfTheUrlIsDrawnAtTheGivenSize()
		{
			const string url = "https://example.org/device?id=42";
			var image = RENVETOUtils.createQRCode(url, 250);
			Assert.Equal(new CoreGraphics.CGSize(250, 250), image.Size);
			// QRCoder's matrix has four quiet modules a side; CoreImage's image keeps one.
			var modules = QRCodeGenerator.GenerateQrCode(Encoding.UTF8.GetBytes(url), QRCodeGenerator.ECCLevel.H).ModuleMatrix;
			// Removing 3 modules from each side of QRCoder's matrix leaves the one quiet module
			// per side that CoreImage keeps, so n = Count - 6 modules span the 250 points. Each
			// check samples a module's centre, for example x = 0 at 0.5 * 250 / n.
			int n = modules.Count - 6;
			for (int y = 0; y < n; y++)
				for (int x = 0; x < n; x++)
					Assert.Equal(modules[y + 3][x + 3] ? "000000" : "ffffff", Rgb(image, (int)((x + 0.5) * 250 / n), (int)((y + 0.5) * 250 / n)));
		}

		// Error paths.

		[Fact]
		public void UrlMonitorWithAWrongPasswordShowsNothing()
		{
			TestApp.Start();
			var monitor = new UrlMonitor { UserName = "admin", Password = "wrong" };
			Application.MainPage.AddChidren(monitor);
			frame = Png(System.Drawing.Color.Red);
			using (Camera(out monitor.URL))
			{
				monitor.Start();
				// With the wrong password every request gets 401. Three such requests show the
				// monitor kept polling without ever setting an image.
				Assert.True(Until(() => requests >= 3));
				monitor.Stop();
			}
			Assert.Null(((UIImageView)monitor.RealView).Image);
		}

		[Fact]
		public void FileServerAnswersAMissingOrOutsideFileEmpty()
		{
			// The file sits in the parent of Caches, so ../secret.txt would step out of the served
			// folder.
			File.WriteAllText(Path.Combine(Caches, "..", "secret.txt"), "secret");
			Server.Port = FreePort();
			Server.Start(IPAddress.Loopback);
			try
			{
				Assert.Empty(Get($"http://127.0.0.1:{Server.Port}/?f=missing.mp3"));
				// The encoded slash %2F must not let f leave the Caches folder; the reply is
				// empty, just as for a missing file.
				Assert.Empty(Get($"http://127.0.0.1:{Server.Port}/?f=..%2Fsecret.txt"));
			}
			finally { Server.Stop(); File.Delete(Path.Combine(Caches, "..", "secret.txt")); }
		}

		[Fact]
		public void RefusedWifiJoinReportsFalse()
		{
			Assert.False(Join("Home", "bad", new NSError("invalid passphrase")));
		}

		[Fact]
		public void SmartLinkWithNoModuleAnsweringTimesOutAfter30Seconds()
		{
			var got = new List<string>();
			CaptiveNetwork.JoinedSsid = "Home";
			// The lock is there because the callback may run on another thread. JoinedSsid is
			// cleared straight after Start has read it.
			WiimuUPnP.Start("pw", s => { lock (got) got.Add(s); });
			CaptiveNetwork.JoinedSsid = null;
			// Nothing may arrive within 28 s; the loop below then waits up to 5 s more for the
			// TimeOut report.
			Thread.Sleep(28000);
			lock (got) Assert.Empty(got);
			for (int i = 0; i < 50 && got.Count == 0; i++) Thread.Sleep(100);
			lock (got) Assert.Equal(new[] { "TimeOut" }, got);
			Assert.False(WiimuSmartlink.SharedInstance.Provisioning);
		}

		[Fact]
		public void SmartLinkWithoutAJoinedNetworkDoesNotStart()
		{
			CaptiveNetwork.JoinedSsid = null;
			// This callback throws if it is ever called, and Provisioning staying false shows that
			// Start did nothing.
			WiimuUPnP.Start("pw", s => throw new Exception(s));
			Assert.False(WiimuSmartlink.SharedInstance.Provisioning);
			// Nor on a device with no supported Wi-Fi interface.
			CaptiveNetwork.JoinedSsid = "Home";
			// With no supported interface, SSID is null even though JoinedSsid is set, and Start
			// again leaves Provisioning false.
			CaptiveNetwork.SupportedInterfaces = null;
			Assert.Null(WiimuUPnP.SSID);
			WiimuUPnP.Start("pw", s => throw new Exception(s));
			CaptiveNetwork.SupportedInterfaces = new[] { "en0" };
			CaptiveNetwork.JoinedSsid = null;
			Assert.False(WiimuSmartlink.SharedInstance.Provisioning);
		}

		/// <summary>
		/// This is the first cache directory of the user domain, the folder from which the served f
		/// files are read in these tests.
		/// </summary>
		static string Caches => NSSearchPath.GetDirectories(NSSearchPathDirectory.CachesDirectory, NSSearchPathDomain.User, true)[0];

		static int FreePort()
		{
			// Binding port 0 makes the system pick a free port, which is released again for the
			// server under test to take.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static bool Until(Func<bool> done)
		{
			// Polls up to 250 times, 20 ms apart, for about 5 s, then checks once more so that a
			// condition met during the last wait still passes.
			for (int i = 0; i < 250 && !done(); i++) Thread.Sleep(20);
			return done();
		}

		/// <summary>Gets a url once its server, which starts on a pool thread, accepts connections.</summary>
		static byte[] Get(string url)
		{
			var uri = new Uri(url);
			Assert.True(TestApp.WaitForServer(uri.Host, uri.Port));
			return new WebClient().DownloadData(url);
		}

		/// <summary>Asks to join a network; the device answers with error (null for success).</summary>
		static bool Join(string ssid, string password, NSError error)
		{
			var joined = new TaskCompletionSource<bool>();
			WifiUtil.Instance.ConnectToWifi(ok => joined.SetResult(ok), ssid, password);
			// The callback must wait for the device's answer, which Answers supplies below; Wait
			// limits that wait to 5 s.
			Assert.False(joined.Task.IsCompleted);
			NEHotspotConfigurationManager.SharedManager.Answers(error);
			Assert.True(joined.Task.Wait(5000));
			return joined.Task.Result;
		}

		/// <summary>The device's part: the system volume changed to value (0..1) for media.</summary>
		static void SystemVolume(double value) => NSNotificationCenter.DefaultCenter.PostNotificationName("AVSystemController_SystemVolumeDidChangeNotification", null,
			NSDictionary.FromObjectsAndKeys(new object[] { "Audio/Video", NSNumber.FromDouble(value) },
				new object[] { "AVSystemController_AudioCategoryNotificationParameter", "AVSystemController_AudioVolumeNotificationParameter" }));

		/// <summary>A camera on 127.0.0.1 serving frame to Basic admin:secret and 401 to anyone else.</summary>
		HttpListener Camera(out string url)
		{
			int port = FreePort();
			var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			// Only this exact header value gets the frame; any other request gets 401.
			var auth = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("admin:secret"));
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						// GetContext blocks until a request arrives. Once the test's using block
						// disposes the listener, it throws, and the catch below ends the thread.
						var c = listener.GetContext();
						Interlocked.Increment(ref requests);
						// frame is read at each request, so a test can swap it while the thread
						// runs.
						if (c.Request.Headers["Authorization"] == auth) c.Response.OutputStream.Write(frame, 0, frame.Length);
						else c.Response.StatusCode = 401;
						c.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			url = $"http://127.0.0.1:{port}/cam.png";
			return listener;
		}

		/// <summary>A 3x2 PNG, white but for corner at top left, green at top right and blue at bottom left.</summary>
		static byte[] Png(System.Drawing.Color corner) => TestApp.Png(3, 2, (g, bitmap) =>
		{
			g.Clear(System.Drawing.Color.White);
			// Flush writes the white Clear into the bitmap before single pixels are set over it.
			g.Flush();
			bitmap.SetPixel(0, 0, corner);
			bitmap.SetPixel(2, 0, System.Drawing.Color.Lime);
			bitmap.SetPixel(0, 1, System.Drawing.Color.Blue);
		});

		static string Rgb(UIImage image, int x, int y)
		{
			image.PixelAt(x, y).GetRGBA(out var r, out var g, out var b, out var a);
			// Each component, a fraction of 1, becomes two hex digits, so pure red reads "ff0000".
			return string.Concat(new[] { r, g, b }.Select(c => ((int)Math.Round((double)c * 255)).ToString("x2")));
		}
	}
}
