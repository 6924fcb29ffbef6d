using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>
	/// Presents the camera (101) or the photo library (102); the picked image is cropped centred to
	/// ratioX:ratioY, scaled to outputYSize high, saved as PNG at Application.RootPath + fileName, and
	/// callback gets the path ("" on a cancel or a failed save).
	/// </summary>
	public class CropImageUtlis : UIImagePickerControllerDelegate
	{
		readonly string fileName;
		readonly int ratioX, ratioY, outputYSize;
		readonly Action<string> callback;

		public CropImageUtlis(UIViewController controller, int type, string fileName, int ratioX, int ratioY, int outputYSize, Action<string> callback)
		{
			this.fileName = fileName;
			this.ratioX = ratioX;
			this.ratioY = ratioY;
			this.outputYSize = outputYSize;
			this.callback = callback;
			var picker = new UIImagePickerController
			{
				SourceType = type == CropImage.TypeCamera ? UIImagePickerControllerSourceType.Camera : UIImagePickerControllerSourceType.PhotoLibrary,
				Delegate = this
			};
			controller.PresentViewController(picker, true, null);
		}

		public override void FinishedPickingMedia(UIImagePickerController picker, NSDictionary info)
		{
			picker.DismissViewController(true, null);
			var image = info.ObjectForKey(UIImagePickerController.OriginalImage) as UIImage;
			callback?.Invoke(image == null ? "" : Save(image));
		}

		public override void Canceled(UIImagePickerController picker)
		{
			picker.DismissViewController(true, null);
			callback?.Invoke("");
		}

		/// <summary>Draws the image scaled to fill the output size, centred, so the overflow is cropped.</summary>
		string Save(UIImage image)
		{
			var size = new CGSize(Math.Round((double)outputYSize * ratioX / ratioY), outputYSize);
			var scale = Math.Max((double)(size.Width / image.Size.Width), (double)(size.Height / image.Size.Height));
			var width = image.Size.Width * scale;
			var height = image.Size.Height * scale;
			UIGraphics.BeginImageContext(size);
			image.Draw(new CGRect((size.Width - width) / 2, (size.Height - height) / 2, width, height));
			var output = UIGraphics.GetImageFromCurrentImageContext();
			UIGraphics.EndImageContext();
			var path = Application.RootPath + fileName;
			return output.AsPNG().Save(path, true, out NSError error) ? path : "";
		}
	}
}
