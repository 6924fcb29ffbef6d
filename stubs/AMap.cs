// Stand-in for the AMap (Gaode map) SDK: its services (the API key the app hands it), its map view and
// its search API. The SDK is a third-party native library that is not rebuilt here; its namespace is the
// one src/GDMapKit.cs imports with the map controller. The user's single tap on the map at a coordinate is
// the host's call MAMapView.SingleTap; the search server's answer to a reverse-geocode request is the
// host's call AMapSearchAPI.ServerAnswers, which answers the earliest request not yet answered.
using System;
using System.Collections.Generic;
using CoreGraphics;
using CoreLocation;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
	public partial class AMapServices
	{
		public static AMapServices SharedServices { get; } = new AMapServices();
		public string ApiKey { get; set; }
	}

	public partial class MAMapViewDelegate : NSObject
	{
		public virtual void DidSingleTappedAtCoordinate(MAMapView mapView, CLLocationCoordinate2D coordinate) { }
	}

	public partial class MAMapView : UIView
	{
		public MAMapView(CGRect frame) : base(frame) { }
		public MAMapViewDelegate Delegate { get; set; }
		/// <summary>The user taps the map once, at the point shown for the coordinate.</summary>
		public void SingleTap(CLLocationCoordinate2D coordinate) => Delegate?.DidSingleTappedAtCoordinate(this, coordinate);
	}

	public partial class AMapGeoPoint : NSObject
	{
		public nfloat Latitude { get; private set; }
		public nfloat Longitude { get; private set; }
		public static AMapGeoPoint LocationWithLatitude(nfloat latitude, nfloat longitude) => new AMapGeoPoint { Latitude = latitude, Longitude = longitude };
	}

	public partial class AMapReGeocodeSearchRequest : NSObject
	{
		public AMapGeoPoint Location { get; set; }
	}

	public partial class AMapReGeocode : NSObject
	{
		public string FormattedAddress { get; set; }
	}

	public partial class AMapReGeocodeSearchResponse : NSObject
	{
		public AMapReGeocode Regeocode { get; set; }
	}

	public partial class AMapSearchDelegate : NSObject
	{
		public virtual void OnReGeocodeSearchDone(AMapReGeocodeSearchRequest request, AMapReGeocodeSearchResponse response) { }
	}

	public partial class AMapSearchAPI : NSObject
	{
		static readonly Queue<(AMapSearchAPI search, AMapReGeocodeSearchRequest request)> asked = new Queue<(AMapSearchAPI, AMapReGeocodeSearchRequest)>();
		public AMapSearchDelegate Delegate { get; set; }
		/// <summary>Sends the request to the search server; its answer comes later, through the delegate.</summary>
		public void AMapReGoecodeSearch(AMapReGeocodeSearchRequest request) => asked.Enqueue((this, request));
		/// <summary>The search server answers the earliest request not yet answered with the point's address.</summary>
		public static void ServerAnswers(string formattedAddress)
		{
			var (search, request) = asked.Dequeue();
			var response = new AMapReGeocodeSearchResponse { Regeocode = new AMapReGeocode { FormattedAddress = formattedAddress } };
			search.Delegate?.OnReGeocodeSearchDone(request, response);
		}
	}
}
