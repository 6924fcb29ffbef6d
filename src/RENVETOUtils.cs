/*
 * Static helpers for console logging, rebuilding the app's root controller, turning 0xAARRGGBB
 * integers into UIColor, rectangle-corner flags, QR code images and opening URLs. Each method
 * stands alone and none keeps state between calls.
 */
using System;
using UIKit;
using Shared.IOS.TBL;
using Foundation;
using CoreGraphics;
using CoreImage;

namespace Shared
{
    public class RENVETOUtils
    {
        public static void WriteLine(Object mes)
        {
            Console.WriteLine(mes);
        }

        public static void RestartApp()
        {
            // The cast throws InvalidCastException if the app delegate is not a
            // BaseApplicationDelegate.
            BaseApplicationDelegate appDelegate = (BaseApplicationDelegate)UIApplication.SharedApplication.Delegate;
            appDelegate.setRENVETORootViewController();
        }

        public static UIColor GetUIColorWithUint(uint uintColor)
        {
            // 0xFF00FF00 splits into red 0, green 0xFF, blue 0 and alpha 0xFF.
            var red = (byte)((uintColor / 256 / 256) % 256);
            var green = (byte)((uintColor / 256) % 256);
            var blue = (byte)((uintColor) % 256);
            var alpha = (byte)((uintColor / 256 / 256 / 256) % 256);
            return UIColor.FromRGBA(red, green, blue, alpha);
        }
        /// <summary>
        /// Single-bit flags that combine with |: TopLeft | BottomRight gives 1 | 8 = 9.
        /// </summary>
        public static int RectCornerTopLeft = 1;
        public static int RectCornerTopRight = 1 << 1;
        public static int RectCornerBottomLeft = 1 << 2;
        public static int RectCornerBottomRight = 1 << 3;

        public static UIImage createQRCode(String url, int size=500)
        {
            var filter = CIFilter.FromName("CIQRCodeGenerator");
            filter.SetValueForKey(NSData.FromArray(System.Text.Encoding.UTF8.GetBytes(url)), new NSString("inputMessage"));
            // H is the highest of the four QR error-correction levels L, M, Q and H.
            filter.SetValueForKey(new NSString("H"), new NSString("inputCorrectionLevel"));
            // The generator gives one pixel a module; the transform scales it to size x size.
            var image = filter.OutputImage;
            // The int size is divided by a floating-point extent, so the scale can be fractional:
            // an extent of 23 with size 500 scales by about 21.74.
            image = image.ImageByApplyingTransform(CGAffineTransform.MakeScale(size / image.Extent.Width, size / image.Extent.Height));
            return UIImage.FromImage(CIContext.Create().CreateCGImage(image, image.Extent));
        }

        public static void OpenUrl(string url)
        {
            UIApplication.SharedApplication.OpenUrl(new NSUrl(url));
        }
        public static bool OpenApp(string url)
        {
            // Returns false without opening anything when no app can handle the URL. OpenUrl above
            // makes no such check.
            if (UIApplication.SharedApplication.CanOpenUrl(new NSUrl(url)))
            {
                UIApplication.SharedApplication.OpenUrl(new NSUrl(url));
                return true;
            }else return false;
        }

    }
}
