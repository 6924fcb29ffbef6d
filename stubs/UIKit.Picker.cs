// Stand-in for UIKit's image picker (camera and photo library), popover and alert view. The user's part
// (a photo taken or picked, a cancel, a tap on an alert's button) is a call the host makes: Pick, Cancel,
// Click. The picker then tells its delegate as UIKit does.
using System;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public enum UIImagePickerControllerSourceType { PhotoLibrary, Camera, SavedPhotosAlbum }
	public enum UIImagePickerControllerCameraDevice { Rear, Front }
	public enum UIPopoverArrowDirection : ulong { Up = 1, Down = 2, Left = 4, Right = 8, Any = 15 }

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
		public event EventHandler<UIImagePickerMediaPickedEventArgs> FinishedPickingMedia;
		public event EventHandler Canceled;

		/// <summary>The user took or picked a photo: the delegate gets it under UIImagePickerControllerOriginalImage.</summary>
		public void Pick(UIImage image)
		{
			var info = NSDictionary.FromObjectAndKey(image, OriginalImage);
			FinishedPickingMedia?.Invoke(this, new UIImagePickerMediaPickedEventArgs(info));
			Delegate?.FinishedPickingMedia(this, info);
		}
		/// <summary>The user cancelled.</summary>
		public void Cancel()
		{
			Canceled?.Invoke(this, EventArgs.Empty);
			Delegate?.Canceled(this);
		}
	}

	public class UIImagePickerMediaPickedEventArgs : EventArgs
	{
		public UIImagePickerMediaPickedEventArgs(NSDictionary info) { Info = info; }
		public NSDictionary Info { get; }
		public UIImage OriginalImage => Info.ObjectForKey(UIImagePickerController.OriginalImage) as UIImage;
	}

	public partial class UIPopoverController : NSObject
	{
		public UIPopoverController(UIViewController content) { ContentViewController = content; }
		public UIViewController ContentViewController { get; }
		public CGSize PopoverContentSize { get; set; }
		public bool PopoverVisible { get; private set; }
		public void PresentFromRect(CGRect rect, UIView view, UIPopoverArrowDirection arrowDirections, bool animated) => PopoverVisible = true;
		public void Dismiss(bool animated) => PopoverVisible = false;
	}

	public class UIButtonEventArgs : EventArgs
	{
		public UIButtonEventArgs(nint buttonIndex) { ButtonIndex = buttonIndex; }
		public nint ButtonIndex { get; }
	}

	/// <summary>An alert; the cancel button has index 0, other buttons follow in the order added.</summary>
	public partial class UIAlertView : UIView
	{
		readonly System.Collections.Generic.List<string> buttons = new System.Collections.Generic.List<string>();
		public UIAlertView() { }
		public UIAlertView(string title, string message, IUIAlertViewDelegate viewDelegate, string cancelButtonTitle, params string[] otherButtons)
		{
			Title = title;
			Message = message;
			if (cancelButtonTitle != null) { buttons.Add(cancelButtonTitle); CancelButtonIndex = 0; }
			foreach (var b in otherButtons ?? new string[0]) buttons.Add(b);
		}
		public string Title { get; set; }
		public string Message { get; set; }
		public nint CancelButtonIndex { get; set; } = -1;
		public bool Visible { get; private set; }
		public nint AddButton(string title) { buttons.Add(title); return buttons.Count - 1; }
		public event EventHandler<UIButtonEventArgs> Clicked;
		public event EventHandler<UIButtonEventArgs> Dismissed;
		/// <summary>The alert shows on the key window, above everything.</summary>
		public void Show() { Visible = true; UIApplication.SharedApplication.KeyWindow?.AddSubview(this); }
		public void DismissWithClickedButtonIndex(nint index, bool animated)
		{
			Visible = false;
			RemoveFromSuperview();
			Dismissed?.Invoke(this, new UIButtonEventArgs(index));
		}
		/// <summary>The user taps a button of the shown alert.</summary>
		public void Click(nint index)
		{
			if (!Visible) return;
			Clicked?.Invoke(this, new UIButtonEventArgs(index));
			DismissWithClickedButtonIndex(index, true);
		}
	}
	public interface IUIAlertViewDelegate { }
}
