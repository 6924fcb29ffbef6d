using System;
using Shared.IOS.TBL;
using UIKit;

namespace Shared
{

    public static class GDMapKit
    {
        /// <summary>
        /// Pushes the map picker onto the current navigation stack. The chosen latitude, longitude,
        /// radius and address reach action when the user saves, and a null action is allowed.
        /// </summary>
        public static void Show(Action<double, double, int, string> action,
            string titleName = "", string saveName = "保存", bool bSetHome = false,
            double mLatitude = 0.0, double mLongitude = 0.0, int mRadius = 500)
        {
            var mGDMapViewController = new GDMapViewController();
            mGDMapViewController.TitleName = titleName;
            mGDMapViewController.Gd_save = saveName;
            mGDMapViewController.MSaveButtonCallBack += (mmLatitude, mmLongitude, mmRadius, addressName) =>
            {
                action?.Invoke(mmLatitude, mmLongitude, mmRadius, addressName);
            };
            // Needs Application.currentVC to sit inside a navigation controller.
            Application.currentVC.NavigationController.PushViewController(mGDMapViewController, true);
            if (bSetHome)
            {
                // Zero in either coordinate counts as no home, so the point and radius are
                // ignored. For example, (0.0, 120.5) is skipped.
                if (mLatitude != 0.0 && mLongitude != 0.0)
                {
                    mGDMapViewController.SetmHomeCoordinate(mLatitude, mLongitude, mRadius);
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
