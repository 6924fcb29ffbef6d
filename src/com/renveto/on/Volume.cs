/*
 * Keeps the system output volume and the app's 0–100 volume level in step. Init subscribes to the
 * system volume notification and reports changes to VolumeChange as a 0–100 integer, skipping any
 * report that matches the level the app last set. The MusicVolume setter applies a level by moving
 * the slider inside the shared MPVolumeView. It ignores writes for two seconds after any accepted
 * notification.
 */
using Foundation;
using Shared;
using System;
using UIKit;

namespace com.renveto.on
{
    public static class Volume
    {
        /// <summary>
        /// Last volume set through MusicVolume, as the slider's 0..1 value; compared against
        /// notifications to skip echoing our own change; -1 before any set and after the user's change.
        /// </summary>
        private static float lastSetVolume = -1f;
        public static Action<int> VolumeChange;

        /// <summary>
        /// Time of the last notification that passed the filter. MusicVolume drops any write made
        /// within 2000 ms of it.
        /// </summary>
        private static DateTime lastUserChangeTime = DateTime.MinValue;

        //系统音量改变监听
        public static void Init()
        {
            NSNotificationCenter.DefaultCenter.AddObserver(new NSString("AVSystemController_SystemVolumeDidChangeNotification"), delegate (NSNotification notification)
            {
                // Only notifications that arrive while the app is active and belong to the
                // Audio/Video category pass. Any other notification returns before touching state.
                if (UIKit.UIApplication.SharedApplication.ApplicationState != UIApplicationState.Active || "Audio/Video" != notification.UserInfo.ObjectForKey(new NSString("AVSystemController_AudioCategoryNotificationParameter")).ToString())
                {
                    return;
                }
                // Stamped for every notification that passes, including the echo of the app's own
                // change, before the value is even read.
                lastUserChangeTime = DateTime.Now;
                var reportedVolume = notification.UserInfo.ObjectForKey(new NSString("AVSystemController_AudioVolumeNotificationParameter"));
                if (reportedVolume == null)
                {
                    return;
                }
                try
                {
                    // Example: a reported 0.625 becomes 62.5. With lastSetVolume at 0.625 the
                    // rounded values match and nothing is reported. Any other value is reported
                    // truncated, so 62.5 becomes 62.
                    float value = float.Parse(reportedVolume.ToString(), System.Globalization.CultureInfo.InvariantCulture) * 100;
                    value = (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
                    if (VolumeChange != null && (Math.Round(lastSetVolume * 100, 2, MidpointRounding.AwayFromZero) != value))
                    {
                        // The user's change: the app's level, if they come back to it, is theirs.
                        lastSetVolume = -1f;
                        VolumeChange((int)value);
                    }
                }
                catch
                {
                    return;
                }
            });
        }

        //设置系统音量
        public static int MusicVolume
        {
            set
            {
                if ((DateTime.Now - lastUserChangeTime).TotalMilliseconds < 2000)
                {
                    return;
                }

                foreach (UIView view in Shared.BaseViewController.MPVolumeView.Subviews)
                {
                    // Finds the slider by its runtime type name and sets the first match, so a
                    // level of 45 becomes 0.45. Its read-back value is stored for the echo check.
                    if (view.GetType().Name == "UISlider")
                    {
                        (view as UISlider).SetValue((float)Math.Round(value / 100f, 2, MidpointRounding.AwayFromZero), false);
                        lastSetVolume = (view as UISlider).Value;
                        break;
                    }
                }
            }
        }
    }
}
