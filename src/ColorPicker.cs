/*
 * Shows a palette image and reports the color under the finger. The nested image view maps each
 * touch from view points to image pixels. It samples that one pixel by drawing the image into a
 * 1x1 bitmap, then raises ColorChaged with the RGB bytes. Every touch phase is also forwarded to
 * the wrapper's TouchEvent. Setting ColorImagePath replaces the image, and later touches sample
 * the new one.
 */
using CoreFoundation;
using System;
using UIKit;

namespace Shared
{
    public class ColorPicker : View
    {
        MyUIImageView myUIImageView
        {
            get { return uiView as MyUIImageView; }
            set { this.uiView = value; }
        }
        public ColorPicker()
        {
            myUIImageView = new MyUIImageView(this);
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        string colorImagePath;
        public string ColorImagePath
        {
            get
            {
                return colorImagePath;
            }

            set
            {
                colorImagePath = value;
                myUIImageView.Image = UIKit.UIImage.FromFile(IO.FileUtils.GetImageFilePath(colorImagePath));
            }
        }

        /// <summary>
        /// Receives this picker and a three-byte {red, green, blue} array, each value 0–255; alpha
        /// is not passed on.
        /// </summary>
        public Action<View, byte[]> ColorChaged;

        class MyUIImageView : UIKit.UIImageView
        {
            /// <summary>
            /// Held weakly so the native view does not keep its wrapper alive; it can become null,
            /// which is why every call on it uses ?.
            /// </summary>
            [Weak]
            ColorPicker colorPicker;
            public MyUIImageView(ColorPicker colorPicker)
            {
                this.colorPicker = colorPicker;
                UserInteractionEnabled = true;
            }

            /// <summary>
            /// Down, Move and Up each report both the touch and a sampled color; Cancel reports
            /// only the touch.
            /// </summary>
            public override void TouchesBegan(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                colorPicker?.TouchEvent(EventActions.Down, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
                colorChaged(colorAtPixel((touches.AnyObject as UIKit.UITouch).LocationInView(this)));
            }

            public override void TouchesMoved(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                colorPicker?.TouchEvent(EventActions.Move, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
                colorChaged(colorAtPixel((touches.AnyObject as UIKit.UITouch).LocationInView(this)));
            }

            public override void TouchesEnded(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                colorPicker?.TouchEvent(EventActions.Up, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
                colorChaged(colorAtPixel((touches.AnyObject as UIKit.UITouch).LocationInView(this)));
            }

            public override void TouchesCancelled(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                colorPicker?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            /// <summary>
            /// Components become bytes by truncation, e.g. a component of 0.5 gives (byte)127.5 =
            /// 127.
            /// </summary>
            void colorChaged(UIColor uiColor)
            {
                nfloat red;
                nfloat green;
                nfloat blue;
                nfloat alpha;
                uiColor.GetRGBA(out red, out green, out blue, out alpha);
                // Pure black is never reported. The premultiplied sample zeroes the RGB of any
                // fully transparent pixel, so those are dropped as well.
                if (red == 0 && green == 0 && blue == 0)
                {
                    return;
                }

                colorPicker?.ColorChaged?.Invoke(colorPicker, new byte[] { (byte)(red * 255), (byte)(green * 255), (byte)(blue * 255) });
            }

            UIColor colorAtPixel(CoreGraphics.CGPoint point)
            {
                // With no image loaded there is no pixel; clear is dropped like a transparent one.
                if (Image == null)
                {
                    return UIColor.Clear;
                }

                // Maps view points to image pixels. For example, a 200-point-wide frame showing a
                // 400-pixel-wide image turns x = 50 into pixel 100, and x = 200 into 400, which
                // the clamp below lowers to 399.
                var pixelX = (int)((point.X * Image.Size.Width) / Frame.Width);
                var pixelY = (int)((point.Y * Image.Size.Height) / Frame.Height);

                // Touches at or past the right or bottom edge are clamped to the last pixel;
                // negative values are not clamped.
                if (Image.Size.Width <= pixelX)
                {
                    pixelX = (int)Image.Size.Width - 1;
                }

                if (Image.Size.Height <= pixelY)
                {
                    pixelY = (int)Image.Size.Height - 1;
                }

                var cgImage = Image.CGImage;

                var colorSpace = CoreGraphics.CGColorSpace.CreateDeviceRGB();

                int bytesPerPixel = 4;
                var bytesPerRow = bytesPerPixel * 1;
                var bitsPerComponent = 8;
                // One RGBA pixel. With ByteOrder32Big and PremultipliedLast the bytes land as red,
                // green, blue, alpha, which the reads below rely on.
                byte[] pixelData = new byte[4];

                var context = new CoreGraphics.CGBitmapContext(pixelData, 1, 1, bitsPerComponent, bytesPerRow, colorSpace, CoreGraphics.CGBitmapFlags.ByteOrder32Big | CoreGraphics.CGBitmapFlags.PremultipliedLast);
                // Copy writes the image's pixel as it is, instead of blending it over the zeroed
                // buffer.
                context.SetBlendMode(CoreGraphics.CGBlendMode.Copy);
                // Shifts the image so pixel (pixelX, pixelY) sits at the origin; the Y term flips
                // from UIKit's top-down rows to CoreGraphics' bottom-up space.
                context.TranslateCTM(-pixelX, pixelY + 1 - Image.Size.Height);
                // Example: a 100-pixel-high image with pixelY 10 is drawn from y -89 to 11, so the
                // context's single row 0..1 covers row 10 counted from the top.
                context.DrawImage(new CoreGraphics.CGRect(0, 0, Image.Size.Width, Image.Size.Height), cgImage);

                float red = pixelData[0] / 255.0f;
                float green = pixelData[1] / 255.0f;
                float blue = pixelData[2] / 255.0f;
                float alpha = pixelData[3] / 255.0f;
                // The components are read before the context is disposed, because the context
                // draws into pixelData.
                context.Dispose();
                colorSpace.Dispose();

                return UIColor.FromRGBA(red, green, blue, alpha);
            }
        }
    }
}
