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
    /// 弧形刻度
    /// </summary>
    public class ArcScaleSeekBar : BaseSeekBar
    {
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;


#if __IOS__
        OnProgressChangeListener mOnProgressChangeListener;

        RENVETOArcScaleSeekBar mRENVETOArcScaleSeekBar
        {
            get { return uiView as RENVETOArcScaleSeekBar; }
            set { uiView = value; }
        }

        private int minValue = 0;
        private int maxValue = 100;

        public ArcScaleSeekBar()
        {
            mRENVETOArcScaleSeekBar = new RENVETOArcScaleSeekBar
            {
                MProgressChangedDelegate = new OnProgressChangeListener(this)
            };

        }

        private void RefreshFrame()
        {
            mRENVETOArcScaleSeekBar.InitWithFrameSeekBar(new CGRect(X, Y, Width, Height));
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
                mRENVETOArcScaleSeekBar.SetProgressBarUnitSring(value);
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
                mRENVETOArcScaleSeekBar.SetMinAndMaxValue(minValue, maxValue);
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
                mRENVETOArcScaleSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        public int Progress
        {
            get { return mRENVETOArcScaleSeekBar.MProgress; }
            set { mRENVETOArcScaleSeekBar.SetProgress(value); }
        }
        /// <summary>
        /// 弧形电量显示的颜色
        /// </summary>
        /// <param name="startColor"></param>
        /// <param name="endColor"></param>
        public void SetProgressBarColors(uint startColor, uint endColor)
        {
            byte startRed = (byte)(startColor / 256 / 256 % 256);
            byte startGreen = (byte)(startColor / 256 % 256);
            byte startBlue = (byte)(startColor % 256);
            byte startAlpha = (byte)(startColor / 256 / 256 / 256 % 256);
            var startUIColor = UIColor.FromRGBA(startRed, startGreen, startBlue, startAlpha);

            byte endRed = (byte)(endColor / 256 / 256 % 256);
            byte endGreen = (byte)(endColor / 256 % 256);
            byte endBlue = (byte)(endColor % 256);
            byte endAlpha = (byte)(endColor / 256 / 256 / 256 % 256);
            var endUIColor = UIColor.FromRGBA(endRed, endGreen, endBlue, endAlpha);
            mRENVETOArcScaleSeekBar.SetProgressBarColors(startUIColor, endUIColor);
            mRENVETOArcScaleSeekBar.SetNeedsDisplay();
        }
        public bool IsOffline
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetOffline(value);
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
                mRENVETOArcScaleSeekBar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }


        public int ProgressTextSize
        {
            set
            {
                mRENVETOArcScaleSeekBar.MProgressTextSize = value;
            }
        }
        public bool IsClickable
        {
            set
            {
                mRENVETOArcScaleSeekBar.IsClickable = value;
            }
        }
        public bool IsProgressTextShow
        {
            set
            {
                mRENVETOArcScaleSeekBar.IsProgressTextShow = value;
            }
        }
#endif


        public class OnProgressChangeListener : RENVETOSeekBarProgressChangedDelegate
        {
            [Weak]
            ArcScaleSeekBar _ArcScaleSeekBar;
            public OnProgressChangeListener(ArcScaleSeekBar view)
            {
                _ArcScaleSeekBar = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                if (_ArcScaleSeekBar.IsProgressChangeDelay())
                {
                    return;
                }
                _ArcScaleSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                _ArcScaleSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                _ArcScaleSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
                _ArcScaleSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }

        }


    }
}
