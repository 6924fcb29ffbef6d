/*
 * Wraps a native curtain-style seek bar as a BaseSeekBar. The native view lives in uiView,
 * geometry setters rebuild its frame, and the other properties pass their values straight to it. A
 * nested listener turns native callbacks into the three public EventHandler fields. When a touch
 * ends it raises the progress event first and then the stop event, both with the same value.
 * Colours are given as packed 0xAARRGGBB integers and split into bytes for UIColor.
 */
using Shared.IOS.TBL;


using System;
using UIKit;

namespace Shared
{
	public class CurtainSingleSeekBar : BaseSeekBar
	{
		public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
		{
			/// <summary>
			/// Weak because the native bar holds this listener; a strong back-reference would tie
			/// the two objects into a cycle.
			/// </summary>
			[Weak]
			private CurtainSingleSeekBar _CurtainSingleSeekBar;

			public OnProgressChangeListener(CurtainSingleSeekBar view)
			{
				_CurtainSingleSeekBar = view;
			}

			public override void OnProgressChanged(int mProgress)
			{
				_CurtainSingleSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
			}

			public override void OnStartTrackingTouch()
			{
				_CurtainSingleSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public override void OnStopTrackingTouch(int mProgress)
			{
				_CurtainSingleSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
				_CurtainSingleSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
			}
		}

		public System.EventHandler<int> OnProgressChangedEvent;

		public System.EventHandler<bool> OnStartTrackingTouchEvent;

		public System.EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;

		private HDLOACSingleCurtainSeekBar mHDLOACSingleCurtainSeekBar
		{
			get
			{
				// Yields null if uiView is ever set to another view type, so every forwarding
				// member relies on the constructor's assignment.
				return uiView as HDLOACSingleCurtainSeekBar;
			}
			set
			{
				uiView = value;
			}
		}

		public CurtainSingleSeekBar()
		{
			mHDLOACSingleCurtainSeekBar = new HDLOACSingleCurtainSeekBar();
			mHDLOACSingleCurtainSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
		}

		private void RefreshFrame()
		{
			// Passes all four current values to the native initializer. Setting X, Y, Width and
			// Height one after another rebuilds the frame four times, and any value not yet set is
			// used as it currently stands.
			mHDLOACSingleCurtainSeekBar.InitWithFrameSeekBar(new CoreGraphics.CGRect(X, Y, Width, Height));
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
				mHDLOACSingleCurtainSeekBar.SetProgressBarUnitSring(value);
			}
		}

		private int minValue = 0;

		private int maxValue = 100;

		public int MaxValue
		{
			set
			{
				maxValue = value;
				// Both bounds are cached so either setter can resend the full pair; setting
				// MaxValue to 50 before any MinValue sends (0, 50).
				mHDLOACSingleCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
			}
		}

		public int MinValue
		{
			set
			{
				minValue = value;
				mHDLOACSingleCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
			}
		}


		public int Progress
		{
			get
			{
				return mHDLOACSingleCurtainSeekBar.MProgress;
			}
			set
			{
				mHDLOACSingleCurtainSeekBar.SetProgress(value);
			}
		}

		public bool IsOffline
		{
			set
			{
				mHDLOACSingleCurtainSeekBar.SetOffline(value);
			}
		}

		public uint ProgressTextColor
		{
			set
			{
				// 0xFF336699 yields red 51, green 102, blue 153 and alpha 255. A value without the
				// top byte, such as 0x336699, has alpha 0 and draws fully transparent.
				byte red = (byte)((value / 256 / 256) % 256);
				byte green = (byte)((value / 256) % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)((value / 256 / 256 / 256) % 256);
				mHDLOACSingleCurtainSeekBar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
			}
		}

		public int ProgressTextSize
		{
			set
			{
				mHDLOACSingleCurtainSeekBar.MProgressTextSize = value;
			}
		}

		public bool IsClickable
		{
			set
			{
				mHDLOACSingleCurtainSeekBar.IsClickable = value;
			}
		}

		public bool IsProgressTextShow
		{
			set
			{
				mHDLOACSingleCurtainSeekBar.IsProgressTextShow = value;
			}
		}

		public int NowProgressX
		{
			get
			{
				// The native position is truncated toward zero by the int cast.
				return (int)mHDLOACSingleCurtainSeekBar.ProgressX;
			}
		}

		public bool IsRightOpenStyle
		{
			set
			{
				mHDLOACSingleCurtainSeekBar.SetFromLeftToRightOpen(value);
			}
		}
	}
}
