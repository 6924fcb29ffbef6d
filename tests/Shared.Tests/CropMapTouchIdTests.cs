/*
 * Checks the photo cropping, map picking and biometric helpers by playing the user's part on the
 * native controllers they present. The tests pick or cancel in the image picker, tap the map and
 * press Save, and set the next biometric answer. Photo draws coloured bands so a crop shows which
 * rows it kept. ShowTouchID subscribes to the TouchIDUtils singleton for one call only, so no
 * handler outlives its test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using CoreLocation;
using Foundation;
using LocalAuthentication;
using Shared.IOS.TBL;
using UIKit;
using Xunit;
using State = Shared.TouchIDUtils.TouchIDState;

namespace Shared.Tests
{
	public class CropMapTouchIdTests
	{
		static UIImagePickerController Picker() => (UIImagePickerController)TestApp.Window.RootViewController.PresentedViewController;

		/// <summary>A 200x200 photo: red, with a blue band over rows 0-39 and a green one over rows 160-199.</summary>
		static UIImage Photo() => UIImage.LoadFromData(NSData.FromArray(TestApp.Png(200, 200, (g, b) =>
		{
			g.Clear(System.Drawing.Color.Red);
			g.FillRectangle(Brushes.Blue, 0, 0, 200, 40);
			g.FillRectangle(Brushes.Lime, 0, 160, 200, 40);
		})));

		[Fact]
		public void SelectPictureSavesTheCentredCropAtOutputHeight()
		{
			TestApp.Start();
			var rootPath = Application.RootPath;
			// RootPath gets its own temporary folder ending in "/", since saved paths are RootPath
			// plus the file name. The finally block deletes the folder and restores the old path.
			Application.RootPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName + "/";
			try
			{
				string path = null;
				// The arguments 2, 1 and 50 are expected to give a 2:1 crop saved 50 high. The
				// centred 200x100 cut of the 200x200 photo takes rows 50 to 149, all red, and
				// scales to 100x50, so the corners are red.
				CropImage.SelectPicture(p => path = p, "head.png", 2, 1, 50);
				Assert.Equal(UIImagePickerControllerSourceType.PhotoLibrary, Picker().SourceType);
				Picker().Pick(Photo());

				Assert.Equal(Application.RootPath + "head.png", path);
				var saved = UIImage.FromFile(path);
				Assert.Equal(new CoreGraphics.CGSize(100, 50), saved.Size);
				foreach (var (x, y) in new[] { (0, 0), (99, 0), (0, 49), (99, 49) })
					Assert.Equal(UIColor.Red, saved.PixelAt(x, y));
				Assert.Null(Picker());
			}
			finally { Directory.Delete(Application.RootPath, true); Application.RootPath = rootPath; }
		}

		[Fact]
		public void SelectPictureCancelGivesNull()
		{
			TestApp.Start();
			// path starts as "none", so a null afterwards shows that the cancel reached the
			// callback.
			string path = "none";
			CropImage.SelectPicture(p => path = p, "head.png");
			Picker().Cancel();
			Assert.Null(path);
		}

		[Fact]
		public void TakePicturePresentsTheCamera()
		{
			TestApp.Start();
			CropImage.TakePicture(p => { }, "head.png");
			Assert.Equal(UIImagePickerControllerSourceType.Camera, Picker().SourceType);
		}

		[Fact]
		public void MapShowPushesTheMapWhoseSaveReportsTheTappedPointAndItsAddress()
		{
			TestApp.Start();
			var nav = new UINavigationController(new UIViewController());
			TestApp.Window.RootViewController = nav;
			(double, double, int, string) saved = default;
			// The map is pushed with a start point of 22.5, 113.9 and a radius of 300. A save
			// before any tap reports that point with an empty address.
			GDMapKit.Show((la, lo, r, a) => saved = (la, lo, r, a), "Home", "Save", true, 22.5, 113.9, 300);

			var map = Assert.IsType<GDMapViewController>(nav.TopViewController);
			var save = map.View.Subviews.OfType<UIButton>().Single(b => b.CurrentTitle == "Save");
			save.SendActionForControlEvents(UIControlEvent.TouchUpInside);
			Assert.Equal((22.5, 113.9, 300, ""), saved);
			var mapView = map.View.Subviews.OfType<MAMapView>().Single();
			mapView.SingleTap(new CLLocationCoordinate2D(30.25, 120.5));
			mapView.SingleTap(new CLLocationCoordinate2D(31.5, 121.25));
			// Each tap asks for an address. After the first answer the saved address is still
			// empty; after the second, the address comes back with the last tapped point.
			AMapSearchAPI.ServerAnswers("West Lake, Hangzhou");
			save.SendActionForControlEvents(UIControlEvent.TouchUpInside);
			Assert.Equal((31.5, 121.25, 300, ""), saved);
			AMapSearchAPI.ServerAnswers("The Bund, Shanghai");
			save.SendActionForControlEvents(UIControlEvent.TouchUpInside);
			Assert.Equal((31.5, 121.25, 300, "The Bund, Shanghai"), saved);
		}

		[Fact]
		public void SetGDApiKeyReachesTheMapServices()
		{
			GDMapKit.setGDApiKey("key-1");
			Assert.Equal("key-1", AMapServices.SharedServices.ApiKey);
		}

		[Theory]
		[InlineData(LABiometryType.TouchId, TouchIDUtils.TouchIDSupperType.TouchID)]
		[InlineData(LABiometryType.FaceId, TouchIDUtils.TouchIDSupperType.FaceID)]
		[InlineData(LABiometryType.None, TouchIDUtils.TouchIDSupperType.None)]
		public void SupperTypeIsTheDevicesBiometry(LABiometryType device, TouchIDUtils.TouchIDSupperType expected)
		{
			LAContext.DeviceBiometry = device;
			Assert.Equal(expected, TouchIDUtils.getTouchIDSupperType());
		}

		static State? ShowTouchID(LABiometryType device, LAStatus? answer)
		{
			LAContext.DeviceBiometry = device;
			LAContext.NextEvaluation = answer;
			// state stays null if no event is raised, and the handler is removed straight after
			// the call, so the event has to be raised before showTouchIDWithDescribe returns.
			State? state = null;
			EventHandler<State> handler = (s, e) => state = e;
			TouchIDUtils.Instance.OnRENVETOTouchIDStateBackEvent += handler;
			TouchIDUtils.Instance.showTouchIDWithDescribe(null, null);
			TouchIDUtils.Instance.OnRENVETOTouchIDStateBackEvent -= handler;
			return state;
		}

		[Fact]
		public void ShowTouchIDRaisesSuccessOnAMatchingFinger() => Assert.Equal(State.Success, ShowTouchID(LABiometryType.TouchId, LAStatus.Success));

		/// <summary>
		/// A fallback to the password, a lockout (here on a face device), a device with no biometry
		/// and a failed match each give their own state.
		/// </summary>
		[Theory]
		[InlineData(LABiometryType.TouchId, LAStatus.UserFallback, State.InputPassword)]
		[InlineData(LABiometryType.FaceId, LAStatus.BiometryLockout, State.TouchIDLockout)]
		[InlineData(LABiometryType.None, null, State.NotSupport)]
		[InlineData(LABiometryType.TouchId, LAStatus.AuthenticationFailed, State.Fail)]
		public void ShowTouchIDErrors(LABiometryType device, LAStatus? answer, State? expected) => Assert.Equal(expected, ShowTouchID(device, answer));
	}
}
