/*
 * Polls a URL for an image and shows the latest one. Start launches a background loop that
 * downloads with Basic authorization about every 100 ms plus request time. It decodes the bytes
 * and sets the image on the main thread, rotated on devices other than a pad. Stop clears
 * isStarted so the loop ends.
 */
using Foundation;
using System;
using System.Net;
using System.Threading.Tasks;
using UIKit;

namespace Shared
{
    public class UrlMonitor : View
    {
        public bool isStarted = false;
        public string URL;

        public string UserName = "";
        public string Password = "";

        // Counts Starts, so a loop knows when a later Start has replaced it.
        int startCount = 0;

        public UrlMonitor()
        {
            // The int.MinValue tag lets this plain UIImageView pass the scroll layouts' AddSubview
            // filter.
            uiView = new UIImageView { Tag = int.MinValue };
        }

        public void Start()
        {
            if (isStarted)
            {
                return;
            }

            isStarted = true;
            // One background loop per Start; isStarted is checked each pass, so Stop ends it after
            // the current request, and a loop a later Start has replaced ends too.
            int loopStart = ++startCount;
            Task.Run(() =>
            {
                while (isStarted && loopStart == startCount)
                {
                    System.Threading.Thread.Sleep(100);
                    // A failed download or decode is ignored, and the next pass tries again.
                    try
                    {
                        WebClient webClient = new WebClient();
                        webClient.Headers.Add("Accept-Encoding", "gzip, deflate");
                        // Sends "user:password" encoded as ASCII and then Base64.
                        webClient.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(UserName + ":" + Password)));
                        byte[] imageBytes = webClient.DownloadData(URL);
                        var uiImage = UIImage.LoadFromData(NSData.FromArray(imageBytes));

                        Application.RunOnMainThread(() =>
                        {
                            try
                            {
                                (uiView as UIImageView).Image = rotateForPhone(uiImage);
                            }
                            catch 
                            {

                            }
                        });
                    }
                    catch
                    {

                    }
                }
            });
        }

        public void Stop()
        {
            isStarted = false;
        }

        UIImage rotateForPhone(UIImage image)
        {
            // Pads show the image unchanged.
            if (Application.IsPad)
            {
                return image;
            }

            double angle = 4.71238898038469;
            // The canvas swaps width and height; e.g. a 640x480 image gives a 480x640 canvas, tx =
            // -640, sx = 640/480 and sy = 480/640.
            CoreGraphics.CGRect rect = new CoreGraphics.CGRect(0, 0, image.Size.Height, image.Size.Width);
            nfloat tx = -(rect.Size.Height);
            nfloat ty = 0;
            nfloat sx = (rect.Size.Height / rect.Size.Width);
            nfloat sy = (rect.Size.Width / rect.Size.Height);
            UIGraphics.BeginImageContext(rect.Size);
            CoreGraphics.CGContext bitmap = UIGraphics.GetCurrentContext();

            // Flips the context vertically, then rotates it by the fixed angle, given in radians
            // as RotateCTM expects.
            bitmap.TranslateCTM(0.0f, rect.Size.Height);
            bitmap.ScaleCTM(1.0f, -1.0f);

            bitmap.RotateCTM(angle);
            bitmap.TranslateCTM(tx, ty);

            bitmap.ScaleCTM(sx, sy);
            bitmap.DrawImage(new CoreGraphics.CGRect(0, 0, rect.Size.Width, rect.Size.Height), image.CGImage);
            var rotatedImage = UIKit.UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            return rotatedImage;
        }
    }
}
