/*
 * Hosts video playback in a plain UIView used as the control's native view: Start first calls
 * Stop, then builds a player for URL, attaches a layer sized to the view's bounds at that moment,
 * and plays; Stop pauses and detaches the layer.
 */
using AVFoundation;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared {
	/// <summary>
	/// Start plays URL in the view with AVFoundation's player and Stop stops it; init does nothing.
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
			playUIView.Frame = new CGRect(0f, 0f, 1024f, 1024f);
		}

		public void init() { }

		private AVPlayer player;
		private AVPlayerLayer playerLayer;

		public void Start() {
			Stop();
			player = new AVPlayer(NSUrl.FromString(url));
			playerLayer = AVPlayerLayer.FromPlayer(player);
			playerLayer.Frame = playUIView.Bounds;
			playUIView.Layer.AddSublayer(playerLayer);
			player.Play();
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
			player?.Pause();
			playerLayer?.RemoveFromSuperLayer();
		}

	}
}
