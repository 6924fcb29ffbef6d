using System;
using CoreGraphics;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>
	/// The map page: the user picks a point (the home point until a tap moves it), and the save button
	/// reports the point, radius and address. The AMap view itself is not rebuilt here.
	/// </summary>
	public class GDMapViewController : UIViewController
	{
		double latitude, longitude;
		int radius = 500;

		public string TitleName { get; set; }
		public string Gd_save { get; set; }
		/// <summary>Latitude, longitude, radius in metres and address (empty: no geocoder here).</summary>
		public event Action<double, double, int, string> MSaveButtonCallBack;

		public void SetmHomeCoordinate(double mLatitude, double mLongitude, int mRadius)
		{
			latitude = mLatitude;
			longitude = mLongitude;
			radius = mRadius;
		}

		/// <summary>The user taps the map at a point, which becomes the chosen one.</summary>
		public void TapMap(double mLatitude, double mLongitude)
		{
			latitude = mLatitude;
			longitude = mLongitude;
		}

		public override void ViewDidLoad()
		{
			Title = TitleName;
			var save = new UIButton(new CGRect(View.Bounds.Width - 80, 20, 70, 44));
			save.SetTitle(Gd_save, UIControlState.Normal);
			save.TouchUpInside += (sender, e) => MSaveButtonCallBack?.Invoke(latitude, longitude, radius, "");
			View.AddSubview(save);
		}
	}
}
