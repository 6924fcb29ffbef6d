/*
 * Shows dialogs, alerts, tips, loading indicators, web and chart views, video, and the camera and
 * contacts pickers. It then checks the native views, layers and controllers they leave and the
 * values their callbacks receive. Overlays are found again among the subviews of
 * Application.RootFrameLayout. The web checks rely on WKWebView keeping its URL, its page source
 * and the scripts run since the last load. The camera test puts RootPath and the device idiom back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AddressBook;
using AddressBookUI;
using AVFoundation;
using CoreGraphics;
using Foundation;
using UIKit;
using WebKit;
using Xunit;

namespace Shared.Tests
{
	public class DialogWebMediaTests
	{
		static UIView Root => Application.RootFrameLayout;

		static T Add<T>(T view) where T : View
		{
			Application.MainPage.AddChidren(view);
			return view;
		}

		[Fact]
		public void DialogShowsBackdropAndCentredContentThenCloses()
		{
			TestApp.Start();
			var dialog = new Dialog { Width = 200, Height = 100 };
			var child = new Button { Width = 50, Height = 20 };
			dialog.AddChidren(child);
			dialog.Show();
			// The dialog adds two subviews to the root: a full-screen backdrop second from the
			// end, and the content last, in front of it.
			var backdrop = Root.Subviews[Root.Subviews.Length - 2];
			var content = Root.Subviews.Last();
			Assert.Equal(new CGRect(0, 0, 375, 667), backdrop.Frame);
			// The 200x100 content is centred on 375x667, at x = (375 - 200) / 2 = 87.5 and y =
			// (667 - 100) / 2 = 283.5, which the frame holds as 87 and 283.
			Assert.Equal(new CGRect(87, 283, 200, 100), content.Frame);
			Assert.False(backdrop.Hidden || content.Hidden);
			Assert.Same(content, child.RealView.Superview);
			dialog.Close();
			Assert.Null(backdrop.Superview);
			Assert.Null(content.Superview);
		}

		[Fact]
		public void AlertReportsCancelFalseAndOkTrue()
		{
			TestApp.Start();
			var results = new List<bool>();
			// Button 0 of a Cancel/OK alert reports false and button 1 reports true. An alert with
			// only OK reports true for its single button 0.
			foreach (var (alert, button) in new[] { (new Alert("t", "m", "Cancel", "OK"), 0), (new Alert("t", "m", "Cancel", "OK"), 1), (new Alert("t", "m", "OK"), 0) })
			{
				alert.ResultEventHandler = (a, ok) => results.Add(ok);
				alert.Show();
				TestApp.Window.Subviews.OfType<UIAlertView>().Single().Click(button);
			}
			Assert.Equal(new[] { false, true, true }, results);
			Assert.Empty(TestApp.Window.Subviews.OfType<UIAlertView>());
		}

		[Fact]
		public void TipPointsAtTheViewInItsColourAndGoesAway()
		{
			TestApp.Start();
			var target = Add(new Button { X = 100, Y = 300, Width = 80, Height = 40 });
			// With Direction Up the tip is centred over the button, whose middle is x = 100 + 80 /
			// 2 = 140, and sits wholly above the button's top edge at y 300.
			new Tip { Text = "Hello", Direction = AMPopTipDirection.Up, BackgroundColor = 0xFF112233, CloseTime = 1 }.Show(target);
			var tip = Root.Subviews.OfType<AMPopTip>().Single();
			Assert.Equal("Hello", tip.Subviews.OfType<UILabel>().Single().Text);
			Assert.Equal(UIColor.FromRGBA(0x11, 0x22, 0x33, 0xFF), tip.BackgroundColor);
			Assert.Equal(140, (double)tip.Frame.GetMidX());
			Assert.True(tip.Frame.Bottom < 300);
			Thread.Sleep(1300);
			Assert.Empty(Root.Subviews.OfType<AMPopTip>());
		}

		[Fact]
		public void LoadingShowsItsTextInFrontAndHides()
		{
			TestApp.Start();
			var loading = Add(new Loading { TextColor = 0xFFFF0000, LodingBackgroundColor = 0xFF00FF00 });
			// The button added after the loading view puts the overlay behind it, so Start has to
			// bring the overlay to the front.
			Add(new Button());
			var overlay = loading.RealView;
			var box = overlay.Subviews.Single();
			var label = box.Subviews.OfType<UILabel>().Single();
			loading.Start();
			Assert.False(overlay.Hidden);
			Assert.Same(overlay, Root.Subviews.Last());
			Assert.True(loading.CurStatus);
			Assert.Equal("Loading......", label.Text);
			Assert.Equal(UIColor.Red, label.TextColor);
			Assert.Equal(UIColor.Green, box.BackgroundColor);
			loading.Hide();
			Assert.True(overlay.Hidden);
			Assert.False(loading.CurStatus);
			Assert.Same(overlay, Root.Subviews.First());
			loading.Start("Saving");
			Assert.Equal(("Saving", true), (loading.Text, loading.CurStatus));
		}

		[Fact]
		public void ProgressLoadingFillsThenRemovesItselfAndHideLoadingStopsIt()
		{
			TestApp.Start();
			var loading = Add(new ProgressLoading { Width = 40, Height = 40 });
			var seen = new List<float>();
			var clock = Stopwatch.StartNew();
			loading.StartLoading(500);
			while (loading.Parent != null && clock.ElapsedMilliseconds < 5000) { seen.Add(loading.Progress); Thread.Sleep(5); }
			Assert.Null(loading.Parent);
			// The 500 ms load has to take at least 450 ms, a margin for timer steps, and reach
			// nearly full before the view removes itself.
			Assert.InRange(clock.ElapsedMilliseconds, 450, 5000);
			Assert.True(seen.Max() >= 0.99f);
			Add(loading).StartLoading(3000);
			Thread.Sleep(100);
			loading.StartLoading(3000);
			Thread.Sleep(300);
			Assert.NotNull(loading.Parent);
			Assert.InRange(loading.Progress, 0.01f, 0.5f);
			loading.HideLoading();

			// With IsNeedRemove false, HideLoading resets the progress to 0 and the view stays
			// attached.
			var kept = Add(new ProgressLoading { Width = 40, Height = 40, IsNeedRemove = false });
			kept.StartLoading(3000);
			Thread.Sleep(300);
			Assert.InRange(kept.Progress, 0.01f, 0.5f);
			kept.HideLoading();
			Thread.Sleep(100);
			Assert.Equal(0, kept.Progress);
			Assert.NotNull(kept.Parent);
		}

		[Fact]
		public void WebViewLoadsRunsScriptsAndHearsThePage()
		{
			TestApp.Start();
			var web = Add(new WebView { Width = 300, Height = 400 });
			var native = (WKWebView)web.RealView;
			int finished = 0;
			Dictionary<string, string> message = null;
			web.DidFinishAction = () => finished++;
			web.JSToNativeAction = d => message = d;
			web.LoadRequest("https://example.com/a");
			Assert.Equal("https://example.com/a", native.Url.AbsoluteString);
			web.LoadFileUrl("echarts.html?id=7");
			Assert.Equal("file://" + NSBundle.MainBundle.PathForResource("echarts", "html") + "?id=7", native.Url.AbsoluteString);
			Assert.Contains("<div id=\"chart\">", native.PageSource);
			web.LoadHTMLString("<p>hi</p>");
			Assert.Equal("<p>hi</p>", native.PageSource);
			Assert.Equal(3, finished);
			web.CallJS("go(1)");
			Assert.Equal(new[] { "go(1)" }, native.EvaluatedScripts);
			// FromObjectsAndKeys pairs values with keys, so this posts cmd = "on" and n = 1. The
			// handler added under "call" gets the message, and the number arrives as the string
			// "1".
			native.PostMessage("call", NSDictionary.FromObjectsAndKeys(new object[] { "on", NSNumber.FromInt32(1) }, new object[] { "cmd", "n" }));
			Assert.Equal(new Dictionary<string, string> { ["cmd"] = "on", ["n"] = "1" }, message);
			// A string posted instead of an object is not heard.
			native.PostMessage("call", new NSString("on"));
			Assert.Equal("on", message["cmd"]);
		}

		[Fact]
		public void EchartsViewDrawsOptionsOnItsBundledPages()
		{
			TestApp.Start();
			var chart = Add(new MyEchartsViewOn { Width = 300, Height = 200 });
			var native = (WKWebView)chart.RealView;
			Assert.EndsWith("/echartsNew.html", native.Url.AbsoluteString);
			var page = native.PageSource;
			Assert.Contains(".echarts={}", page);
			Assert.DoesNotContain("<script src=", page);
			Assert.Contains("function loadEchartsNew(option)", page);
			Assert.Contains("var loadEcharts = loadEchartsNew;", page);
			Assert.Equal(new[] { "loadEcharts()" }, native.EvaluatedScripts);
			chart.ShowWithOption("{series:[]}");
			Assert.Equal("loadEchartsNew({series:[]})", native.EvaluatedScripts.Last());
			chart.ShowWithOptionJsonString("{\"series\":[]}");
			Assert.Equal("loadEcharts({\"series\":[]})", native.EvaluatedScripts.Last());
			chart.HtmlPathName = "echarts";
			Assert.EndsWith("/echarts.html", native.Url.AbsoluteString);
			Assert.Equal(page, native.PageSource);
			// echarts.html gives the same page source. Each load clears the script list, so its
			// single entry shows that the last JSON option was sent again after the reload, in
			// place of loadEcharts().
			Assert.Equal(new[] { "loadEcharts({\"series\":[]})" }, native.EvaluatedScripts);
		}

		[Fact]
		public void VideoPlaysItsUrlInItsViewUntilStopped()
		{
			TestApp.Start();
			var video = Add(new Video { Width = 320, Height = 180, URL = "https://example.com/v.mp4" });
			video.Start();
			var layer = (AVPlayerLayer)video.RealView.Layer.Sublayers.Single();
			var player = layer.Player;
			Assert.Equal("https://example.com/v.mp4", player.CurrentItem.Url.AbsoluteString);
			Assert.Equal(1, player.Rate);
			Assert.Equal(new CGRect(0, 0, 320, 180), layer.Frame);
			video.Stop();
			Assert.Empty(video.RealView.Layer.Sublayers);
			Assert.Equal(0, player.Rate);
		}

		/// <summary>A camera's 400x300 photo of a portrait scene, stored turned left: a green band over rows 0-99, blue left half and red right half below.</summary>
		static UIImage CameraPhoto() => new UIImage(UIImage.LoadFromData(NSData.FromArray(TestApp.Png(400, 300, (g, b) =>
		{
			// The picture is stored turned, so in the upright picture the blue left half becomes
			// the top, the red right half becomes the bottom and the green top band becomes the
			// right side.
			g.Clear(System.Drawing.Color.Red);
			g.FillRectangle(Brushes.Blue, 0, 0, 200, 300);
			g.FillRectangle(Brushes.Lime, 0, 0, 400, 100);
		}))).CGImage, 1, UIImageOrientation.Right);

		static char Hue(UIColor c)
		{
			// A pixel is sorted into 'r', 'g' or 'b' when one channel is above 0.7 and the other
			// two are below 0.3, and into '?' otherwise, so small JPEG colour shifts do not break
			// the check.
			c.GetRGBA(out var r, out var g, out var b, out var a);
			return r > 0.7 && g < 0.3 && b < 0.3 ? 'r' : g > 0.7 && r < 0.3 && b < 0.3 ? 'g' : b > 0.7 && r < 0.3 && g < 0.3 ? 'b' : '?';
		}

		[Fact]
		public void CameraSavesThePhotoUprightCroppedAsJpegAndCancelGivesNull()
		{
			TestApp.Start();
			var rootPath = Application.RootPath;
			Application.RootPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName + "/";
			try
			{
				string path = "none";
				Camera.TakePicture(p => path = p, "photo.jpg");
				var picker = (UIImagePickerController)TestApp.Window.RootViewController.PresentedViewController;
				Assert.Equal(UIImagePickerControllerSourceType.Camera, picker.SourceType);
				picker.Pick(CameraPhoto());
				Assert.Equal(Application.RootPath + "photo.jpg", path);
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(path).Take(2));
				var saved = UIImage.FromFile(path);
				Assert.Equal(300, (double)saved.Size.Width);
				// The upright picture is 300x400, and the saved height of 169 is 300 × 9 / 16 =
				// 168.75 rounded, a 16:9 cut.
				Assert.Equal(169, Math.Round((double)saved.Size.Height));
				// The centred cut runs from about y 115.6 to 284.4 of the upright picture. Its y
				// 20 falls in the blue top half and its y 150 in the red bottom half, while x 250
				// is in the green right band at both heights, giving "bgrg".
				Assert.Equal("bgrg", new string(new[] { (50, 20), (250, 20), (50, 150), (250, 150) }.Select(p => Hue(saved.PixelAt(p.Item1, p.Item2))).ToArray()));
				Assert.Null(TestApp.Window.RootViewController.PresentedViewController);

				Camera.SelectPicture(p => path = p, "photo.jpg");
				picker.Cancel();
				Assert.Null(path);

				// On an iPad the library shows in a popover, which stays up until the pick closes it.
				UIDevice.CurrentDevice.UserInterfaceIdiom = UIUserInterfaceIdiom.Pad;
				// Asked on a thread that then ends, so no stale slot of its stack keeps the popover alive for the collection.
				var asking = new Thread(() => Camera.SelectPicture(p => path = p, "photo.jpg"));
				asking.Start();
				asking.Join();
				GC.Collect();
				GC.WaitForPendingFinalizers();
				// After the asking thread has ended and a full collection has run, the picker's
				// view is still in the window.
				Assert.Same(TestApp.Window, picker.View.Superview);
				picker.Pick(CameraPhoto());
				Assert.Null(picker.View.Superview);
				Assert.Equal(Application.RootPath + "photo.jpg", path);
			}
			finally { Directory.Delete(Application.RootPath, true); Application.RootPath = rootPath; UIDevice.CurrentDevice.UserInterfaceIdiom = UIUserInterfaceIdiom.Phone; }
		}

		[Fact]
		public void ContactsGivesThePickedPersonAndNullOnCancelOrDenial()
		{
			TestApp.Start();
			var got = new List<(string, string)>();
			Contacts.ContactAction = (name, phone) => got.Add((name, phone));
			// With access not yet decided and the user set to allow it, the picker is expected to
			// appear only after the grant, so the test waits up to 2 seconds for it.
			ABAddressBook.Access = null;
			ABAddressBook.UserAllows = true;
			Contacts.Open();
			var clock = Stopwatch.StartNew();
			while (BaseViewController.Instance.PresentedViewController == null && clock.ElapsedMilliseconds < 2000) Thread.Sleep(5);
			var person = new ABPerson { FirstName = "San", LastName = "Zhang" };
			person.Phones.Add("138-1234 5678", "mobile");
			((ABPeoplePickerNavigationController)BaseViewController.Instance.PresentedViewController).Pick(person);
			Contacts.Open();
			((ABPeoplePickerNavigationController)BaseViewController.Instance.PresentedViewController).Cancel();
			ABAddressBook.Access = false;
			Contacts.Open();
			// The person comes back as last name then first name, with the phone's separators
			// removed. A cancel and a denied address book each give a null name and phone.
			Assert.Equal(new[] { ("Zhang San", "13812345678"), (null, null), (null, null) }, got);
			Assert.Null(BaseViewController.Instance.PresentedViewController);
		}
	}
}
