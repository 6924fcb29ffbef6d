using System;

#if __IOS__
using CoreGraphics;
using Foundation;
using Shared.IOS.TBL;
using UIKit;
#endif

namespace Shared
{
    /// <summary>
    /// 滚动卷帘
    /// </summary>
    public class CurtainRollSeekBar : BaseSeekBar
    {

        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;


#if __IOS__
        OnProgressChangeListener mOnProgressChangeListener;


        RENVETORollCurtainSeekBar mRENVETORollCurtainSeekBar
        {
            get { return uiView as RENVETORollCurtainSeekBar; }
            set { uiView = value; }
        }

        private int minValue = 0;
        private int maxValue = 100;

        public CurtainRollSeekBar()
        {
            mRENVETORollCurtainSeekBar = new RENVETORollCurtainSeekBar
            {
                MProgressChangedDelegate = new OnProgressChangeListener(this)
            };

        }

        private void RefreshFrame()
        {
            mRENVETORollCurtainSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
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
            set { base.X = value; RefreshFrame(); }
        }
        public override int Y
        {
            get { return base.Y; }
            set { base.Y = value; RefreshFrame(); }
        }

        /// <summary>
        /// 进度条单位
        /// </summary>
        public string ProgressBarUnitSring
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetProgressBarUnitSring(value);
            }
        }
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public int MaxValue
        {
            set
            {
                maxValue = value;
                mRENVETORollCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        /// <summary>
        /// 进度条最小值
        /// </summary>
        public int MinValue
        {
            set
            {
                minValue = value;
                mRENVETORollCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        public int Progress
        {
            get { return mRENVETORollCurtainSeekBar.MProgress; }
            set { mRENVETORollCurtainSeekBar.SetProgress(value); }
        }
        public bool IsOffline
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetOffline(value);
            }
        }
        public uint ProgressTextColor
        {
            set
            {
                byte red = (byte)(value / 256 / 256 % 256);
                byte green = (byte)(value / 256 % 256);
                byte blue = (byte)(value % 256);
                byte alpha = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETORollCurtainSeekBar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        public int ProgressTextSize
        {
            set
            {
                mRENVETORollCurtainSeekBar.MProgressTextSize = value;
            }
        }
        public bool IsClickable
        {
            set
            {
                mRENVETORollCurtainSeekBar.IsClickable = value;
            }
        }
        public bool IsProgressTextShow
        {
            set
            {
                mRENVETORollCurtainSeekBar.IsProgressTextShow = value;
            }
        }

        /// <summary>
        /// 当前点
        /// </summary>
        public int NowProgressY
        {
            get
            {
                return (int)mRENVETORollCurtainSeekBar.ProgressY;
            }
        }
#endif

        public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
        {
            [Weak]
            CurtainRollSeekBar _CurtainRollSeekBar;
            public OnProgressChangeListener(CurtainRollSeekBar view)
            {
                _CurtainRollSeekBar = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                _CurtainRollSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                _CurtainRollSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                _CurtainRollSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
                _CurtainRollSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
    }







}
