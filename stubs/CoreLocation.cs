// Stand-in for iOS's CoreLocation. The device's part, a location fix, is the host's call
// CLLocationManager.SimulateLocation (as a simulator's location menu): every manager that is updating
// gets it, and in the background only those allowed background updates with Always authorization.
using System;
using System.Collections.Generic;
using Foundation;

namespace CoreLocation
{
	public struct CLLocationCoordinate2D
	{
		public double Latitude, Longitude;
		public CLLocationCoordinate2D(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
	}

	public partial class CLLocation : NSObject
	{
		public CLLocation(double latitude, double longitude) { Coordinate = new CLLocationCoordinate2D(latitude, longitude); }
		public CLLocationCoordinate2D Coordinate { get; }
	}

	public enum CLAuthorizationStatus { NotDetermined, Denied, AuthorizedAlways, AuthorizedWhenInUse }

	public class CLLocationsUpdatedEventArgs : EventArgs
	{
		public CLLocationsUpdatedEventArgs(CLLocation[] locations) { Locations = locations; }
		public CLLocation[] Locations { get; }
	}

	public partial class CLLocationManager : NSObject
	{
		static readonly List<CLLocationManager> updating = new List<CLLocationManager>();
		/// <summary>The device's settings: location services on, and what the user answers when asked.</summary>
		public static bool ServicesEnabled = true;
		public static bool UserAllows = true;
		public static CLAuthorizationStatus Status { get; set; } = CLAuthorizationStatus.NotDetermined;
		public static bool LocationServicesEnabled => ServicesEnabled;

		public double DesiredAccuracy { get; set; }
		/// <summary>
		/// This is kept but not applied: every simulated fix is delivered, while CoreLocation skips
		/// fixes that are closer than this distance.
		/// </summary>
		public double DistanceFilter { get; set; }
		public bool PausesLocationUpdatesAutomatically { get; set; } = true;
		public bool AllowsBackgroundLocationUpdates { get; set; }
		public event EventHandler<CLLocationsUpdatedEventArgs> LocationsUpdated;

		/// <summary>
		/// The answer is set at once and no authorization-change event follows; on iOS the prompt
		/// is asynchronous and the delegate is told of the change later.
		/// </summary>
		void Ask(CLAuthorizationStatus wanted)
		{
			if (Status == CLAuthorizationStatus.NotDetermined || Status == CLAuthorizationStatus.AuthorizedWhenInUse && wanted == CLAuthorizationStatus.AuthorizedAlways)
				Status = UserAllows ? wanted : CLAuthorizationStatus.Denied;
		}
		public void RequestWhenInUseAuthorization() => Ask(CLAuthorizationStatus.AuthorizedWhenInUse);
		public void RequestAlwaysAuthorization() => Ask(CLAuthorizationStatus.AuthorizedAlways);
		public virtual void StartUpdatingLocation() { lock (updating) if (!updating.Contains(this)) updating.Add(this); }
		public virtual void StopUpdatingLocation() { lock (updating) updating.Remove(this); }

		/// <summary>The device gets a fix.</summary>
		public static void SimulateLocation(double latitude, double longitude)
		{
			CLLocationManager[] managers;
			lock (updating) managers = updating.ToArray();
			bool background = UIKit.UIApplication.SharedApplication.ApplicationState == UIKit.UIApplicationState.Background;
			foreach (var m in managers)
			{
				if (!ServicesEnabled || Status != CLAuthorizationStatus.AuthorizedAlways && Status != CLAuthorizationStatus.AuthorizedWhenInUse) continue;
				if (background && !(m.AllowsBackgroundLocationUpdates && Status == CLAuthorizationStatus.AuthorizedAlways)) continue;
				m.LocationsUpdated?.Invoke(m, new CLLocationsUpdatedEventArgs(new[] { new CLLocation(latitude, longitude) }));
			}
		}
	}
}
