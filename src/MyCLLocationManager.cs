using CoreLocation;

namespace Shared
{
	/// <summary>
	/// The app's one location manager: each fix it gets is reported through Application.LocationAction
	/// as (longitude, latitude). Updates go on in the background only in GpsUseMode.Always.
	/// </summary>
	public class MyCLLocationManager : CLLocationManager
	{
		static MyCLLocationManager instance;
		public static MyCLLocationManager Instance => instance ?? (instance = new MyCLLocationManager());

		MyCLLocationManager()
		{
			LocationsUpdated += (sender, e) =>
			{
				var location = e.Locations[e.Locations.Length - 1];
				Application.LocationAction?.Invoke(location.Coordinate.Longitude, location.Coordinate.Latitude);
			};
		}

		public bool IsLocationServicesEnabled => LocationServicesEnabled;

		public override void StartUpdatingLocation()
		{
			AllowsBackgroundLocationUpdates = Application.CurrentGpsUseMode == Application.GpsUseMode.Always;
			base.StartUpdatingLocation();
		}
	}
}
