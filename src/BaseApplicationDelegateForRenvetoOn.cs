/*
 * Routes the UIKit application lifecycle to static hook delegates that other code can assign, and
 * runs launch-time setup before the first hook fires. At launch it asks for notification
 * permission and remote registration, initializes volume handling when music is enabled, and
 * starts a single location fix whose coordinates go to Application.LocationAction. When the system
 * returns a push token, the token is hex-encoded, saved under the "PushDeviceToken" user default
 * if it changed, and handed to DeviceTokenAction. Each hook is optional, and one that is left
 * unassigned is skipped by its null-conditional call.
 */
using Foundation;
using System;
using UIKit;

namespace Shared
{
    public class BaseApplicationDelegateForRenvetoOn : BaseApplicationDelegate
    {
        /// <summary>
        /// The hooks are static, so one assignment serves whichever delegate instance UIKit
        /// creates; a plain = replaces any earlier handler rather than adding to it.
        /// </summary>
        public static Action<UIApplication, NSDictionary> FinishedLaunchingAction;
        public static Action<UIApplication> OnResignActivationAction;
        public static Action<UIApplication> DidEnterBackgroundAction;
        public static Action<UIApplication> WillEnterForegroundAction;
        public static Action<UIApplication> OnActivatedAction;
        public static Action<UIApplication> WillTerminateAction;
        /// <summary>
        /// Receives the lowercase hex token, or the blank Description text when that was blank.
        /// </summary>
        public static Action<string> DeviceTokenAction;

        #region 获取位置
        /// <summary>
        /// Held as a field so the manager, and the handler that locate() subscribes on it, stay
        /// referenced after locate() returns.
        /// </summary>
        CoreLocation.CLLocationManager locationManager;
        #endregion
        public override bool FinishedLaunching(UIApplication application, NSDictionary launchOptions)
        {
            // Setup runs before FinishedLaunchingAction, so a hook can rely on notification
            // registration and the location request having been issued.
            registerForRemoteNotification(application);
            if (Application.IsMusicEnable)
            {
                var musicInfo = new MusicInfo();
                com.renveto.on.Volume.Init();
            }
            locate();
            FinishedLaunchingAction?.Invoke(application, launchOptions);
            return true;
        }

        public override void OnResignActivation(UIApplication application)
        {
            OnResignActivationAction?.Invoke(application);
        }

        public override void DidEnterBackground(UIApplication application)
        {
            DidEnterBackgroundAction?.Invoke(application);
        }

        public override void WillEnterForeground(UIApplication application)
        {
            WillEnterForegroundAction?.Invoke(application);
        }

        public override void OnActivated(UIApplication application)
        {
            OnActivatedAction?.Invoke(application);
        }

        public override void WillTerminate(UIApplication application)
        {
            WillTerminateAction?.Invoke(application);
        }

        public override void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken)
        {
            // Description is only checked for blank: its form changed in iOS 13 and elides long
            // data, so the token is the hex text of the raw bytes, e.g. "ab12cd34...".
            var newDeviceToken = deviceToken.Description;
            if (!string.IsNullOrWhiteSpace(newDeviceToken))
            {
                newDeviceToken = BitConverter.ToString(deviceToken.ToArray()).Replace("-", "").ToLowerInvariant();
                RENVETOUtils.WriteLine("DeviceToken:" + newDeviceToken);
            }
            // The default is rewritten only when the token changes, but DeviceTokenAction still
            // fires on every registration, even when the token matches the saved one.
            var savedDeviceToken = NSUserDefaults.StandardUserDefaults.StringForKey("PushDeviceToken");
            if (savedDeviceToken != newDeviceToken)
            {
                NSUserDefaults.StandardUserDefaults.SetString(newDeviceToken, "PushDeviceToken");
            }
            DeviceTokenAction?.Invoke(newDeviceToken);
        }

        #region 私有方法
        void registerForRemoteNotification(UIApplication application)
        {
            // Takes the major version from text such as "13.4.1", which gives 13.
            int systemVersion = int.Parse(UIDevice.CurrentDevice.SystemVersion.Split('.')[0]);
            if (systemVersion >= 8)
            {
                // From major version 8 the user-facing permission (alert, badge, sound) and remote
                // registration are separate calls; earlier versions use the single combined type
                // registration below.
                UIUserNotificationSettings settings = UIUserNotificationSettings.GetSettingsForTypes(UIUserNotificationType.Alert | UIUserNotificationType.Badge | UIUserNotificationType.Sound, null);
                application.RegisterUserNotificationSettings(settings);
                application.RegisterForRemoteNotifications();
            }
            else
            {
                application.RegisterForRemoteNotificationTypes(UIRemoteNotificationType.Alert | UIRemoteNotificationType.Sound | UIRemoteNotificationType.Badge | UIRemoteNotificationType.NewsstandContentAvailability);
            }
        }

        #region 限定位置
        void locate()
        {
            locationManager = new CoreLocation.CLLocationManager();
            // Both accuracy 100 and filter 10 are in metres, CoreLocation's unit.
            locationManager.DesiredAccuracy = 100;
            locationManager.PausesLocationUpdatesAutomatically=false;
            locationManager.DistanceFilter = 10;
            locationManager.LocationsUpdated += (sender, e) => 
            {
                // The array runs from oldest to newest, so the last element is the most recent
                // fix.
                CoreLocation.CLLocation newLocation = e.Locations[e.Locations.Length-1];
                // Longitude is passed before latitude.
                Application.LocationAction?.Invoke(newLocation.Coordinate.Longitude, newLocation.Coordinate.Latitude);
                // Stopping after the first delivered batch makes this a one-shot fix per launch.
                locationManager.StopUpdatingLocation();
            };
            int systemVersion = int.Parse(UIDevice.CurrentDevice.SystemVersion.Split('.')[0]);
            if (systemVersion >= 8)
            {
                locationManager.RequestWhenInUseAuthorization();
            }
            locationManager.StartUpdatingLocation();
        }
        #endregion
        #endregion
    }
}
