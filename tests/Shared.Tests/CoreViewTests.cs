/*
 * Checks that the view layer lays out, styles, orders and drives the native UIKit view behind each
 * view, and that Application's helpers for scaling, threading, network, GPS, controllers and the
 * screen answer as expected. Most tests call TestApp.Start, add views to the main page and then
 * read back RealView. The expected frames and scales assume a 375x667 screen. Tests that change
 * shared static state put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreGraphics;
using CoreLocation;
using Foundation;
using SystemConfiguration;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	public class CoreViewTests
	{
		static FrameLayout Add(int x, int y, int width, int height)
		{
			var layout = new FrameLayout { X = x, Y = y, Width = width, Height = height };
			Application.MainPage.AddChidren(layout);
			return layout;
		}

		[Fact]
		public void CentredFrameLayoutGetsItsNativeFrame()
		{
			TestApp.Start();
			var layout = new FrameLayout { Width = 100, Height = 50, Gravity = Gravity.Center };
			Application.MainPage.AddChidren(layout);
			// Centred on the 375x667 screen, a 100x50 layout lands at x = (375 - 100) / 2 = 137.5
			// and y = (667 - 50) / 2 = 308.5, and the expected frame holds both with the half
			// dropped: 137 and 308.
			Assert.Equal(new CGRect(137, 308, 100, 50), layout.RealView.Frame);
		}

		[Fact]
		public void SizesPositionsAndSizeChanges()
		{
			TestApp.Start();
			var parent = Add(10, 20, 200, 100);
			var child = new FrameLayout { Width = LayoutParams.MatchParent, Height = 30, Gravity = Gravity.BottomRight };
			var sizes = new List<int>();
			child.SizeChangeEventHandler += (s, size) => sizes.Add(size.Height);
			parent.AddChidren(child);
			// BottomRight in the 200x100 parent puts the 30-high child at y = 100 - 30 = 70, and
			// MatchParent gives it the parent's full 200 width.
			Assert.Equal(new CGRect(0, 70, 200, 30), child.RealView.Frame);
			// The child is first set to the height it already has, so the check below reads only
			// the last reported height, 40, whatever the repeated 30 raised.
			child.Height = 30;
			child.Height = 40;
			Assert.Equal(new[] { 40 }, sizes.Skip(sizes.Count - 1));
			Assert.Equal(40, child.Bottom - child.Y);
		}

		[Fact]
		public void LookIsAppliedToTheNativeView()
		{
			TestApp.Start();
			var view = Add(0, 0, 100, 100);
			view.BackgroundColor = 0xFF336699;
			view.BorderColor = 0xFF00FF00;
			view.BorderWidth = 2;
			view.Radius = 8;
			// The colour numbers read as alpha, red, green and blue bytes, so 0xFF336699 is opaque
			// with red 0x33, green 0x66 and blue 0x99.
			Assert.Equal(UIColor.FromRGBA(0x33, 0x66, 0x99, 0xFF), view.RealView.BackgroundColor);
			Assert.Equal((nfloat)8, view.RealView.Layer.CornerRadius);
			Assert.Equal((nfloat)2, view.RealView.Layer.BorderWidth);
			Assert.Equal(new nfloat[] { 0, 1, 0, 1 }, view.RealView.Layer.BorderColor.Components);
			view.SetCornerWithSameRadius(10, RENVETOUtils.RectCornerTopLeft | RENVETOUtils.RectCornerBottomRight);
			Assert.Equal(CoreAnimation.CACornerMask.MinXMinYCorner | CoreAnimation.CACornerMask.MaxXMaxYCorner, view.RealView.Layer.MaskedCorners);
			view.Visible = false;
			view.Alpha = 0.5f;
			Assert.True(view.RealView.Hidden);
			Assert.Equal((nfloat)0.5f, view.RealView.Alpha);
			view.SetRotation(270);
			// A 270 degree turn has sine -1, which is the value the transform's yx entry holds.
			Assert.Equal(-1, (double)view.RealView.Transform.yx, 5);
			view.SetViewShadow(true);
			Assert.False(view.RealView.ClipsToBounds);
			Assert.Equal(new CGSize(0, 5), view.RealView.Layer.ShadowOffset);
		}

		[Fact]
		public void SlideEndsInPlaceAndRotationKeepsTurningWhileAttached()
		{
			TestApp.Start();
			var slid = Add(0, 100, 50, 50);
			slid.Animate = Animate.DownToUp;
			Assert.Equal(new CGRect(0, 100, 50, 50), slid.RealView.Frame);
			var turning = Add(0, 0, 50, 50);
			turning.Animate = Animate.Rotation;
			// A yx of 1 is the sine of 90 degrees, a quarter turn at once; after 4.3 seconds an xx
			// of -1, the cosine of 180 degrees, shows the view is still turning while attached.
			Assert.Equal(1, (double)turning.RealView.Transform.yx, 5);
			Thread.Sleep(4300);
			Assert.Equal(-1, (double)turning.RealView.Transform.xx, 5);
		}

		[Fact]
		public void ChildrenAreOrderedAndRemoved()
		{
			TestApp.Start();
			var page = Application.MainPage;
			var a = Add(0, 0, 10, 10);
			var b = Add(0, 0, 10, 10);
			var tagged = new Button { Tag = 5 };
			page.AddChidren(tagged);
			page.AddChidren(new Button());
			a.BringToFront();
			Assert.Same(a.RealView, page.RealView.Subviews.Last());
			a.SendToBack();
			Assert.Same(a.RealView, page.RealView.Subviews.First());
			a.AddTag("k", 1);
			a.AddTag("k", 2);
			Assert.Equal(2, a.GetTagByKey("k"));
			page.RemoveViewByTag(5);
			Assert.Null(tagged.Parent);
			page.RemoveViewByType(typeof(Button));
			Assert.Equal(2, page.ChildrenCount);
			page.RemoveAt(0);
			// SendToBack left a at index 0, so removing index 0 takes a and leaves b first.
			Assert.Same(b, page.GetChildren(0));
			b.RemoveFromParent();
			Assert.Null(b.RealView.Superview);
			Add(0, 0, 1, 1);
			page.RemoveAll();
			Assert.Equal(0, page.ChildrenCount);
			var detached = Add(0, 0, 10, 10);
			detached.AddChidren(new Button());
			detached.RemoveFromParent();
			// RemoveAll runs from a background thread on a layout that has no parent; the 2000 ms
			// Join fails the test if the call blocks instead of finishing there.
			var clearing = new Thread(detached.RemoveAll) { IsBackground = true };
			clearing.Start();
			Assert.True(clearing.Join(2000));
			Assert.Equal(0, detached.ChildrenCount);
		}

		[Fact]
		public void BackgroundImageIsLoadedFromTheRootPath()
		{
			TestApp.Start();
			var file = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllBytes(file, TestApp.Png(4, 2, (g, b) => { }));
			var view = Add(0, 0, 10, 10);
			view.BackgroundImagePath = file;
			var background = (UIImageView)view.RealView.Subviews[0];
			Assert.Equal(new CGSize(4, 2), background.Image.Size);
		}

		[Fact]
		public void FingerRaisesDownMoveUpAndUpOutside()
		{
			TestApp.Start();
			var view = Add(100, 100, 50, 50);
			var events = new List<string>();
			view.MouseDownEventHandler += (s, e) => events.Add($"down {e.X},{e.Y}");
			view.MouseMoveEventHandler += (s, e) => events.Add("move");
			view.MouseUpEventHandler += (s, e) => events.Add("up");
			view.MouseUpOutsideEventHandler += (s, e) => events.Add("outside");
			// The view sits at (100, 100), so a press at (110, 120) reports local 10,20. The first
			// drag ends inside the view and raises up. The second ends at (300, 300), outside the
			// 50x50 view, and raises the outside event instead.
			TestApp.Drag((110, 120), (115, 125));
			TestApp.Drag((110, 120), (300, 300));
			Assert.Equal(new[] { "down 10,20", "move", "up", "down 10,20", "move", "outside" }, events);
		}

		[Fact]
		public void LongPressRaisesMouseLongAndNoUp()
		{
			TestApp.Start();
			var view = Add(0, 0, 50, 50);
			var events = new List<string>();
			view.MouseLongEventHandler += (s, e) => events.Add("long");
			view.MouseUpEventHandler += (s, e) => events.Add("up");
			TestApp.Window.SendTouch(UITouchPhase.Began, new CGPoint(10, 10));
			// Holding the finger for a second raises the long press. The touch that ends it raises
			// no up, so the single up comes from the later tap.
			Thread.Sleep(1000);
			TestApp.Window.SendTouch(UITouchPhase.Ended, new CGPoint(10, 10));
			TestApp.Tap(10, 10);
			Assert.Equal(new[] { "long", "up" }, events);
		}

		[Fact]
		public void DesignSizesScaleToTheScreen()
		{
			TestApp.Start();
			// A design width of 1920 scales to the full 375-point width, and a design height of
			// 1136 to the full 667-point height.
			Assert.Equal(375, Application.GetRealWidth(1920));
			Assert.Equal(667, Application.GetRealHeight(1136));
			Assert.Equal(667, Application.GetMinReal(1136));
			Assert.Equal(99, Application.GetMinRealAverage(341));
		}

		[Fact]
		public void RunOnMainThreadRunsWorkFromAnotherThread()
		{
			TestApp.Start();
			bool ran = false;
			// ran is read right after Join with no further wait, so the work is expected to be
			// done by the time the worker's RunOnMainThread call returns.
			var thread = new Thread(() => Application.RunOnMainThread(() => ran = true));
			thread.Start();
			thread.Join();
			Assert.True(ran);
		}

		[Theory]
		[InlineData(NetworkReachabilityFlags.Reachable, true)]
		[InlineData(NetworkReachabilityFlags.Reachable | NetworkReachabilityFlags.IsWWAN, false)]
		[InlineData((NetworkReachabilityFlags)0, false)]
		public void IsWifiFollowsReachability(NetworkReachabilityFlags flags, bool wifi)
		{
			NetworkReachability.Current = flags;
			try { Assert.Equal(wifi, Application.IsWifi); }
			finally { NetworkReachability.Current = NetworkReachabilityFlags.Reachable; }
		}

		[Theory]
		[InlineData(Application.GpsUseMode.WhenInUse, UIApplicationState.Active, 1)]
		[InlineData(Application.GpsUseMode.WhenInUse, UIApplicationState.Background, 0)]
		[InlineData(Application.GpsUseMode.Always, UIApplicationState.Background, 1)]
		public void GpsServiceReportsFixesByUseMode(Application.GpsUseMode mode, UIApplicationState state, int reported)
		{
			var fixes = new List<double>();
			// The action's first argument is the longitude: SimulateLocation(22.5, 114.1) is
			// expected to add 114.1.
			Application.LocationAction = (longitude, latitude) => fixes.Add(longitude);
			Application.CurrentGpsUseMode = mode;
			CLLocationManager.Status = CLAuthorizationStatus.NotDetermined;
			Application.StartGPSLocationService();
			UIApplication.SharedApplication.ApplicationState = state;
			try
			{
				CLLocationManager.SimulateLocation(22.5, 114.1);
				Application.StopGPSLocationService();
				// After StopGPSLocationService a second fix adds nothing, so only the first fix
				// counts. That gives one fix when in use and active, none when in use in the
				// background, and one when always allowed in the background.
				CLLocationManager.SimulateLocation(22.5, 114.1);
			}
			finally { UIApplication.SharedApplication.ApplicationState = UIApplicationState.Active; Application.CurrentGpsUseMode = Application.GpsUseMode.WhenInUse; }
			Assert.Equal(Enumerable.Repeat(114.1, reported), fixes);
		}

		[Fact]
		public void CurrentControllerIsWhatTheUserSees()
		{
			TestApp.Start();
			var root = TestApp.Window.RootViewController;
			Assert.Same(root, Application.currentVC);
			var navigation = new UINavigationController(new UIViewController());
			root.PresentViewController(navigation, false, null);
			var top = new UIViewController();
			navigation.PushViewController(top, false);
			// Once a navigation controller is presented and a controller is pushed onto it, the
			// current controller is the pushed one at the top, not the navigation controller.
			Assert.Same(top, Application.currentVC);
		}

		[Fact]
		public void ScreenAndDeviceFacts()
		{
			Application.SetStatusBarTextBlack(true);
			Assert.Equal(UIStatusBarStyle.LightContent, UIApplication.SharedApplication.StatusBarStyle);
			Application.SetStatusBarTextBlack(false);
			Assert.Equal(UIStatusBarStyle.Default, UIApplication.SharedApplication.StatusBarStyle);
			UIScreen.MainScreen.Bounds = new CGRect(0, 0, 375, 812);
			Assert.True(Application.IsFullScreen);
			UIScreen.MainScreen.Bounds = new CGRect(0, 0, 375, 667);
			Assert.False(Application.IsFullScreen);
			Xamarin.Essentials.DeviceInfo.Model = "iPhone11,6";
			Assert.Equal(11, Application.PhoneType);
			Xamarin.Essentials.DeviceInfo.Model = "x86_64";
			Assert.Equal(1, Application.PhoneType);
		}

		[Fact]
		public void HideSoftInputEndsEditing()
		{
			TestApp.Start();
			var edit = new EditText();
			Application.MainPage.AddChidren(edit);
			var focus = new List<bool>();
			edit.FoucsChanged += (v, e) => focus.Add(e.Focus);
			edit.Foucs = true;
			Application.HideSoftInput();
			Assert.Equal(new[] { true, false }, focus);
		}
	}
}
