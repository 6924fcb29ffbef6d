using System;
using UIKit;
using CoreGraphics;
using Shared.IO;
using Foundation;
using Shared.IOS.TBL;
namespace Shared
{
	public class DiyImageSeekBar : BaseSeekBar
	{
		private RENVETODiyImageSeekBar mRENVETODiyImageSeekBar
		{
			get { return uiView as RENVETODiyImageSeekBar; }
			set { uiView = value; }
		}

		public DiyImageSeekBar()
		{
			mRENVETODiyImageSeekBar = new RENVETODiyImageSeekBar();
			mRENVETODiyImageSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
		}



        private void RefreshFrame()
        {
			mRENVETODiyImageSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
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


		/// <summary>
		/// 设置弧度的左边显示的亮灯的单位值
		/// </summary>
		/// <value>The progress bar unit sring.</value>
		public string ProgressBarUnitSring
		{
			set
			{
				mRENVETODiyImageSeekBar.SetProgressBarUnitSring(value);
			}
		}

		private int minValue = 0;
		/// <summary>
		/// Gets or sets the max value.
		/// </summary>
		/// <value>The max value.</value>
		public int MaxValue
		{
			// Both bounds are always sent together, so setting MaxValue uses whatever MinValue is
			// stored at that time, by default 0.
			set
			{
				maxValue = value;
				mRENVETODiyImageSeekBar.SetMinAndMaxValue(minValue, maxValue);
			}
		}

		private int maxValue = 100;
		/// <summary>
		/// Gets or sets the value of the minimum.
		/// </summary>
		/// <value>The minimum value.</value>
		public int MinValue
		{
			set
			{
				minValue = value;
				mRENVETODiyImageSeekBar.SetMinAndMaxValue(minValue, maxValue);
			}
		}

		/// <summary>
		/// Progress
		/// </summary>
		/// <value>The progress.</value>
		public int Progress
		{
			get
			{
				return mRENVETODiyImageSeekBar.MProgress;
			}
			set
			{
				mRENVETODiyImageSeekBar.SetProgress(value);
			}
		}

		public uint ProgressBarColor
		{
			set
			{
				// The uint is read as 0xAARRGGBB. Example: 0x80FF0000 gives alpha 128 and red 255.
				byte red = (byte)(value / 256 / 256 % 256);
				byte green = (byte)(value / 256 % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)(value / 256 / 256 / 256 % 256);
				mRENVETODiyImageSeekBar.MProgressBarColor = UIColor.FromRGBA(red, green, blue, alpha);
				mRENVETODiyImageSeekBar.SetNeedsDisplay();
			}
		}

		public uint SeekBarBackgroundColor
		{
			set
			{
				byte red = (byte)(value / 256 / 256 % 256);
				byte green = (byte)(value / 256 % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)(value / 256 / 256 / 256 % 256);
				mRENVETODiyImageSeekBar.MArcBackBarColor = UIColor.FromRGBA(red, green, blue, alpha);
				mRENVETODiyImageSeekBar.SetNeedsDisplay();
			}
		}

		/// <summary>
		/// 设置SeekBar的View的Padding
		/// </summary>
		/// <value>The seek bar view padding.</value>
		public int SeekBarPadding
		{
			set
			{
				mRENVETODiyImageSeekBar.SetSeekBarPadding(value);
			}
		}

		/// <summary>
		/// 设置滚动条View的高度
		/// </summary>
		/// <value>The height of the seek bar view.</value>
		public int SeekBarViewHeight
		{
			set
			{
				mRENVETODiyImageSeekBar.SetProgressBarHeight(value);
			}
		}

		/// <summary>
		/// 设置图片按钮高度
		/// </summary>
		/// <value>The height of the thumb image.</value>
		public int ThumbImageHeight
		{
			set
			{
				mRENVETODiyImageSeekBar.SetBitmapButtonHeight(value);
			}
		}

		private string thumbImagePath;
		/// <summary>
		/// Gets or sets the thumb image path.
		/// </summary>
		/// <value>The thumb image path.</value>
		public string ThumbImagePath
		{
			get
			{
				return thumbImagePath;
			}
			set
			{
				thumbImagePath = value;
				// If the image cannot be loaded, the path is still stored but the thumb keeps its
				// previous image.
				var thumbImage = UIImage.FromFile(FileUtils.GetImageFilePath(thumbImagePath));
                if (thumbImage == null)
                {
					return;
                }
				mRENVETODiyImageSeekBar.SetBgBitmapButton(thumbImage);
			}
		}

		/// <summary>
		/// 设置是否离线
		/// </summary>
		/// <value><c>true</c> if is offline; otherwise, <c>false</c>.</value>
		public bool IsOffline
		{
			set
			{
				mRENVETODiyImageSeekBar.SetOffline(value);
			}
		}

		/// <summary>
		/// Sets the color of the text.
		/// </summary>
		/// <value>The color of the text.</value>
		public uint ProgressTextColor
		{
			set
			{
				byte red = (byte)(value / 256 / 256 % 256);
				byte green = (byte)(value / 256 % 256);
				byte blue = (byte)(value % 256);
				byte alpha = (byte)(value / 256 / 256 / 256 % 256);
				// Unlike the other colour setters, this one does not call SetNeedsDisplay, so the
				// new text colour shows only on the next redraw.
				mRENVETODiyImageSeekBar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);

			}
		}

		/// <summary>
		/// Sets the size of the text.
		/// </summary>
		/// <value>The size of the text.</value>
		public int ProgressTextSize
		{
			set
			{
				mRENVETODiyImageSeekBar.MProgressTextSize = value;
			}
		}

		/// <summary>
		/// Sets the slider can drag.
		/// </summary>
		/// <value><c>true</c> if is clickable; otherwise, <c>false</c>.</value>
		public bool IsClickable
		{
			set
			{
				mRENVETODiyImageSeekBar.IsClickable = value;
			}
		}

		public bool IsProgressTextShow
		{
			set
			{
				mRENVETODiyImageSeekBar.IsProgressTextShow = value;
			}
		}

		public int NowProgressX
		{
			get
			{
				return (int)mRENVETODiyImageSeekBar.ProgressX;
			}
		}

		public bool IsInvertedProgress
		{
			set
			{
				mRENVETODiyImageSeekBar.SetInvertedProgress(value);
			}
		}

		public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
		{
			[Weak]
			private DiyImageSeekBar _DiyImageSeekBar;

			public OnProgressChangeListener(DiyImageSeekBar view)
			{
				_DiyImageSeekBar = view;
			}

			public override void OnProgressChanged(int mProgress)
			{
				// Progress callbacks during a drag are throttled by ProgressChangeDelayTime;
				// dropped values are not sent later.
				if (_DiyImageSeekBar.IsProgressChangeDelay())
				{
					return;
				}
				_DiyImageSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
			}

			public override void OnStartTrackingTouch()
			{
				_DiyImageSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public override void OnStopTrackingTouch(int mProgress)
			{
				// The final value is always sent on release, bypassing the throttle, so listeners
				// see where the drag ended.
				_DiyImageSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
				_DiyImageSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
			}
		}

		public EventHandler<int> OnProgressChangedEvent;

		public EventHandler<bool> OnStartTrackingTouchEvent;

		public EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;
	}
}
