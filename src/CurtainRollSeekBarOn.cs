/*
 * Exposes a native RENVETOOnRollCurtainSeekBar as a shared seek-bar control. The native view is
 * stored in the base uiView field, and every property setter forwards straight to it. Position and
 * size setters push the full frame again, minimum and maximum are cached so that either can be
 * sent as a pair, and colours arrive as packed ARGB integers. User interaction flows back through
 * a nested listener that the native view calls, and the listener turns each callback into one of
 * the three public events.
 */
using CoreGraphics;
using Shared.IOS.TBL;
using System;
using UIKit;

namespace Shared
{
    /// <summary>
    ///窗帘卷帘控件
    /// </summary>
    public class CurtainRollSeekBarOn : BaseSeekBar
    {
        /// <summary>
        /// Handlers receive the listener object as sender, not this control;
        /// OnStartTrackingTouchEvent always carries true.
        /// </summary>
        public EventHandler<Int32> OnProgressChangedEvent;
        public EventHandler<Boolean> OnStartTrackingTouchEvent;
        public EventHandler<Int32> OnStopTrackingTouchEvent;

        /// <summary>
        /// Typed view onto the base uiView; it yields null if uiView holds any other type.
        /// </summary>
        RENVETOOnRollCurtainSeekBar mRENVETOOnRollCurtainSeekBar
        {
            get { return uiView as RENVETOOnRollCurtainSeekBar; }
            set { uiView = value; }
        }

        private OnProgressChangeListener mOnProgressChangeListener;
        private int minValue = 0;
        private int maxValue = 100;

        public CurtainRollSeekBarOn()
        {
            mRENVETOOnRollCurtainSeekBar = new RENVETOOnRollCurtainSeekBar();
            // The listener is created once here, and without it none of the events above is ever
            // raised.
            mRENVETOOnRollCurtainSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
        }

        /// <summary>
        /// 刷新大小
        /// </summary>
        void RefreshFrame()
        {
            // Called after each X, Y, Width or Height change with all four current values, so
            // setting all four re-initializes the native frame four times.
            mRENVETOOnRollCurtainSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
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
            set
            {
                mRENVETOOnRollCurtainSeekBar.SetProgressBarUnitSring(value);
            }
        }
        public Int32 MaxValue
        {
            set
            {
                // Both bounds are resent because the native call takes a pair; for example,
                // setting MaxValue = 200 before MinValue sends (0, 200) using the default minimum.
                maxValue = value;
                mRENVETOOnRollCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        public Int32 MinValue
        {
            set
            {
                minValue = value;
                mRENVETOOnRollCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        public Int32 Progress
        {
            get { return mRENVETOOnRollCurtainSeekBar.MProgress; }
            set { mRENVETOOnRollCurtainSeekBar.SetProgress(value); }
        }
        public bool IsOffline
        {
            set { mRENVETOOnRollCurtainSeekBar.SetOffline(value); }
        }

        #region UI调整扩展
        public uint ProgressTextColor
        {
            set
            {
                // Unpacks a 0xAARRGGBB value: for 0x80FF0000 this gives R = 255, G = 0, B = 0 and
                // A = 128, which comes from the top byte.
                var value_R = (byte)(value / 256 / 256 % 256);//R
                var value_G = (byte)(value / 256 % 256);//G
                var value_B = (byte)(value % 256);//B
                var value_A = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETOOnRollCurtainSeekBar.MProgressTextColor = UIColor.FromRGBA(value_R, value_G, value_B, value_A);
            }
        }
        public int ProgressTextSize
        {
            set { mRENVETOOnRollCurtainSeekBar.MProgressTextSize = value; }
        }
        #endregion

        public bool IsClickable
        {
            set { mRENVETOOnRollCurtainSeekBar.IsClickable = value; }
        }
        public bool IsProgressTextShow
        {
            set { mRENVETOOnRollCurtainSeekBar.IsProgressTextShow = value; }
        }
        public int NowProgressY
        {
            // The native position is truncated toward zero to an int.
            get { return (int)mRENVETOOnRollCurtainSeekBar.ProgressY; }
        }

        /// <summary>
        /// 设置百叶窗控件
        /// </summary>
        /// <param name="isTrue">是否是百叶窗</param>
        public void SetBlindsType(bool isTrue)
        {
            // The flag is passed through unchanged to the native view.
            mRENVETOOnRollCurtainSeekBar.SetBlindsType(isTrue);
        }

        public bool IsInvertedProgress
        {
            set { mRENVETOOnRollCurtainSeekBar.SetInvertedProgress(value); }
        }

        #region 私有类
        public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
        {
            [Weak]
            CurtainRollSeekBarOn _CurtainRollSeekBarOn;
            public OnProgressChangeListener(CurtainRollSeekBarOn view)
            {
                _CurtainRollSeekBarOn = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                _CurtainRollSeekBarOn.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                _CurtainRollSeekBarOn.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                // Progress-changed fires first with the final value, so a handler that only
                // listens to progress changes still sees where the drag ended; the stop event
                // follows with the same value.
                _CurtainRollSeekBarOn.OnProgressChangedEvent?.Invoke(this, mProgress);
                _CurtainRollSeekBarOn.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
        #endregion
    }
}
