/*
 * Wraps a native arc-shaped seek bar as a View. It keeps the native bar in uiView and forwards
 * position, range, colour, thumb and offline settings to it. A nested listener relays native touch
 * and progress callbacks to three public EventHandler fields; when a touch ends, only the stop
 * event fires, carrying the final value. Each geometry setter rebuilds the native frame from the
 * current X, Y, Width and Height. Colours arrive as packed 0xAARRGGBB integers.
 */
using System;
using Shared.IO;
using Shared.IOS.TBL;
using UIKit;

namespace Shared
{
	public class DiyArcSeekBar : View
	{
		public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
		{
			/// <summary>
			/// Weak because the native bar owns this listener, so the listener must not keep the
			/// wrapper alive in return.
			/// </summary>
			[Weak]
			private DiyArcSeekBar _DiyArcSeekBar;

			public OnProgressChangeListener(DiyArcSeekBar view)
			{
				_DiyArcSeekBar = view;
			}

			public override void OnProgressChanged(int mProgress)
			{
				_DiyArcSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
			}

			public override void OnStartTrackingTouch()
			{
				_DiyArcSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public override void OnStopTrackingTouch(int mProgress)
			{
				// Raises only the stop event; OnProgressChangedEvent is not raised from this
				// callback.
				_DiyArcSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
			}
		}

		/// <summary>
		/// Remembers the last path assigned, even when no image could be loaded from it.
		/// </summary>
		private string thumbImagePath;

		public System.EventHandler<int> OnProgressChangedEvent;

		public System.EventHandler<bool> OnStartTrackingTouchEvent;

		public System.EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;

		private RENVETODiyArcSeekbar mRENVETODiyArcSeekBar
		{
			get
			{
				return uiView as RENVETODiyArcSeekbar;
			}
			set
			{
				uiView = value;
			}
		}

		public DiyArcSeekBar()
		{
			mRENVETODiyArcSeekBar = new RENVETODiyArcSeekbar();
			// The listener is stored only on the native bar, so every property below must go
			// through uiView being a RENVETODiyArcSeekbar.
			mRENVETODiyArcSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
		}

		private void RefreshFrame()
		{
			// Called from every geometry setter with all four current values, so after a run of
			// setters the last call leaves the final frame.
			mRENVETODiyArcSeekBar.InitWithFrameSeekBar(new CoreGraphics.CGRect(X, Y, Width, Height));
		}

		public override int Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
				RefreshFrame();
			}
		}

		public override int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
				RefreshFrame();
			}
		}

		public override int X
		{
			get
			{
				return base.X;
			}
			set
			{
				base.X = value;
				RefreshFrame();
			}
		}

		public override int Y
		{
			get
			{
				return base.Y;
			}
			set
			{
				base.Y = value;
				RefreshFrame();
			}
		}

		private int minValue = 0;

		private int maxValue = 100;

		public int MaxValue
		{
			set
			{
				maxValue = value;
				// MinValue and MaxValue share the cached pair; MinValue = 10 after MaxValue = 200
				// sends (10, 200).
				mRENVETODiyArcSeekBar.SetMinAndMaxValue(minValue, maxValue);
			}
		}

		public int MinValue
		{
			set
			{
				minValue = value;
				mRENVETODiyArcSeekBar.SetMinAndMaxValue(minValue, maxValue);
			}
		}

		public int Progress
		{
			get
			{
				// The native value is cast to int, so a fractional value is truncated toward zero:
				// 42.9 reads as 42.
				return (int)mRENVETODiyArcSeekBar.MProgressCurrentValue;
			}
			set
			{
				mRENVETODiyArcSeekBar.SetProgress(value);
			}
		}

		public int ArcWidthWithDefaultStyle
		{
			set
			{
				// Assigns the native field directly, whereas ArcWidth goes through the native
				// SetArcWidth method.
				mRENVETODiyArcSeekBar.MArcWidth = value;
			}
		}

		public uint ArcColor
		{
			set
			{
				// Splits a packed 0xAARRGGBB value: 0x80FF0000 gives red 255, green 0, blue 0 and
				// alpha 128.
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				mRENVETODiyArcSeekBar.MArcBackBarColor = UIColor.FromRGBA(red, green, blue, alpha);
			}
		}

		public uint ProgressBarColor
		{
			set
			{
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				mRENVETODiyArcSeekBar.SetProgressBarColor(UIColor.FromRGBA(red, green, blue, alpha));
			}
		}

		public int ArcWidth
		{
			set
			{
				mRENVETODiyArcSeekBar.SetArcWidth(value);
			}
		}

		public void SetProgressBarColors(uint startColor, uint endColor)
		{
			// Both ends use the same packed layout. Start 0xFF00FF00 and end 0xFF0000FF yield
			// opaque green and opaque blue, handed to the native bar as one pair.
			byte startRed = (byte)((startColor / 256 / 256) % 256);
			byte startGreen = (byte)((startColor / 256) % 256);
			byte startBlue = (byte)(startColor % 256);
			byte startAlpha = (byte)((startColor / 256 / 256 / 256) % 256);
			UIColor startUIColor = UIColor.FromRGBA(startRed, startGreen, startBlue, startAlpha);
			byte endRed = (byte)((endColor / 256 / 256) % 256);
			byte endGreen = (byte)((endColor / 256) % 256);
			byte endBlue = (byte)(endColor % 256);
			byte endAlpha = (byte)((endColor / 256 / 256 / 256) % 256);
			UIColor endUIColor = UIColor.FromRGBA(endRed, endGreen, endBlue, endAlpha);
			mRENVETODiyArcSeekBar.SetProgressBarColors(startUIColor, endUIColor);
		}

		public bool IsClickable
		{
			set
			{
				mRENVETODiyArcSeekBar.IsClickable = value;
			}
		}

		public int OpenAngle
		{
			set
			{
				mRENVETODiyArcSeekBar.SetOpenAngle(value);
				// Requests a redraw so the new angle shows at once; the other setters here do not
				// request one.
				mRENVETODiyArcSeekBar.SetNeedsDisplay();
			}
		}

		public int SeekBarPadding
		{
			set
			{
				mRENVETODiyArcSeekBar.SetSeekBarPadding(value);
			}
		}

		public int ThumbImageHeight
		{
			set
			{
				mRENVETODiyArcSeekBar.SetThumbImgBtnWidth(value);
			}
		}

		public string ThumbImagePath
		{
			get
			{
				return thumbImagePath;
			}
			set
			{
				thumbImagePath = value;
				UIImage thumbImage = UIImage.FromFile(FileUtils.GetImageFilePath(thumbImagePath));
				// A path that loads no image leaves the native thumb unchanged, yet the getter
				// still reports the new path.
				if (thumbImage == null) return;
				mRENVETODiyArcSeekBar.SetThumbImgBtnImg(thumbImage);
			}
		}

		public bool IsOffline
		{
			set
			{
				mRENVETODiyArcSeekBar.SetOffline(value);
			}
		}

		public uint OfflineProgressBarColor
		{
			set
			{
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				// A top byte of 0 makes the offline colour fully transparent; 0xFFCCCCCC gives
				// opaque red, green and blue of 204.
				mRENVETODiyArcSeekBar.SetOfflineProgressBarColor(UIColor.FromRGBA(red, green, blue, alpha));
			}
		}

		public bool IsThumbImgBtnShow
		{
			set
			{
				mRENVETODiyArcSeekBar.SetThumbImgBtnShow(value);
			}
		}
	}
}
