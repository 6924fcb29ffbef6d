/*
 * Shows an image file or raw image bytes as a button's background and forwards the button's
 * touches to the wrapper. ImagePath remembers each requested path but applies it only while
 * IsCanRefresh is true. Refresh and the ImageBytes setter both re-run that setter, so a path
 * blocked earlier, or a change of bytes, takes effect.
 */
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared
{
    public class ImageView : View
    {
        internal string imagePath;
        /// <summary>
        /// Last path asked for, kept even when it could not be applied; imagePath holds the path
        /// actually shown.
        /// </summary>
        internal string requestedImagePath;
        MyImageView myImageView
        {
            get { return uiView as MyImageView; }
            set { this.uiView = value; }
        }
        public ImageView()
        {
            myImageView = new MyImageView(this);
        }

        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                requestedImagePath = value;
                // While refresh is blocked nothing is loaded; Refresh replays the stored request
                // later.
                if(!IsCanRefresh)
                {
                    return;
                }

                // Bytes take precedence and are reloaded every time, bypassing the same-path
                // check; no file is shown then, so clearing the bytes loads the path again.
                if (imageBytes != null)
                {
                    myImageView.SetBackgroundImage(UIImage.LoadFromData(NSData.FromArray(imageBytes)), UIControlState.Normal);
                    imagePath = null;
                    return;
                }

                // Compares with the applied path, so setting the path already shown does not
                // reload the file.
                if (ImagePath == value)
                {
                    return;
                }
                imagePath = value;

                myImageView.SetBackgroundImage(UIKit.UIImage.FromFile(IO.FileUtils.GetImageFilePath(imagePath)), UIControlState.Normal);
            }
        }

        byte[] imageBytes;

        public byte[] ImageBytes
        {
            get
            {
                return imageBytes;
            }

            set
            {
                imageBytes = value;
                // Re-applies the requested path so the new bytes, or their removal, show at once.
                ImagePath = requestedImagePath;
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            ImagePath = requestedImagePath;
        }
    }

    /// <summary>
    /// A button rather than an image view, so the picture is set with SetBackgroundImage for the
    /// Normal state; touches go to the wrapper, which is held weakly.
    /// </summary>
    class MyImageView : UIButton
    {
        [Weak]
        View view;

        public MyImageView(View view)
        {
            this.view = view;
        }

        public override void TouchesBegan(Foundation.NSSet touches, UIEvent evt)
        {
            view?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void TouchesMoved(Foundation.NSSet touches, UIEvent evt)
        {
            view?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void TouchesEnded(Foundation.NSSet touches, UIEvent evt)
        {
            view?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void TouchesCancelled(Foundation.NSSet touches, UIEvent evt)
        {
            view?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
        }
    }
}
