/*
 * Opens a map screen for picking a location and hands the saved latitude, longitude, radius and
 * address name to the caller's action. setGDApiKey sets the key on the shared AMapServices
 * instance.
 */
using System;
using Shared.IOS.TBL;
using UIKit;

namespace Shared
{

    public static class GDMapKit
    {
        public static void Show(Action<double, double, int, string> action,
            string titleName = "", string saveName = "保存", bool bSetHome = false,
            double mLatitude = 0.0, double mLongitude = 0.0, int mRadius = 500)
        {
            var mapViewController = new GDMapViewController();
            mapViewController.TitleName = titleName;
            mapViewController.Gd_save = saveName;
            mapViewController.MSaveButtonCallBack += (latitude, longitude, radius, addressName) =>
            {
                action?.Invoke(latitude, longitude, radius, addressName);
            };
            Application.currentVC.NavigationController.PushViewController(mapViewController, true);
            if (bSetHome)
            {
                // Exactly 0.0 in either coordinate counts as unset, so latitude 0.0 with any
                // longitude skips the home point.
                if (mLatitude != 0.0 && mLongitude != 0.0)
                {
                    mapViewController.SetmHomeCoordinate(mLatitude, mLongitude, mRadius);
                    RENVETOUtils.WriteLine("GDMapKitShow: " + mLongitude + "-" + mLatitude);
                }
            }
        }
        public static void setGDApiKey(string KEY)
        {
            AMapServices.SharedServices.ApiKey = KEY;
        }
    }

}
