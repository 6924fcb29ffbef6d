using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CoreGraphics;
using UIKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shared.Tests
{
	/// <summary>Plays iOS's part for a test: a phone's window whose root is a new BaseViewController.</summary>
	static class TestApp
	{
		public static UIWindow Window;

		/// <summary>Launches anew: Application.MainPage is a fresh 375x667 page.</summary>
		public static UIWindow Start()
		{
			UIScreen.MainScreen.Bounds = new CGRect(0, 0, 375, 667);
			Window = new UIWindow(UIScreen.MainScreen.Bounds);
			var appDelegate = new BaseApplicationDelegate { Window = Window };
			UIApplication.SharedApplication.Delegate = appDelegate;
			appDelegate.setRENVETORootViewController();
			return Window;
		}

		/// <summary>A w by h PNG, drawn by the test.</summary>
		public static byte[] Png(int w, int h, Action<Graphics, Bitmap> draw)
		{
			using (var bitmap = new Bitmap(w, h))
			using (var stream = new MemoryStream())
			{
				using (var g = Graphics.FromImage(bitmap)) draw(g, bitmap);
				bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				return stream.ToArray();
			}
		}

		/// <summary>Waits up to 5 s for a server, started on a pool thread, to accept connections at host:port.</summary>
		public static bool WaitForServer(string host, int port)
		{
			using (var client = new TcpClient())
			{
				for (int i = 0; i < 50 && !client.Connected; i++)
				{
					try { client.Connect(host, port); }
					catch (SocketException) { Thread.Sleep(100); }
				}
				return client.Connected;
			}
		}

		/// <summary>A finger's tap at a point of the screen.</summary>
		public static UIView Tap(double x, double y) => Window.Tap(new CGPoint(x, y));

		/// <summary>A finger's drag through the points, delivered by the window.</summary>
		public static void Drag(params (double x, double y)[] points)
		{
			Window.SendTouch(UITouchPhase.Began, new CGPoint(points[0].x, points[0].y));
			for (int i = 1; i < points.Length; i++)
				Window.SendTouch(UITouchPhase.Moved, new CGPoint(points[i].x, points[i].y));
			var last = points[points.Length - 1];
			Window.SendTouch(UITouchPhase.Ended, new CGPoint(last.x, last.y));
		}
	}
}
