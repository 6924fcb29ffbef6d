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
    /// 横向卷帘
    /// </summary>
    public class CurtainSeekBar : BaseSeekBar
    {

        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;


#if __IOS__
        OnProgressChangeListener mOnProgressChangeListener;

        HDLOACCurtainSeekBar mHDLOACCurtainSeekBar
        {
            get { return uiView as HDLOACCurtainSeekBar; }
            set { uiView = value; }
        }

        private int minValue = 0;
        private int maxValue = 100;

        public CurtainSeekBar()
        {
            mHDLOACCurtainSeekBar = new HDLOACCurtainSeekBar
            {
                MProgressChangedDelegate = new OnProgressChangeListener(this)
            };
        }

        private void RefreshFrame()
        {
            mHDLOACCurtainSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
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
                mHDLOACCurtainSeekBar.SetProgressBarUnitSring(value);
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
                mHDLOACCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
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
                mHDLOACCurtainSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }

        public int Progress
        {
            get { return mHDLOACCurtainSeekBar.MProgress; }
            set { mHDLOACCurtainSeekBar.SetProgress(value); }
        }

        public bool IsOffline
        {
            set
            {
                mHDLOACCurtainSeekBar.SetOffline(value);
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
                mHDLOACCurtainSeekBar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        public int ProgressTextSize
        {
            set
            {
                mHDLOACCurtainSeekBar.MProgressTextSize = value;
            }
        }
        public bool IsClickable
        {
            set
            {
                mHDLOACCurtainSeekBar.IsClickable = value;
            }
        }
        public bool IsProgressTextShow
        {
            set
            {
                mHDLOACCurtainSeekBar.IsProgressTextShow = value;
            }
        }

        /// <summary>
        /// 当前点
        /// </summary>
        public int NowProgressX
        {
            get
            {
                return (int)mHDLOACCurtainSeekBar.ProgressX;
            }
        }
#endif


        public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
        {
            [Weak]
            CurtainSeekBar _CurtainSeekBar;
            public OnProgressChangeListener(CurtainSeekBar view)
            {
                _CurtainSeekBar = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                _CurtainSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this,mProgress);

                _CurtainSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }

        }
    }







}
