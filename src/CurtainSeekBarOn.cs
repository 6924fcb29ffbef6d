/*
 * Adapts the native RENVETOOnOACCurtainSeekBar into the shared seek-bar control model, holding it
 * in the base uiView and forwarding each setter directly to it. It has the same shape as the
 * roll-curtain control, but it reports the thumb position through NowProgressX and has no blinds
 * mode. The constructor wires a nested listener whose native callbacks become the public events.
 * Geometry changes rebuild the native frame, and range changes resend both cached bounds.
 */
using System;
using CoreGraphics;
using Shared.IOS.TBL;
using UIKit;

namespace Shared
{
    ///<summary>
    ///窗帘控件
    ///</summary>
    public class CurtainSeekBarOn : BaseSeekBar
    {
        /// <summary>
        /// Raised through the listener, with the listener rather than this control as sender;
        /// OnStartTrackingTouchEvent always carries true.
        /// </summary>
        public EventHandler<Int32> OnProgressChangedEvent;
        public EventHandler<Boolean> OnStartTrackingTouchEvent;
        public EventHandler<Int32> OnStopTrackingTouchEvent;

        RENVETOOnOACCurtainSeekBar mRENVETOOnOACCurtainSeekBar
        {
            get { return uiView as RENVETOOnOACCurtainSeekBar; }
            set { uiView = value; }
        }

        private OnProgressChangeListener mOnProgressChangeListener;
        /// <summary>
        /// The cached defaults 0 and 100 supply the other bound when only one of MinValue or
        /// MaxValue is set.
        /// </summary>
        private int minValue = 0, maxValue = 100;
        public CurtainSeekBarOn()
        {
            mRENVETOOnOACCurtainSeekBar = new RENVETOOnOACCurtainSeekBar();
            // Without this delegate, the native view's callbacks reach none of the three events.
            mRENVETOOnOACCurtainSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
        }

        void RefreshFrame()
        {
            // Rebuilds the frame from the current X, Y, Width and Height, so while only some of
            // them have been set, the native view receives whatever the others currently hold.
            mRENVETOOnOACCurtainSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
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
            set { mRENVETOOnOACCurtainSeekBar.SetProgressBarUnitSring(value); }
        }
        public Int32 MaxValue
        {
            // Sends the pair (min, max) in one call; nothing here orders them, so a maximum below
            // the cached minimum is passed on unchanged.
            set { maxValue = value; mRENVETOOnOACCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue); }
        }
        public Int32 MinValue
        {
            set { minValue = value; mRENVETOOnOACCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue); }
        }
        public Int32 Progress
        {
            get { return mRENVETOOnOACCurtainSeekBar.MProgress; }
            set { mRENVETOOnOACCurtainSeekBar.SetProgress(value); }
        }
        public bool IsOffline
        {
            set { mRENVETOOnOACCurtainSeekBar.SetOffline(value); }
        }
        public uint ProgressTextColor
        {
            set
            {
                // Packed as 0xAARRGGBB: 0xFF00FF00 gives A = 255, R = 0, G = 255 and B = 0.
                var value_R = (byte)(value / 256 / 256 % 256);//R
                var value_G = (byte)(value / 256 % 256);//G
                var value_B = (byte)(value % 256);//B
                var value_A = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETOOnOACCurtainSeekBar.MProgressTextColor = UIColor.FromRGBA(value_R, value_G, value_B, value_A);
            }
        }
        public Int32 ProgressTextSize
        {
            set { mRENVETOOnOACCurtainSeekBar.MProgressTextSize = value; }
        }
        public bool IsClickable
        {
            set { mRENVETOOnOACCurtainSeekBar.IsClickable = value; }
        }
        public bool IsProgressTextShow
        {
            set { mRENVETOOnOACCurtainSeekBar.IsProgressTextShow = value; }
        }
        public int NowProgressX
        {
            // Thumb position from the native view, truncated to an int.
            get { return (int)mRENVETOOnOACCurtainSeekBar.ProgressX; }
        }
        public bool IsInvertedProgress
        {
            set { mRENVETOOnOACCurtainSeekBar.SetInvertedProgress(value); }
        }

        #region 私有类
        public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
        {
            [Weak]
            CurtainSeekBarOn _CurtainSeekBarOn;

            public OnProgressChangeListener(CurtainSeekBarOn view)
            {
                this._CurtainSeekBarOn = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                _CurtainSeekBarOn.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                _CurtainSeekBarOn.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                // Progress handlers get the final value first, and stop handlers then get the same
                // value.
                _CurtainSeekBarOn.OnProgressChangedEvent?.Invoke(this, mProgress);
                _CurtainSeekBarOn.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
        #endregion
    }
}
