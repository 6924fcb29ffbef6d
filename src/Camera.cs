/*
 * Presents one shared UIImagePickerController for the camera or the photo library and gives the
 * caller a path to a saved JPEG. TakePicture or SelectPicture stores the callback, file name and
 * crop flag in static fields. It then presents the picker modally, or in a popover for the library
 * on iPad. The nested delegate reads that shared state when the user finishes: it redraws the
 * image by its orientation, crops it to 16:9 or keeps its ratio, compresses it and saves it under
 * Application.RootPath. Because the state is static, a second call before the first finishes
 * replaces the first call's callback and file name.
 */
using System;
using UIKit;
using Foundation;
using CoreGraphics;
using System.IO;
using Shared;

namespace Shared
{
    /// <summary>
    /// 相机
    /// </summary>
    public static class Camera
    {
        /// <summary>
        /// Created once in the static constructor and reused for every request; each call only
        /// changes its SourceType and transition style before presenting it.
        /// </summary>
        readonly static UIImagePickerController _picker;

        /// <summary>
        /// Read by the delegate only when picking finishes, so it applies to whichever call
        /// presented the picker last. False keeps the image's own aspect ratio instead of cropping
        /// it to 16:9.
        /// </summary>
        static bool IsZoom;

        /// <summary>
        /// Cleared after each finish or cancel, so one pick calls the caller back once.
        /// </summary>
        static Action<string> _callback;

        /// <summary>
        /// A relative name; the delegate joins it to Application.RootPath at save time.
        /// </summary>
        static string _fileName;  //相对应的文件名称

        /// <summary>
        /// The iPad library popover: iOS does not keep a shown popover's controller alive, so it is
        /// held here until the picker closes it.
        /// </summary>
        static UIPopoverController _popover;

        /// <summary>
        /// Setting the delegate here routes every finish or cancel from the shared picker to
        /// MyCameraDelegate.
        /// </summary>
        static Camera()
        {
            _picker = new UIImagePickerController();
            _picker.Delegate = new MyCameraDelegate();
        }

        /// <summary>
        /// 调用相机
        /// </summary>
        public static void TakePicture(Action<string> callback, string fileName, bool isZoom = true)
        {
            // The shared fields are set before the picker is shown because the delegate reads them
            // later.
            _fileName = fileName;
            _callback = callback;
            _picker.SourceType = UIImagePickerControllerSourceType.Camera;
	        IsZoom = isZoom;
            if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
            {
                //是否有摄像头
                if (!UIImagePickerController.IsCameraDeviceAvailable(UIImagePickerControllerCameraDevice.Front))
                {
                    // On iPad without a front camera the picker is not shown and the stored
                    // callback is not called.
                    return;
                }
                // Cross-dissolve is set only on the iPad path. On phones the picker keeps whatever
                // transition style it already had, which may be the CoverVertical left by
                // SelectPicture.
                _picker.ModalTransitionStyle = UIModalTransitionStyle.CrossDissolve;
				currentVC.PresentModalViewController(_picker, true);
            }
            else
            {
                currentVC.PresentModalViewController(_picker, true);
            }
        }

        /// <summary>
        /// 从相册中获取
        /// </summary>
        /// <param name="callback"></param>
        public static void SelectPicture(Action<string> callback, string fileName, bool isZoom = true)
        {
            _fileName = fileName;
            _callback = callback;
            _picker.SourceType = UIImagePickerControllerSourceType.PhotoLibrary;
			IsZoom = isZoom;
            if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
            {
                // The popover is built on the main queue, sized to the whole root frame and
                // anchored to a fixed 300-point square in the root layout.
                NSOperationQueue.MainQueue.AddOperation(() =>
                {
                    _picker.ModalTransitionStyle = UIModalTransitionStyle.CoverVertical;
                    UIPopoverController popover = new UIPopoverController(_picker);
                    _popover = popover;
                    popover.PopoverContentSize = Application.RootFrameLayout.Frame.Size;
                    popover.PresentFromRect(new CGRect(95, 235, 300, 300), Application.RootFrameLayout, UIPopoverArrowDirection.Down | UIPopoverArrowDirection.Left, true);
                });
            }
            else
            {
                currentVC.PresentModalViewController(_picker, true);
            }
        }

        /// <summary>
        /// Resolved on each use, so the picker is presented from whatever controller is on top at
        /// that moment.
        /// </summary>
        static UIViewController currentVC
        {
            get
            {
                return getCurrentVCFrom(UIApplication.SharedApplication.KeyWindow.RootViewController);
            }
        }

	/// <summary>
	/// Follows at most one presented controller, then descends recursively into the selected tab or
	/// the visible navigation child. The checks compare exact types, so a subclass of
	/// UITabBarController or UINavigationController is returned itself instead of being descended
	/// into. Example: a root tab bar whose selected tab is a navigation controller yields that
	/// stack's visible controller.
	/// </summary>
	static UIViewController getCurrentVCFrom(UIViewController rootVC)
        {
            //presentedViewController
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

        class MyCameraDelegate : UIImagePickerControllerDelegate
        {
            public override void FinishedPickingMedia(UIImagePickerController picker, NSDictionary info)
            {
                // Both dismissals run because the picker may have been shown modally or inside the
                // iPad popover.
                picker.DismissModalViewController(true);
                _popover?.Dismiss(true);
                UIImage pickedImage = info.ValueForKey(UIImagePickerController.OriginalImage) as UIImage;
                // A UIImage's orientation is not part of its CGImage pixels, so the image is
                // redrawn first; without this, the crop below would use the unrotated pixel width
                // and height.
                pickedImage = rotateImage(pickedImage);//转换旋转
                                               //裁剪
                var imageWidth = pickedImage.CGImage.Width;
                var imageHeight = pickedImage.CGImage.Height;
                nfloat scale = (nfloat)imageWidth / imageHeight;
                nfloat imageScale = 16 / 9f;
                if (!IsZoom) // 是否缩放裁剪
                {
                    // With zoom off, both ratios are equal, so the else branch runs with h equal
                    // to the full height and y zero, and the image is kept whole.
                    imageScale = scale;
                }
                nfloat x = 0;
                nfloat y = 0;
                nfloat w = imageWidth;
                nfloat h = imageHeight;
                // The crop keeps the full size along one axis and centers the other. Example: a
                // 4000x3000 image has scale 1.33, which is below 16/9, so h = 4000 / 1.78 = 2250
                // and y = (3000 - 2250) / 2 = 375. A 3000x1000 image has scale 3, so w = 1000 *
                // 1.78 ≈ 1778 and x ≈ 611.
                if (imageScale < scale)
                {
                    w = imageHeight * imageScale;
                    x = (imageWidth - w) / 2;
                }
                else
                {
                    h = imageWidth / imageScale;
                    y = (imageHeight - h) / 2;
                }
                var croppedCGImage = pickedImage.CGImage.WithImageInRect(new CGRect(x, y, w, h));
                UIImage image = UIImage.FromImage(croppedCGImage);
                // The file is saved under the app root path; the callback gets this full path, or
                // null, as on a cancel, if saving failed.
                string fileName = Path.Combine(Application.RootPath, _fileName);
                NSError error = null;
                // Starts at the lowest quality and raises it in 0.1 steps until the JPEG exceeds
                // 204800 bytes or quality reaches 1. Example: if 0.1 gives 150 KB and 0.2 gives
                // 250 KB, the 0.2 data is saved, so the result is the first size above this
                // threshold.
                float quality = 0.1f;
                var data = image.AsJPEG(quality); //jpg压缩
                while (quality < 1)
                {
                    if (204800 < data.Length) break;
                    quality += 0.1f;
                    data = image.AsJPEG(quality);
                }
                if (!data.Save(fileName, false, out error))
                {
                    Shared.RENVETOUtils.WriteLine("保存图片失");
                    fileName = null;
                }
                image.Dispose();
                _callback?.Invoke(fileName);
                // Cleared so a later finish from the shared picker cannot call the same handler
                // again.
                _callback = null;
            }

            // *修改照片的方向
            UIImage rotateImage(UIImage aImage)
            {
                // CGImage drawing ignores UIImage.Orientation, so the raw pixels are drawn into a
                // new context through a transform picked from the orientation. For the four Left
                // and Right cases, bounds swaps width and height, so a 4000x3000 CGImage tagged
                // Right yields a 3000x4000 context.
                UIImage img;
                CGImage imgRef = aImage.CGImage;
                nint width = imgRef.Width;
                nint height = imgRef.Height;
                CGAffineTransform transform = CGAffineTransform.MakeIdentity();
                CGRect bounds = new CGRect(0, 0, width, height);
                nfloat scaleRatio = 1;
                nfloat boundHeight;
                UIImageOrientation orient = aImage.Orientation;
                nfloat PI = (nfloat)Math.PI;
				switch (orient)
				{
					case UIImageOrientation.Up:
						transform = CGAffineTransform.MakeIdentity();
						break;
					case UIImageOrientation.UpMirrored:
						transform = CGAffineTransform.MakeTranslation(width, 0.0f);
						transform = CGAffineTransform.Scale(transform, -1.0f, 1.0f);
						break;
					case UIImageOrientation.Down:
						transform = CGAffineTransform.MakeTranslation(width, height);
						transform = CGAffineTransform.Rotate(transform, PI);
						break;
					case UIImageOrientation.DownMirrored:
						transform = CGAffineTransform.MakeTranslation(0.0f, height);
						transform = CGAffineTransform.Scale(transform, 1.0f, -1.0f);
						break;
					case UIImageOrientation.LeftMirrored:
						boundHeight = bounds.Height;
						bounds.Height = bounds.Size.Width;
						bounds.Width = boundHeight;
						transform = CGAffineTransform.MakeTranslation(height, width);
						transform = CGAffineTransform.Scale(transform, -1.0f, 1.0f);
						transform = CGAffineTransform.Rotate(transform, 3.0f * PI / 2.0f);
						break;
					case UIImageOrientation.Left:
						boundHeight = bounds.Height;
						bounds.Height = bounds.Width;
						bounds.Width = boundHeight;
						transform = CGAffineTransform.MakeTranslation(0.0f, width);
						transform = CGAffineTransform.Rotate(transform, 3.0f * PI / 2.0f);
						break;
					case UIImageOrientation.RightMirrored:
						boundHeight = bounds.Height;
						bounds.Height = bounds.Width;
						bounds.Width = boundHeight;
						transform = CGAffineTransform.MakeScale(-1.0f, 1.0f);
						transform = CGAffineTransform.Rotate(transform, PI / 2.0f);
						break;
					case UIImageOrientation.Right:
						boundHeight = bounds.Height;
						bounds.Height = bounds.Width;
						bounds.Width = boundHeight;
						transform = CGAffineTransform.MakeTranslation(height, 0.0f);
						transform = CGAffineTransform.Rotate(transform, PI / 2.0f);
						break;
					// Any other orientation keeps the identity transform.
					default:
						break;
				}

                UIGraphics.BeginImageContext(bounds.Size);
                CGContext context = UIGraphics.GetCurrentContext();
				// scaleRatio stays 1, so these lines only flip axes before the orientation
				// transform is concatenated. Right and Left mirror x and shift by the pixel
				// height; every other case, including the mirrored Left and Right ones, mirrors y
				// and shifts by the pixel height.
				if (orient == UIImageOrientation.Right || orient == UIImageOrientation.Left)
				{
					context.ScaleCTM(-scaleRatio, scaleRatio);
					context.TranslateCTM(-height, 0);
				}
				else
				{
					context.ScaleCTM(scaleRatio, -scaleRatio);
					context.TranslateCTM(0, -height);
				}
				context.ConcatCTM(transform);
                UIGraphics.GetCurrentContext().DrawImage(new CGRect(0, 0, width, height), imgRef);
                img = UIGraphics.GetImageFromCurrentImageContext();
                imgRef.Dispose();
                UIGraphics.EndImageContext();
                return img;
            }

            /// <summary>
            /// A cancel reports null to the caller and clears the callback, the same result the
            /// caller gets from a failed save.
            /// </summary>
            public override void Canceled(UIImagePickerController picker)
            {
                picker.DismissModalViewController(true);
                _popover?.Dismiss(true);
                _callback?.Invoke(null);
                _callback = null;
            }
        }
    }
}
