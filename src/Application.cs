using System;

#if ANDROID
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using com.renveto.on.Activitys;
using Java.Lang.Reflect;
using Java.Native.Interop;
using Java.Lang;
using JThread = Java.Lang.Thread;
using global::Com.Gizwits.Gizwifisdk.Api;
using Android.Net.Wifi;
#elif IOS
using Foundation;
using UIKit;
using System.Threading;
#else
using System.Windows;
using System.Windows.Controls;
#endif

namespace Shared
{
    public static class Application
    {
        public static bool IsGpsEnable = true;

        public static GpsUseMode CurrentGpsUseMode = GpsUseMode.WhenInUse;

        public static bool IsMusicEnable = true;

        public static bool IsEditTextContentTypePassword = true; //是否能点小眼睛

        public static int FontSize = 18;//设置字号
        /// <summary>
        /// 是否用苹方字体 false为系统默认字体
        /// </summary>
        public static bool IsUsePingFang = false;

        public static readonly Device DeviceType =
#if IOS
        Device.Ios;
#elif ANDROID
        Device.Android;
#else
        Device.Windows;
#endif

        public static int DesignWidth = 1920;
        public static int DesignHeight = 1136;
        public static int CurrentWidth;
        public static int CurrentHeight;
        public static string RootPath =
#if ANDROID
        AndroidApplication.ApplicationInfo.DataDir + "/";
#elif IOS
        Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"/";
#else
        "/";
#endif

        /// <summary>
        /// 根据物理iphone机型判断是否野蛮人
        /// </summary>
        public static bool IsFullScreen
        {
            get
            {
                switch (DeviceType)
                {
                    case Device.Ios:
                        return UIScreen.MainScreen.Bounds.Size.Width == 375 && UIScreen.MainScreen.Bounds.Size.Height == 812 || UIScreen.MainScreen.Bounds.Size.Width == 414 && UIScreen.MainScreen.Bounds.Size.Height == 896;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// iPhone型号 如iPhone11,6 则返回11
        /// </summary>
        public static double PhoneType
        {
            get
            {
                switch (DeviceType)
                {
                    case Device.Ios:
                        string currentDeviceStr = Xamarin.Essentials.DeviceInfo.Model;
                        if (currentDeviceStr == null)
                        {
                            return 1;
                        }
                        else
                        {
                            string newCurrentStr = currentDeviceStr.Replace("iPhone", "").Split(',')[0];
                            double type = 1;
                            if (!double.TryParse(newCurrentStr, out type)) type = 1;
                            return type;
                        }
                    default:
                        return 1;
                }
            }
        }

        #region
        /// <summary>
        /// 获取实际屏幕的Height 
        /// </summary>
        /// <param name="height">设计图上的Height</param>
        /// <returns></returns>
        public static int GetRealHeight(int height)
        {
            return (int)(height / HeightScale);
        }

        /// <summary>
        /// 获取实际屏幕的Width
        /// </summary>
        /// <param name="width">设计图上的Width</param>
        /// <returns></returns>
        public static int GetRealWidth(int width)
        {
            return (int)(width / WidthScale);
        }

        /// <summary>
        /// 隐藏软键盘
        /// </summary>
        public static void HideSoftInput()
        {
            if (EditText.Instance != null)
            {
                EditText.Instance.Foucs = false;
            }
            if (EditTextView.Instance != null)
            {
                EditTextView.Instance.Foucs = false;
            }
        }
        #endregion

        /// <summary>
        /// 获取真实宽或高中最小的Height  
        /// </summary>
        /// <param name="widthOrHeight">设计图上的Height</param>
        /// <returns></returns>
        public static int GetMinReal(int widthOrHeight)
        {
            return (int)(widthOrHeight / MinScale);
        }

        /// <summary>
        /// 获取真实宽或高的平均Height  
        /// </summary>
        /// <param name="widthOrHeight">设计图上的Height</param>
        /// <returns></returns>
        public static int GetMinRealAverage(int widthOrHeight)
        {
            return (int)(widthOrHeight / AverageScale);
        }

        /// <summary>
        /// 切换成主线程运行
        /// </summary>
        /// <param name="action"></param>
        public static void RunOnMainThread(Action action)
        {
            if (Thread.CurrentThread.ManagedThreadId == mainThreadId)
            {
                action();
            }
            else
            {
#if ANDROID
                ((Activity)RootFrameLayout.Context).RunOnUiThread(action);
#elif IOS
                RootFrameLayout.InvokeOnMainThread(action);
#endif
            }
        }

        /// <summary>
        /// 获取当前wifi状态
        /// </summary>
        public static bool IsWifi
        {
            get
            {
#if ANDROID
                return (((WifiManager)AndroidApplication.Context.GetSystemService(Context.WifiService)).ConnectionInfo != null && ((WifiManager)AndroidApplication.Context.GetSystemService(Context.WifiService)).ConnectionInfo.NetworkId != -1);
#elif IOS
                return MyReachability.InternetConnectionStatus() == MyNetworkStatus.ReachableViaWiFiNetwork;
#else
                return true;
#endif
            }
        }

        public static float WidthScale => DesignWidth * 1f / CurrentWidth;

        public static float HeightScale => DesignHeight * 1f / CurrentHeight;

        public static float MinScale => WidthScale < HeightScale ? WidthScale : HeightScale;

        public static float AverageScale => (WidthScale + HeightScale) / 2;

        private static UIKit.UIView rootFrameLayout;
        public static FrameLayout MainPage { get; private set; }
        private static int mainThreadId = 0;//主线程Id

        public static UIKit.UIView RootFrameLayout
        {
            get
            {
                return rootFrameLayout;
            }

            set
            {
                mainThreadId = Thread.CurrentThread.ManagedThreadId;
                rootFrameLayout = value;
                CurrentWidth = (int)value.Frame.Width;
                RENVETOUtils.WriteLine("3========" + CurrentWidth.ToString());
                CurrentHeight = (int)value.Frame.Height;

                MainPage = new FrameLayout(value)
                {
                    Width = (int)value.Frame.Width,
                    Height = (int)value.Frame.Height,
                    Parent = new RootView()
                    {
                        Width = (int)value.Frame.Width,
                        Height = (int)value.Frame.Height,
                    }
                };
                MainPage.Refresh();
            }
        }

        public static string Skin;

        /// <summary>
        /// 本地皮肤图片存储位置 IOS返回RootPath + "Phone/"
        /// </summary>
        public static string RootPathImage
        {
            get
            {
#if IOS
                return RootPath + "Phone/";
#else
                return "";
#endif
            }
        }

        public static bool IsPad
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 获取当前控制器
        /// </summary>
        public static UIViewController currentVC
        {
            get
            {
                return getCurrentVCFrom(UIApplication.SharedApplication.KeyWindow.RootViewController);
            }
        }

        /// <summary>
        /// 根据控制 递归获取用户可以看到的最新的Controller
        /// </summary>
        /// <param name="rootVC"></param>
        /// <returns></returns>
        private static UIViewController getCurrentVCFrom(UIViewController rootVC)
        {
            if (rootVC.PresentedViewController != null)
            {
                rootVC = rootVC.PresentedViewController;
            }
            UIViewController currentVC;
            if (rootVC.GetType() == typeof(UITabBarController))
            {
                currentVC = getCurrentVCFrom((rootVC as UITabBarController).SelectedViewController);
            }
            else if (rootVC.GetType() == typeof(UINavigationController))
            {
                currentVC = getCurrentVCFrom((rootVC as UINavigationController).VisibleViewController);
            }
            else
            {
                currentVC = rootVC;
            }
            return currentVC;
        }

        /// <summary>
        /// 开启GPS服务 请自行检查权限
        /// </summary>
        public static void StartGPSLocationService()
        {
#if IOS
            if (MyCLLocationManager.Instance.IsLocationServicesEnabled)
            {
                switch (CurrentGpsUseMode)
                {
                    case GpsUseMode.Always:
                        MyCLLocationManager.Instance.RequestAlwaysAuthorization();
                        break;
                    case GpsUseMode.WhenInUse:
                        MyCLLocationManager.Instance.RequestWhenInUseAuthorization();
                        break;
                }

                MyCLLocationManager.Instance.StartUpdatingLocation();
            }
            else
            {
                RENVETOUtils.WriteLine("没权限");
            }
#elif ANDROID
#endif
        }

        /// <summary>
        /// 关闭GPS服务
        /// </summary>
        public static void StopGPSLocationService()
        {
#if IOS
            if (MyCLLocationManager.Instance.IsLocationServicesEnabled)
            {
                MyCLLocationManager.Instance.StopUpdatingLocation();
            }
            else
            {
                RENVETOUtils.WriteLine("没权限");
            }
#endif
        }

        public static Action<double, double> LocationAction;

        public enum GpsUseMode
        {
            //始终允许访问位置信息
            Always,

            //仅在使用期间访问位置信息
            WhenInUse
        }

        /// <summary>
        /// 设置顶部状态栏字体颜色 
        /// 只在iOS中有效果 其他系统没办法动态设置
        /// </summary>
        /// <param name="isBlack">是否设置为白字 反之 黑字</param>
        public static void SetStatusBarTextBlack(bool isBlack)
        {
#if IOS
            if (isBlack)
            {
                UIApplication.SharedApplication.StatusBarStyle = UIStatusBarStyle.LightContent;
            }
            else
            {
                UIApplication.SharedApplication.StatusBarStyle = UIStatusBarStyle.Default;
            }
#endif
        }
    }
}
