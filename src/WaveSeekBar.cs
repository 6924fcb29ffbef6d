/*
 * Wraps a native wave-style seek bar on top of BaseSeekBar. Its range, progress, border, padding,
 * text and gradient settings are exposed as properties and its drag callbacks as three handler
 * fields. The constructor creates the native view as the base uiView and attaches a listener that
 * forwards native callbacks to those fields. Geometry setters resend the whole frame after each
 * change, and some style setters also call SetNeedsDisplay so the change is redrawn at once. At
 * the end of a drag both the progress handler and the stop handler are raised.
 */
using System;
using UIKit;
using Shared.IOS.TBL;
using CoreGraphics;

namespace Shared
{

    public class WaveSeekBar : BaseSeekBar
    {
        /// <summary>
        /// Handler fields invoked with the listener as sender; assigning with = replaces any
        /// earlier handler.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        OnProgressChangeListener mOnProgressChangeListener;
        /// <summary>
        /// Backed by the base uiView. The as cast returns null if uiView holds a view of another
        /// type.
        /// </summary>
        private Shared.IOS.TBL.RENVETOWaveSeekbar mRENVETOWaveSeekbar { set => uiView = value; get => uiView as Shared.IOS.TBL.RENVETOWaveSeekbar; }

        /// <summary>
        /// Cached so each bound setter can resend the pair: MinValue 20 then MaxValue 200 sends
        /// (20, 100) and then (20, 200).
        /// </summary>
        private int minValue = 0;
        private int maxValue = 100;

        public WaveSeekBar() : base()
        {
            mRENVETOWaveSeekbar = new IOS.TBL.RENVETOWaveSeekbar();
            mRENVETOWaveSeekbar.MProgressChangedDelegate = new OnProgressChangeListener(this);
        }

        private void RefreshFrame()
        {
            // Sends X, Y, Width and Height together, so each geometry setter sends a full frame
            // built from whatever the other three hold at that moment.
            mRENVETOWaveSeekbar.InitWithFrameWaveSeekBar(new CGRect(X, Y, Width, Height));
        }

        public override int Width
        {
            get => base.Width;
            set
            {
                // Stored before RefreshFrame so the new width is in the frame sent.
                base.Width = value;
                RefreshFrame();
            }
        }

        public override int Height
        {
            get => base.Height;
            set
            {
                base.Height = value;
                RefreshFrame();
            }
        }

        public override int X
        {
            get => base.X;
            set
            {
                base.X = value;
                RefreshFrame();
            }
        }

        public override int Y
        {
            get => base.Y;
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
                mRENVETOWaveSeekbar.SetProgressBarUnitSring(value);
            }
        }
        public int MaxValue
        {
            set
            {
                maxValue = value;
                mRENVETOWaveSeekbar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        public int MinValue
        {
            set
            {
                minValue = value;
                mRENVETOWaveSeekbar.SetMinAndMaxValue(minValue, maxValue);
            }
        }

        public int Progress
        {
            // Read from the native view, so drags show up here as well as values set through the
            // setter.
            get => mRENVETOWaveSeekbar.MProgress;
            set
            {
                mRENVETOWaveSeekbar.SetProgress(value);
            }
        }

        public int WaveBorderWidth
        {
            set
            {
                mRENVETOWaveSeekbar.SetBorderWidth(value);
            }
        }

        public void SetProgressBarColors(uint startColor, uint endColor)
        {
            // The same 0xAARRGGBB split as elsewhere, applied once to each end of the gradient.
            var startRed = (byte)((startColor / 256 / 256) % 256);
            var startGreen = (byte)((startColor / 256) % 256);
            var startBlue = (byte)((startColor) % 256);
            var startAlpha = (byte)((startColor / 256 / 256 / 256) % 256);
            var startUIColor = UIColor.FromRGBA(startRed, startGreen, startBlue, startAlpha);

            var endRed = (byte)((endColor / 256 / 256) % 256);
            var endGreen = (byte)((endColor / 256) % 256);
            var endBlue = (byte)((endColor) % 256);
            var endAlpha = (byte)((endColor / 256 / 256 / 256) % 256);
            var endUIColor = UIColor.FromRGBA(endRed, endGreen, endBlue, endAlpha);

            // SetNeedsDisplay follows so the new gradient is drawn without waiting for another
            // change.
            mRENVETOWaveSeekbar.SetProgressBarColors(startUIColor, endUIColor);
            mRENVETOWaveSeekbar.SetNeedsDisplay();
        }

        public uint WaveBorderColor
        {
            set
            {
                // 0x8000FF00 gives red 0, green 0xFF, blue 0 and alpha 0x80.
                var red = (byte)((value / 256 / 256) % 256);
                var green = (byte)((value / 256) % 256);
                var blue = (byte)((value) % 256);
                var alpha = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETOWaveSeekbar.MWaveBorderColor = UIColor.FromRGBA(red, green, blue, alpha);
                mRENVETOWaveSeekbar.SetNeedsDisplay();
            }
        }

        public int CornerRadius
        {
            set
            {
                // Written without a redraw request, so the new radius shows on the next redraw.
                mRENVETOWaveSeekbar.MCornerRadius = value;
            }
        }

        public int WavePadding
        {
            set
            {
                mRENVETOWaveSeekbar.SetWavePadding(value);
            }
        }

        public uint ProgressTextColor
        {
            set
            {
                var red = (byte)((value / 256 / 256) % 256);
                var green = (byte)((value / 256) % 256);
                var blue = (byte)((value) % 256);
                var alpha = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETOWaveSeekbar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }
        public int ProgressTextSize
        {
            set
            {
                mRENVETOWaveSeekbar.MProgressTextSize = value;
            }
        }

        public bool IsClickable
        {
            set
            {
                mRENVETOWaveSeekbar.IsClickable = value;
            }
        }

        public bool IsProgressTextShow
        {
            set
            {
                // Redrawn at once so the text appears or disappears immediately.
                mRENVETOWaveSeekbar.IsProgressTextShow = value;
                mRENVETOWaveSeekbar.SetNeedsDisplay();
            }
        }

        public int NowProgressY
        {
            // A read-only value fetched from the native view on each get; the cast to int drops
            // any fractional part.
            get => (int)mRENVETOWaveSeekbar.ProgressY;
        }

        public class OnProgressChangeListener : Shared.IOS.TBL.RENVETOWaveSeekbarProgressChangedDelegate
        {
            /// <summary>
            /// Weak, so this back-reference does not keep the WaveSeekBar alive.
            /// </summary>
            [Weak]
            WaveSeekBar _WaveSeekBar;
            public OnProgressChangeListener(WaveSeekBar view) : base()
            {
                _WaveSeekBar = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                _WaveSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                // Raised with the constant true; the bool carries no other information.
                _WaveSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                // The final value goes to OnProgressChangedEvent first and then to
                // OnStopTrackingTouchEvent, so a subscriber to both receives it twice, in that
                // order.
                _WaveSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
                _WaveSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
    }

}
