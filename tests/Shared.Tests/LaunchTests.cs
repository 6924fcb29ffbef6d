using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using CoreLocation;
using Foundation;
using Shared.Net;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	/// <summary>Both shipped application delegates, launched as iOS launches them.</summary>
	public class LaunchTests
	{
		/// <summary>
		/// Every theory runs once for each delegate type.
		/// </summary>
		public static IEnumerable<object[]> Delegates => new[] { new object[] { typeof(BaseApplicationDelegateForOnPro) }, new object[] { typeof(BaseApplicationDelegateForRenvetoOn) } };

		/// <summary>
		/// The actions are public static fields, so reflection lets one helper serve both types. An
		/// unknown name makes GetField return null and this line throw.
		/// </summary>
		static void SetAction(Type type, string name, object action) => type.GetField(name).SetValue(null, action);

		static BaseApplicationDelegate Launch(Type type, List<string> events)
		{
			var app = UIApplication.SharedApplication;
			var appDelegate = (BaseApplicationDelegate)Activator.CreateInstance(type);
			appDelegate.Window = new UIWindow(UIScreen.MainScreen.Bounds);
			app.Delegate = appDelegate;
			SetAction(type, "FinishedLaunchingAction", (Action<UIApplication, NSDictionary>)((a, o) =>
			{
				events.Add("launched");
				// This builds the root controller whose view RootFrameLayout must be, as checked
				// after launch.
				appDelegate.setRENVETORootViewController();
			}));
			// Earlier launches in this process still wait for their one fix: give it to them first.
			Application.LocationAction = null;
			CLLocationManager.SimulateLocation(0, 0);
			Application.LocationAction = (longitude, latitude) => events.Add($"location {longitude}");
			// Each launch starts from the same authorisation state, whatever earlier launches
			// left.
			CLLocationManager.Status = CLAuthorizationStatus.NotDetermined;
			appDelegate.FinishedLaunching(app, new NSDictionary());
			return appDelegate;
		}

		[Theory, MemberData(nameof(Delegates))]
		public void LaunchRegistersPushStartsMusicAndReportsOneFix(Type type)
		{
			var events = new List<string>();
			// Port 0 picks a free port. The listener stops at once so the server can take that
			// port.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			com.renveto.on.Server.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			// Stops a server left running by an earlier launch in this process.
			com.renveto.on.Server.Stop();
			Application.IsMusicEnable = true;
			Launch(type, events);
			Assert.True(UIApplication.SharedApplication.IsRegisteredForRemoteNotifications);
			Assert.Equal(UIUserNotificationType.Alert | UIUserNotificationType.Badge | UIUserNotificationType.Sound, UIApplication.SharedApplication.CurrentUserNotificationSettings.Types);
			CLLocationManager.SimulateLocation(22.5, 114.1);
			CLLocationManager.SimulateLocation(22.6, 114.2);
			// Only the first fix must be reported, and its longitude is SimulateLocation's second
			// argument.
			Assert.Equal(new[] { "launched", "location 114.1" }, events);
			Assert.Same(BaseViewController.Instance.View, Application.RootFrameLayout);
			// With IsMusicEnable set, launch must start the server on the Wi-Fi address and the
			// chosen port.
			Assert.True(TestApp.WaitForServer(new NetWiFi().IpAddress.ToString(), com.renveto.on.Server.Port));
			com.renveto.on.Server.Stop();
		}

		[Theory, MemberData(nameof(Delegates))]
		public void DeviceTokenIsStoredWhenChangedAndReported(Type type)
		{
			Application.IsMusicEnable = false;
			var appDelegate = Launch(type, new List<string>());
			var tokens = new List<string>();
			SetAction(type, "DeviceTokenAction", (Action<string>)(token => tokens.Add(token)));
			// Removing the stored token first makes the first delivery a change.
			NSUserDefaults.StandardUserDefaults.RemoveObject("PushDeviceToken");
			UIApplication.SharedApplication.DeliverDeviceToken(new byte[] { 0x0a, 0x1b, 0x2c, 0x3d, 0x4e });
			UIApplication.SharedApplication.DeliverDeviceToken(new byte[] { 0x0a, 0x1b, 0x2c, 0x3d, 0x4e });
			Assert.Equal("0a1b2c3d4e", NSUserDefaults.StandardUserDefaults.StringForKey("PushDeviceToken"));
			// Five bytes become ten lowercase hex digits. The action fires on both deliveries,
			// even though the second changes nothing.
			Assert.Equal(new[] { "0a1b2c3d4e", "0a1b2c3d4e" }, tokens);
		}

		[Theory, MemberData(nameof(Delegates))]
		public void LifecycleActionsFire(Type type)
		{
			Application.IsMusicEnable = false;
			var appDelegate = Launch(type, new List<string>());
			var fired = new List<string>();
			foreach (var name in new[] { "OnResignActivation", "DidEnterBackground", "WillEnterForeground", "OnActivated", "WillTerminate" })
				SetAction(type, name + "Action", (Action<UIApplication>)(a => fired.Add(name)));
			var app = UIApplication.SharedApplication;
			appDelegate.OnResignActivation(app);
			appDelegate.DidEnterBackground(app);
			appDelegate.WillEnterForeground(app);
			appDelegate.OnActivated(app);
			appDelegate.WillTerminate(app);
			Assert.Equal(new[] { "OnResignActivation", "DidEnterBackground", "WillEnterForeground", "OnActivated", "WillTerminate" }, fired);
		}

		[Theory, MemberData(nameof(Delegates))]
		public void RestartAppPutsANewRootAndRebuildsMainPage(Type type)
		{
			Application.IsMusicEnable = false;
			var appDelegate = Launch(type, new List<string>());
			var oldRoot = appDelegate.Window.RootViewController;
			// An extra child, so that the rebuild can be seen to empty MainPage.
			Application.MainPage.AddChidren(new FrameLayout());
			RENVETOUtils.RestartApp();
			Assert.NotSame(oldRoot, appDelegate.Window.RootViewController);
			Assert.IsType<BaseViewController>(appDelegate.Window.RootViewController);
			Assert.Same(appDelegate.Window.RootViewController.View, Application.RootFrameLayout);
			Assert.Equal(0, Application.MainPage.ChildrenCount);
		}
	}
}
