using CoreGraphics;
using MediaPlayer;
using UIKit;

namespace Shared
{
	/// <summary>
	/// The app's root view controller: its view is Application.RootFrameLayout, and it keeps the
	/// system volume view that com.renveto.on.Volume moves.
	/// </summary>
	public class BaseViewController : UIViewController
	{
		public static BaseViewController Instance;
		public static MPVolumeView MPVolumeView;

		public BaseViewController()
		{
			Instance = this;
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// Off screen, so the system volume view is kept but never seen.
			MPVolumeView = new MPVolumeView(new CGRect(-100, -100, 1, 1));
			View.AddSubview(MPVolumeView);
			Application.RootFrameLayout = View;
		}
	}
}
