using UIKit;

namespace Shared
{
	/// <summary>
	/// The application delegate both shipped delegates derive from: it holds the app's window, and
	/// RENVETOUtils.RestartApp asks it for a new root view controller.
	/// </summary>
	public class BaseApplicationDelegate : UIApplicationDelegate
	{
		public override UIWindow Window { get; set; }

		/// <summary>
		/// Puts a new BaseViewController at the window's root; its view becomes Application.RootFrameLayout,
		/// so Application.MainPage is built anew on it.
		/// </summary>
		public void setRENVETORootViewController()
		{
			if (Window == null)
			{
				Window = new UIWindow(UIScreen.MainScreen.Bounds);
			}
			Window.RootViewController = new BaseViewController();
			Window.MakeKeyAndVisible();
		}
	}
}
