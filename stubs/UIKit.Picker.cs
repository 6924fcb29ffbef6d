// Stand-in for UIKit's image picker (camera and photo library), popover and alert view. The user's part
// (a photo taken or picked, a cancel, a tap on an alert's button) is a call the host makes: Pick, Cancel,
// Click. The picker then tells its delegate as UIKit does.
using System;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public enum UIImagePickerControllerSourceType { PhotoLibrary, Camera }
	public enum UIImagePickerControllerCameraDevice { Front }
	public enum UIPopoverArrowDirection : ulong { Down = 2, Left = 4 }

	public partial class UIImagePickerControllerDelegate : NSObject
	{
		public virtual void FinishedPickingMedia(UIImagePickerController picker, NSDictionary info) { }
		public virtual void Canceled(UIImagePickerController picker) { }
	}

	public partial class UIImagePickerController : UINavigationController
	{
		public static readonly NSString OriginalImage = new NSString("UIImagePickerControllerOriginalImage");
		/// <summary>The device's cameras; a host may take them away.</summary>
		public static bool HasCamera = true;
		public static bool IsCameraDeviceAvailable(UIImagePickerControllerCameraDevice cameraDevice) => HasCamera;
		public UIImagePickerControllerSourceType SourceType { get; set; }
		public UIImagePickerControllerDelegate Delegate { get; set; }

		/// <summary>The user took or picked a photo: the delegate gets it under UIImagePickerControllerOriginalImage.</summary>
		public void Pick(UIImage image)
		{
			var info = NSDictionary.FromObjectAndKey(image, OriginalImage);
			Delegate?.FinishedPickingMedia(this, info);
		}
		/// <summary>The user cancelled.</summary>
		public void Cancel()
		{
			Delegate?.Canceled(this);
		}
	}

	/// <summary>A popover shows its content's view above everything until dismissed. As on iOS, nothing keeps a shown
	/// popover's controller alive but its app: released while shown, it takes its popover with it (iOS raises an exception).</summary>
	public partial class UIPopoverController : NSObject
	{
		readonly UIViewController content;
		bool shown;
		public UIPopoverController(UIViewController content) { this.content = content; }
		public CGSize PopoverContentSize { get; set; }
		public void PresentFromRect(CGRect rect, UIView view, UIPopoverArrowDirection arrowDirections, bool animated)
		{
			shown = true;
			UIApplication.SharedApplication.KeyWindow?.AddSubview(content.View);
		}
		public void Dismiss(bool animated)
		{
			if (shown) content.View.RemoveFromSuperview();
			shown = false;
		}
		~UIPopoverController() { Dismiss(false); }
	}

	public class UIButtonEventArgs : EventArgs
	{
		public UIButtonEventArgs(nint buttonIndex) { ButtonIndex = buttonIndex; }
		public nint ButtonIndex { get; }
	}

	/// <summary>An alert; its buttons have indexes in the order added, from 0.</summary>
	public partial class UIAlertView : UIView
	{
		readonly System.Collections.Generic.List<string> buttons = new System.Collections.Generic.List<string>();
		public string Title { get; set; }
		public string Message { get; set; }
		public bool Visible { get; private set; }
		public nint AddButton(string title) { buttons.Add(title); return buttons.Count - 1; }
		public event EventHandler<UIButtonEventArgs> Clicked;
		/// <summary>The alert shows on the key window, above everything.</summary>
		public void Show() { Visible = true; UIApplication.SharedApplication.KeyWindow?.AddSubview(this); }
		public void DismissWithClickedButtonIndex(nint index, bool animated)
		{
			Visible = false;
			RemoveFromSuperview();
		}
		/// <summary>The user taps a button of the shown alert.</summary>
		public void Click(nint index)
		{
			if (!Visible) return;
			Clicked?.Invoke(this, new UIButtonEventArgs(index));
			DismissWithClickedButtonIndex(index, true);
		}
	}
}
