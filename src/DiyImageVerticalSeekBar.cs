/*
 * Keeps a native RENVETODiyImageVerticalSeekBar in the base uiView and turns managed property
 * writes into native calls, including a thumb taken from an image file and separate colours for
 * the bar and its back. Colours come in as packed ARGB integers, and the two bar colours force an
 * immediate redraw. Native touch callbacks reach the public events through the nested listener.
 * That listener may drop intermediate progress changes while the base class reports a delay, but
 * it always reports the value at the end of a drag.
 */
using CoreGraphics;
using Shared.IO;
using Shared.IOS.TBL;
using System;
using UIKit;

namespace Shared
{
    /// <summary>
    /// Vertical seek bar with an image thumb that wraps a native RENVETODiyImageVerticalSeekBar
    /// and re-raises its progress callbacks as events.
    /// </summary>
    public class DiyImageVerticalSeekBar : BaseSeekBar
    {
        RENVETODiyImageVerticalSeekBar mRENVETODiyImageVerticalSeekBar
        {
            get { return uiView as RENVETODiyImageVerticalSeekBar; }
            set { uiView = value; }
        }
        private OnProgressChangeListener mOnProgressChangeListener;
        private int minValue = 0;
        private int maxValue = 100;
        /// <summary>
        /// The last assigned thumb path, which ThumbImagePath returns even when that image could
        /// not be loaded.
        /// </summary>
        string thumbImagePath;

        public EventHandler<Int32> OnProgressChangedEvent;
        public EventHandler<Boolean> OnStartTrackingTouchEvent;
        public EventHandler<Int32> OnStopTrackingTouchEvent;

        public DiyImageVerticalSeekBar()
        {
            mRENVETODiyImageVerticalSeekBar = new RENVETODiyImageVerticalSeekBar();
            // The delegate links native callbacks to the events declared above.
            mRENVETODiyImageVerticalSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
        }

        void RefreshFrame()
        {
            // Pushes the whole frame again on any single coordinate or size change.
            mRENVETODiyImageVerticalSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
        }
        public override int Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                RefreshFrame();
            }
        }
        public override int Height
        {
            get { return base.Height; }
            set
            {
                base.Height = value;
                RefreshFrame();
            }
        }
        public override int X
        {
            get { return base.X; }
            set
            {
                base.X = value;
                RefreshFrame();
            }
        }
        public override int Y
        {
            get { return base.Y; }
            set
            {
                base.Y = value;
                RefreshFrame();
            }
        }

        public string ProgressBarUnitSring
        {
            set { mRENVETODiyImageVerticalSeekBar.SetProgressBarUnitSring(value); }
        }
        public Int32 MaxValue
        {
            // MinValue and MaxValue each resend both bounds, taking the untouched one from its
            // cached value (default 0 or 100).
            set { maxValue = value; mRENVETODiyImageVerticalSeekBar.SetMinAndMaxValue(minValue, maxValue); }
        }
        public Int32 MinValue
        {
            set { minValue = value; mRENVETODiyImageVerticalSeekBar.SetMinAndMaxValue(minValue, maxValue); }
        }
        public Int32 Progress
        {
            get { return mRENVETODiyImageVerticalSeekBar.MProgress; }
            set { mRENVETODiyImageVerticalSeekBar.SetProgress(value); }
        }
        public uint ProgressBarColor
        {
            set
            {
                // Splits a 0xAARRGGBB value: 0x40123456 gives R = 0x12, G = 0x34, B = 0x56 and A =
                // 0x40.
                var value_R = (byte)(value / 256 / 256 % 256);//R
                var value_G = (byte)(value / 256 % 256);//G
                var value_B = (byte)(value % 256);//B
                var value_A = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETODiyImageVerticalSeekBar.MProgressBarColor = UIColor.FromRGBA(value_R, value_G, value_B, value_A);
                // A redraw is requested here, unlike in ProgressTextColor, so the new bar colour
                // shows without waiting for another change.
                mRENVETODiyImageVerticalSeekBar.SetNeedsDisplay();
            }
        }
        public uint SeekBarBackgroundColor
        {
            set
            {
                var value_R = (byte)(value / 256 / 256 % 256);//R
                var value_G = (byte)(value / 256 % 256);//G
                var value_B = (byte)(value % 256);//B
                var value_A = (byte)(value / 256 / 256 / 256 % 256);
                // Uses the same unpacking as ProgressBarColor, writes the result to the native
                // back-bar colour, then redraws.
                mRENVETODiyImageVerticalSeekBar.MArcBackBarColor = UIColor.FromRGBA(value_R, value_G, value_B, value_A);
                mRENVETODiyImageVerticalSeekBar.SetNeedsDisplay();
            }
        }
        public int SeekBarPadding
        {
            set { mRENVETODiyImageVerticalSeekBar.SetSeekBarPadding(value); }
        }
        public int SeekBarViewHeight
        {
            set { mRENVETODiyImageVerticalSeekBar.SetProgressBarHeight(value); }
        }
        public int ThumbImageHeight
        {
            set { mRENVETODiyImageVerticalSeekBar.SetBitmapButtonHeight(value); }
        }
        public String ThumbImagePath
        {
            get { return thumbImagePath; }
            set
            {
                thumbImagePath = value;
                // FileUtils resolves the path first; UIImage.FromFile yields null for a missing or
                // unreadable file, and in that case the current thumb is kept.
                UIImage thumbImage = UIImage.FromFile(FileUtils.GetImageFilePath(thumbImagePath));
                if (thumbImage == null) return;
                mRENVETODiyImageVerticalSeekBar.SetBgBitmapButton(thumbImage);
            }
        }
        public bool IsOffline
        {
            set { mRENVETODiyImageVerticalSeekBar.SetOffline(value); }
        }
        public uint ProgressTextColor
        {
            set
            {
                var value_R = (byte)(value / 256 / 256 % 256);//R
                var value_G = (byte)(value / 256 % 256);//G
                var value_B = (byte)(value % 256);//B
                var value_A = (byte)(value / 256 / 256 / 256 % 256);
                // No redraw is requested, so this colour appears on the native view's next draw.
                mRENVETODiyImageVerticalSeekBar.MProgressTextColor = UIColor.FromRGBA(value_R, value_G, value_B, value_A);
            }
        }
        public int ProgressTextSize
        {
            set { mRENVETODiyImageVerticalSeekBar.MProgressTextSize = value; }
        }
        public bool IsClickable
        {
            set { mRENVETODiyImageVerticalSeekBar.IsClickable = value; }
        }
        public bool IsProgressTextShow
        {
            set { mRENVETODiyImageVerticalSeekBar.IsProgressTextShow = value; }
        }
        public int NowProgressY
        {
            // Vertical thumb position, truncated to an int.
            get { return (int)mRENVETODiyImageVerticalSeekBar.ProgressY; }
        }
        public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
        {
            [Weak]
            DiyImageVerticalSeekBar _DiyImageVerticalSeekBar;
            public OnProgressChangeListener(DiyImageVerticalSeekBar view)
            {
                this._DiyImageVerticalSeekBar = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                // While the base class reports a delay, intermediate changes are dropped;
                // OnStopTrackingTouch has no such check, so it still delivers the final value.
                if (_DiyImageVerticalSeekBar.IsProgressChangeDelay())
                    return;
                _DiyImageVerticalSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                // The start event carries a constant true.
                _DiyImageVerticalSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                // Progress is raised before stop so that listeners of progress alone still receive
                // the end value, even if earlier moves were dropped.
                _DiyImageVerticalSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
                _DiyImageVerticalSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
    }
}
