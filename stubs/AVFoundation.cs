// Stand-in for iOS's AVFoundation video player: it keeps its item and whether it plays; no media is decoded.
using Foundation;

namespace AVFoundation
{
	public partial class AVPlayerItem : NSObject
	{
		public AVPlayerItem(NSUrl url) { Url = url; }
		public NSUrl Url { get; }
	}

	/// <summary>A player: it keeps its item and whether it plays; no media is decoded.</summary>
	public partial class AVPlayer : NSObject
	{
		public AVPlayer(NSUrl url) { CurrentItem = new AVPlayerItem(url); }
		public AVPlayerItem CurrentItem { get; }
		public float Rate { get; private set; }
		public void Play() => Rate = 1;
		public void Pause() => Rate = 0;
	}

	public partial class AVPlayerLayer : CoreAnimation.CALayer
	{
		public static AVPlayerLayer FromPlayer(AVPlayer player) => new AVPlayerLayer { Player = player };
		public AVPlayer Player { get; set; }
	}
}
