using System;
using CoreGraphics;
using CoreLocation;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>
	/// The map page: the user taps a point on AMap's map view, which becomes the chosen one (the home point
	/// until then), and AMap's search service is asked for its address. The save button reports the point,
	/// the radius and the latest address answered for that point.
	/// </summary>
	public class GDMapViewController : UIViewController
	{
		class MapViewDelegate : MAMapViewDelegate
		{
			[Weak]
			private GDMapViewController mapViewController;

			public MapViewDelegate(GDMapViewController controller)
			{
				mapViewController = controller;
			}

			public override void DidSingleTappedAtCoordinate(MAMapView mapView, CLLocationCoordinate2D coordinate)
			{
				mapViewController.ChoosePoint(coordinate.Latitude, coordinate.Longitude);
			}
		}

		class SearchDelegate : AMapSearchDelegate
		{
			[Weak]
			private GDMapViewController mapViewController;

			public SearchDelegate(GDMapViewController controller)
			{
				mapViewController = controller;
			}

			public override void OnReGeocodeSearchDone(AMapReGeocodeSearchRequest request, AMapReGeocodeSearchResponse response)
			{
				// An answer for a point the user has since moved away from is not this point's address.
				if (request.Location.Latitude == mapViewController.latitude && request.Location.Longitude == mapViewController.longitude)
				{
					mapViewController.address = response.Regeocode.FormattedAddress;
				}
			}
		}

		double latitude, longitude;
		int radius = 500;
		string address = "";
		AMapSearchAPI searchAPI;

		public string TitleName { get; set; }
		public string Gd_save { get; set; }
		/// <summary>Latitude, longitude, radius in metres and address ("" while none has been answered).</summary>
		public event Action<double, double, int, string> MSaveButtonCallBack;

		public void SetmHomeCoordinate(double mLatitude, double mLongitude, int mRadius)
		{
			latitude = mLatitude;
			longitude = mLongitude;
			radius = mRadius;
		}

		void ChoosePoint(double mLatitude, double mLongitude)
		{
			latitude = mLatitude;
			longitude = mLongitude;
			address = "";
			var request = new AMapReGeocodeSearchRequest();
			request.Location = AMapGeoPoint.LocationWithLatitude(mLatitude, mLongitude);
			searchAPI.AMapReGoecodeSearch(request);
		}

		public override void ViewDidLoad()
		{
			Title = TitleName;
			var mapView = new MAMapView(View.Bounds);
			mapView.Delegate = new MapViewDelegate(this);
			View.AddSubview(mapView);
			searchAPI = new AMapSearchAPI();
			searchAPI.Delegate = new SearchDelegate(this);
			var save = new UIButton(new CGRect(View.Bounds.Width - 80, 20, 70, 44));
			save.SetTitle(Gd_save, UIControlState.Normal);
			save.TouchUpInside += (sender, e) => MSaveButtonCallBack?.Invoke(latitude, longitude, radius, address);
			View.AddSubview(save);
		}
	}
}
