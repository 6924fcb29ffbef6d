/*
 * Wraps a native wave-style seek bar as a BaseSeekBar. It keeps the bar in uiView and forwards
 * range, progress, colours, text, thumb and offline settings to it. A nested listener maps native
 * callbacks onto three public EventHandler fields; when a touch ends it raises the progress event
 * and then the stop event with the same value. Geometry setters rebuild the native wave frame from
 * the current X, Y, Width and Height. Colour properties take packed 0xAARRGGBB integers.
 */
using Shared.IOS.TBL;


using System;
using UIKit;

namespace Shared
{
	public class WaveSeekBarOn : BaseSeekBar
	{
		public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
		{
			/// <summary>
			/// Weak because the native bar owns this listener; a strong reference back would form a
			/// cycle.
			/// </summary>
			[Weak]
			private WaveSeekBarOn _WaveSeekBarOn;

			public OnProgressChangeListener(WaveSeekBarOn view)
			{
				_WaveSeekBarOn = view;
			}

			public override void OnProgressChanged(int mProgress)
			{
				_WaveSeekBarOn.OnProgressChangedEvent?.Invoke(this, mProgress);
			}

			public override void OnStartTrackingTouch()
			{
				_WaveSeekBarOn.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public override void OnStopTrackingTouch(int mProgress)
			{
				// Progress is raised before stop, so a handler attached only to
				// OnProgressChangedEvent still receives the final value.
				_WaveSeekBarOn.OnProgressChangedEvent?.Invoke(this, mProgress);
				_WaveSeekBarOn.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
			}
		}

		public System.EventHandler<int> OnProgressChangedEvent;

		public System.EventHandler<bool> OnStartTrackingTouchEvent;

		public System.EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;

		private RENVETOOnWaveSeekbar mRENVETOOnWaveSeekbar
		{
			get
			{
				// Yields null if uiView is set to another view type, so every member below relies
				// on the constructor's assignment.
				return uiView as RENVETOOnWaveSeekbar;
			}
			set
			{
				uiView = value;
			}
		}

		public WaveSeekBarOn()
		{
			mRENVETOOnWaveSeekbar = new RENVETOOnWaveSeekbar();
			mRENVETOOnWaveSeekbar.MProgressChangedDelegate = new OnProgressChangeListener(this);
		}

		private void RefreshFrame()
		{
			// Uses the wave-specific native initializer with all four current values, so setting
			// X, Y, Width and Height one after another rebuilds the frame four times.
			mRENVETOOnWaveSeekbar.InitWithFrameWaveSeekBar(new CoreGraphics.CGRect(X, Y, Width, Height));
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

		public string ProgressBarUnitSring
		{
			set
			{
				mRENVETOOnWaveSeekbar.SetProgressBarUnitSring(value);
			}
		}

		private int minValue = 0;

		private int maxValue = 100;

		public int MaxValue
		{
			set
			{
				maxValue = value;
				// Caching both bounds lets either setter resend the pair; MinValue = 5 on its own
				// sends (5, 100), using the default maximum.
				mRENVETOOnWaveSeekbar.SetMinAndMaxValue(minValue, maxValue);
			}
		}

		public int MinValue
		{
			set
			{
				minValue = value;
				mRENVETOOnWaveSeekbar.SetMinAndMaxValue(minValue, maxValue);
			}
		}


		public int Progress
		{
			get
			{
				return mRENVETOOnWaveSeekbar.MProgress;
			}
			set
			{
				mRENVETOOnWaveSeekbar.SetProgress(value);
			}
		}

		public void SetProgressBarColors(uint startColor, uint endColor)
		{
			byte startRed = (byte)((startColor / 256 / 256) % 256);
			byte startGreen = (byte)((startColor / 256) % 256);
			byte startBlue = (byte)(startColor % 256);
			byte startAlpha = (byte)((startColor / 256 / 256 / 256) % 256);
			// Each end is split from 0xAARRGGBB, so 0xFF00FF00 becomes opaque green.
			UIColor startUIColor = UIColor.FromRGBA(startRed, startGreen, startBlue, startAlpha);
			byte endRed = (byte)((endColor / 256 / 256) % 256);
			byte endGreen = (byte)((endColor / 256) % 256);
			byte endBlue = (byte)(endColor % 256);
			byte endAlpha = (byte)((endColor / 256 / 256 / 256) % 256);
			UIColor endUIColor = UIColor.FromRGBA(endRed, endGreen, endBlue, endAlpha);
			mRENVETOOnWaveSeekbar.SetProgressBarColors(startUIColor, endUIColor);
			// Redraws so the new gradient shows at once.
			mRENVETOOnWaveSeekbar.SetNeedsDisplay();
		}

		public int CornerRadius
		{
			set
			{
				mRENVETOOnWaveSeekbar.MCornerRadius = value;
			}
		}

		public uint ProgressTextColor
		{
			set
			{
				// 0xFFFFFFFF decodes to opaque white; without the top byte, 0xFFFFFF gives alpha 0
				// and invisible text.
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				mRENVETOOnWaveSeekbar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
			}
		}

		public int ProgressTextSize
		{
			set
			{
				mRENVETOOnWaveSeekbar.MProgressTextSize = value;
			}
		}

		public bool IsClickable
		{
			set
			{
				mRENVETOOnWaveSeekbar.IsClickable = value;
			}
		}

		public bool IsProgressTextShow
		{
			set
			{
				mRENVETOOnWaveSeekbar.IsProgressTextShow = value;
				// A redraw is requested so the text appears or disappears at once.
				mRENVETOOnWaveSeekbar.SetNeedsDisplay();
			}
		}

		public int NowProgressY
		{
			get
			{
				// The native position is truncated toward zero by the int cast.
				return (int)mRENVETOOnWaveSeekbar.ProgressY;
			}
		}

		public bool IsOffline
		{
			set
			{
				mRENVETOOnWaveSeekbar.SetOffline(value);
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
				// Uses the same packed layout; a top byte of 0 makes the offline colour fully
				// transparent.
				mRENVETOOnWaveSeekbar.SetOfflineProgressBarColor(UIColor.FromRGBA(red, green, blue, alpha));
			}
		}

		public bool IsThumbBtnShow
		{
			set
			{
				mRENVETOOnWaveSeekbar.SetThumbBtnShow(value);
			}
		}

		public int ThumbBtnHeight
		{
			set
			{
				// Assigned straight to the native property; no redraw is requested here.
				mRENVETOOnWaveSeekbar.ThumbBtnHeight = value;
			}
		}

		public uint ThumbBtnColor
		{
			set
			{
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				// 0x80000000 gives black at alpha 128, so the thumb is half transparent.
				mRENVETOOnWaveSeekbar.ThumbBtnColor = UIColor.FromRGBA(red, green, blue, alpha);
			}
		}

		public uint WaveBackgroundColor
		{
			set
			{
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				// 0xFFF0F0F0 gives red, green and blue of 240, fully opaque.
				mRENVETOOnWaveSeekbar.MWaveBackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
			}
		}
	}
}
