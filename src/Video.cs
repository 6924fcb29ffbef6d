using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared {
	/// <summary>
	/// Start, Stop and init currently do nothing, and URL is only stored.
	/// </summary>
	public class Video : View {
		private UIView playUIView {
			get {
				return uiView;
			}
			set {
				uiView = value;
			}
		}

		public Video() {
			playUIView = new UIView();
			// The initial 1024 by 1024 frame stands until layout resizes it.
			playUIView.Frame = new CGRect(0f, 0f, 1024f, 1024f);
		}

		public void init() { }

		public void Start() {

		}

		private string url;
		public string URL {
			get {
				return url;
			}

			set {
				url = value;
			}
		}

		public void Stop() {

		}

	}
}
