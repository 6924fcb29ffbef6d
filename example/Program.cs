using System;
using CoreGraphics;
using CoreLocation;
using Foundation;
using Shared;
using UIKit;

namespace Example
{
	/// <summary>
	/// Plays iOS's part: makes the application and a phone's window, hands the app delegate its launch,
	/// then touches the screen as a finger would and prints what is on it.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			// An iOS app is never finalized at exit; under Mono the views' finalizers log after the console closes.
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Console.SetOut(System.IO.TextWriter.Null);
			var application = UIApplication.SharedApplication;
			var window = new UIWindow(new CGRect(0, 0, 375, 667));
			var appDelegate = new BaseApplicationDelegateForOnPro { Window = window };
			application.Delegate = appDelegate;

			Application.LocationAction = (longitude, latitude) => Console.WriteLine($"Location: {longitude}, {latitude}");
			BaseApplicationDelegateForOnPro.FinishedLaunchingAction = (app, options) =>
			{
				// What an app does at launch: the root page, then its views.
				appDelegate.setRENVETORootViewController();
				var button = new Button { Text = "OK", Width = 100, Height = 44, Gravity = Gravity.Center };
				button.MouseUpEventHandler += (sender, e) => Console.WriteLine($"MouseUp on {((Button)sender).Text} at ({e.X}, {e.Y})");
				Application.MainPage.AddChidren(button);
				Application.MainPage.AddChidren(new TextView { Text = Language.StringByID(1), Width = 375, Height = 40, Y = 100 });
			};
			appDelegate.FinishedLaunching(application, new NSDictionary());
			System.Threading.Thread.Sleep(500);
			CLLocationManager.SimulateLocation(22.54, 114.06);

			Console.WriteLine("Screen:");
			Print(window, 1);
			Console.WriteLine("Tap at (187, 333):");
			window.Tap(new CGPoint(187, 333));
		}

		static void Print(UIView view, int depth)
		{
			var text = (view as UILabel)?.Text ?? (view as UIButton)?.CurrentTitle;
			Console.WriteLine($"{new string(' ', depth * 2)}{view.GetType().Name} {view.Frame}{(text == null ? "" : " \"" + text + "\"")}");
			foreach (var subview in view.Subviews)
				Print(subview, depth + 1);
		}
	}
}
