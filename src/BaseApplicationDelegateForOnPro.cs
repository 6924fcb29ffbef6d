/*
 * Acts as the iOS application delegate. At launch it registers for push notifications, may set up
 * music volume handling, requests a single location fix and then calls FinishedLaunchingAction.
 * Each lifecycle override only passes the UIApplication on to a matching static Action, so app
 * code hooks in by assigning those fields. A push token returned by the system is turned into
 * lowercase hex, stored in NSUserDefaults under "PushDeviceToken" and handed to DeviceTokenAction.
 */
using CoreLocation;
using Foundation;
using UIKit;
using System;
using System.Linq;
using Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UserNotifications;
using Shared.IO;

namespace Shared
{
	/// <summary>
	/// 应用程序运行 委托
	/// </summary>
	public class BaseApplicationDelegateForOnPro : BaseApplicationDelegate
	{
		//系统委托调用方法
		public static Action<UIApplication, NSDictionary> FinishedLaunchingAction;
		/// <summary>
		/// These static hooks are shared across the process and stay null until assigned; each call
		/// site uses ?.Invoke, so an unassigned hook is simply skipped.
		/// </summary>
		public static Action<UIApplication> OnResignActivationAction;
		public static Action<UIApplication> DidEnterBackgroundAction;
		public static Action<UIApplication> WillEnterForegroundAction;
		public static Action<UIApplication> OnActivatedAction;
		public static Action<UIApplication> WillTerminateAction;
		public static Action<string> DeviceTokenAction;

		/// <summary>
		/// Kept as a field so the manager outlives locate(); the update handler also needs it to
		/// stop updates.
		/// </summary>
		private CLLocationManager locationManager = null;

		//应用程序运行入口
		public override bool FinishedLaunching(UIApplication application, NSDictionary launchOptions)
		{
			//接入推送
			registerForRemoteNotification(application);

			//初始化音乐API
			if (Application.IsMusicEnable)
			{
				MusicInfo musicInfo = new MusicInfo();
				com.renveto.on.Volume.Init();
			}

			//定位回调
			locate();

			// Runs only after push registration and the location request have been started.
			FinishedLaunchingAction?.Invoke(application, launchOptions);

			return true;
		}

		//接入推送
		void registerForRemoteNotification(UIApplication application)
		{
			// The major version is the text before the first dot, so "12.4" parses to 12; 8 and
			// above take the settings-then-register path.
			if (int.Parse(UIDevice.CurrentDevice.SystemVersion.Split('.')[0]) >= 8)
			{
				UIUserNotificationSettings settings = UIUserNotificationSettings.GetSettingsForTypes(
					UIUserNotificationType.Alert | UIUserNotificationType.Badge | UIUserNotificationType.Sound
					, null
				);
				application.RegisterUserNotificationSettings(settings);
				application.RegisterForRemoteNotifications();
			}
			else
			{
				application.RegisterForRemoteNotificationTypes(UIRemoteNotificationType.Alert | UIRemoteNotificationType.Badge | UIRemoteNotificationType.Sound | UIRemoteNotificationType.NewsstandContentAvailability);
			}
		}

		private void locate()
		{
			locationManager = new CLLocationManager();
			locationManager.DesiredAccuracy = 100;//预期精度 米为单位
			locationManager.PausesLocationUpdatesAutomatically = false;//自动暂停更新
			locationManager.DistanceFilter = 10;//更新距离控制
			locationManager.LocationsUpdated += (sender, e) =>
			{
				// CoreLocation orders this array oldest to newest, so the last entry is the
				// freshest fix. Longitude is passed before latitude.
				CLLocation lastCheckLocation = e.Locations[e.Locations.Length - 1];
				Application.LocationAction?.Invoke(lastCheckLocation.Coordinate.Longitude, lastCheckLocation.Coordinate.Latitude);
				// Stopping after the first delivery makes this one fix per launch rather than
				// continuous tracking.
				this.locationManager.StopUpdatingLocation();
			};
			// Authorization is requested before updates start; on major versions below 8 this
			// request is skipped.
			if (int.Parse(UIDevice.CurrentDevice.SystemVersion.Split('.')[0]) >= 8)
			{
				locationManager.RequestWhenInUseAuthorization();//请求鉴权
			}
			locationManager.StartUpdatingLocation();//开始更新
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

		//获取推送DeviceToken
		public override void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken)
		{
			string deviceTokenString = deviceToken.Description;
			// When Description is empty or whitespace, formatting is skipped and that raw value is
			// what gets saved and passed on.
			if (!string.IsNullOrWhiteSpace(deviceTokenString))
			{
				//格式化
				deviceTokenString = BitConverter.ToString(deviceToken.ToArray()).Replace("-", "").ToLowerInvariant();
				RENVETOUtils.WriteLine("DeviceToken:" + deviceTokenString);
			}
			//保存
			var savedDeviceToken = Foundation.NSUserDefaults.StandardUserDefaults.StringForKey("PushDeviceToken");
			// The defaults are written only when the token differs from the stored one, but
			// DeviceTokenAction is called on every registration.
			if (savedDeviceToken != deviceTokenString)
			{
				Foundation.NSUserDefaults.StandardUserDefaults.SetString(deviceTokenString, "PushDeviceToken");
			}
			//推送调用
			DeviceTokenAction?.Invoke(deviceTokenString);
		}
	}
}
