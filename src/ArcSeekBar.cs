/*
 * Wraps a native arc-shaped seek bar so shared code can place and style it through plain
 * properties and hear about drags through three handler fields. The constructor creates the native
 * view, stores it as the base view's uiView, and attaches a listener that turns native delegate
 * calls into those handlers. Geometry setters send a fresh frame after each change. Style setters
 * split 0xAARRGGBB integers into UIColor components and write them straight to the native view.
 * Most properties are write-only: the frame, Progress and ThumbColor are the only values read
 * back.
 */
using System;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using UIKit;
using Xamarin.Essentials;

namespace Shared
{
    public class ArcSeekBar : View
    {
        /// <summary>
        /// These are public delegate fields, not events, so assigning with = replaces every earlier
        /// handler. The listener invokes them with itself as sender, not the ArcSeekBar.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        /// <summary>
        /// Raised with the constant true when a drag begins; the bool carries no other information.
        /// </summary>
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        OnProgressChangeListener mOnProgressChangeListener;
        /// <summary>
        /// Backed by the base uiView. The getter casts with as, so it returns null if uiView ever
        /// holds a view of another type.
        /// </summary>
        private Shared.IOS.TBL.RENVETOArcSeekbar mRENVETOArcSeekBar { set => uiView = value; get => uiView as Shared.IOS.TBL.RENVETOArcSeekbar; }

        /// <summary>
        /// Both bounds are cached because the native side only takes them as a pair. The defaults
        /// give a 0 to 100 range.
        /// </summary>
        private int minValue = 0;
        private int maxValue = 100;
        /// <summary>
        /// The getter reports this opaque white until the ThumbColor setter runs, whatever colour
        /// the native thumb starts with.
        /// </summary>
        private uint thumbColor = 0xffffffff;

        public ArcSeekBar() : base()
        {
            // The native view must be stored before the next line, since that line reads it back
            // through the uiView cast.
            mRENVETOArcSeekBar = new IOS.TBL.RENVETOArcSeekbar();
            mRENVETOArcSeekBar.MProgressChangedDelegate = new OnProgressChangeListener(this);
        }

        /// <summary>
        /// Sends the whole current rectangle each time. Setting X, Y, Width and Height in turn
        /// therefore sends four frames, and the early ones still carry the old values of the
        /// properties not yet set.
        /// </summary>
        private void RefreshFrame()
        {
            mRENVETOArcSeekBar.InitWithFrameArc(new CGRect(X, Y, Width, Height));
        }

        public override int Width
        {
            get => base.Width;
            set
            {
                // The base value is stored first so that RefreshFrame reads the new width.
                // Swapping the two lines would send the previous width.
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
                mRENVETOArcSeekBar.SetProgressBarUnitSring(value);
            }
        }
        public int MaxValue
        {
            set
            {
                // Resends the cached minimum with the new maximum: MinValue 10 then MaxValue 50
                // sends (10, 100) and then (10, 50).
                maxValue = value;
                mRENVETOArcSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }
        public int MinValue
        {
            set
            {
                minValue = value;
                mRENVETOArcSeekBar.SetMinAndMaxValue(minValue, maxValue);
            }
        }

        public int Progress
        {
            // Read from the native view each time, so it reflects drags as well as values set
            // here.
            get => (int)mRENVETOArcSeekBar.MProgressCurrentValue;
            set
            {
                mRENVETOArcSeekBar.SetProgress(value);
            }
        }

        public int ArcWidthWithDefaultStyle
        {
            set
            {
                // Writes the same native field as ArcWidth, so the two setters have the same
                // effect.
                mRENVETOArcSeekBar.MArcWidth = value;
            }
        }

        /// <summary>
        /// The value is read as 0xAARRGGBB. Bits 16–23 go to the first
        /// FromRGBA argument (red), 8–15 to green, 0–7 to blue and 24–31 to alpha. 0xFF336699 gives
        /// red 0x33, green 0x66, blue 0x99 and alpha 0xFF.
        /// </summary>
        public uint ArcColor { set {
                // Integer division by 256 shifts right eight bits per step and % 256 keeps the low
                // byte. So 0x80FF0000 gives red 0xFF, green 0, blue 0 and alpha 0x80.
                var red = (byte)((value / 256 / 256) % 256);
                var green = (byte)((value / 256) % 256);
                var blue = (byte)((value) % 256);
                var alpha = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETOArcSeekBar.MArcBackBarColor = UIColor.FromRGBA(red, green, blue, alpha);
            } }

        public uint ProgressBarColor
        {
            set
            {
                var red = (byte)((value / 256 / 256) % 256);
                var green = (byte)((value / 256) % 256);
                var blue = (byte)((value) % 256);
                var alpha = (byte)((value / 256 / 256 / 256) % 256);
                // Sets a single colour; SetProgressBarColors below sends a start and an end colour
                // instead.
                mRENVETOArcSeekBar.SetProgressBarColor(UIColor.FromRGBA(red, green, blue, alpha));
            }
        }

        public uint ThumbColor
        {
            get => thumbColor;
            set
            {
                // Stored before conversion so the getter returns exactly the uint last set.
                thumbColor = value;
                var red = (byte)((thumbColor / 256 / 256) % 256);
                var green = (byte)((thumbColor / 256) % 256);
                var blue = (byte)((thumbColor) % 256);
                var alpha = (byte)((thumbColor / 256 / 256 / 256) % 256);
                mRENVETOArcSeekBar.MThumbColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        public bool ThumbModeFill
        {
            set
            {
                // true selects the fill thumb mode and false the back mode; this property offers
                // no other mode.
                if (value) mRENVETOArcSeekBar.MThumbMode = Shared.IOS.TBL.RENVETOThumbMode.RENVETOThumbModeFill;
                else mRENVETOArcSeekBar.MThumbMode = Shared.IOS.TBL.RENVETOThumbMode.RENVETOThumbModeBack;
            }
        }

        public int ThumbRadius
        {
            set
            {
                // The native side takes a width, so the radius is doubled: ThumbRadius 12 sends
                // 24.
                mRENVETOArcSeekBar.MThumbWidth = value * 2;
            }
        }

        public int ArcWidth
        {
            set
            {
                mRENVETOArcSeekBar.MArcWidth = value;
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
                mRENVETOArcSeekBar.MProgressTextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }
        public int ProgressTextSize
        {
            set
            {
                mRENVETOArcSeekBar.MProgressTextSize = value;
            }
        }

        public bool IsClickable
        {
            set
            {
                mRENVETOArcSeekBar.IsClickable = value;
            }
        }

        /// <summary>
        /// Both colours go through the same 0xAARRGGBB split and are sent together in one call,
        /// start colour first.
        /// </summary>
        public void SetProgressBarColors(uint startColor, uint endColor)
        {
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
            mRENVETOArcSeekBar.SetProgressBarColors(startUIColor, endUIColor);
        }
        public int OpenAngle
        {
            set
            {
                // SetNeedsDisplay follows so the new angle is redrawn. No other setter in this
                // class requests a redraw.
                mRENVETOArcSeekBar.SetOpenAngle(value);
                mRENVETOArcSeekBar.SetNeedsDisplay();
            }
        }

        /// <summary>
        /// Receives the native progress callbacks and forwards each one to the matching handler
        /// field of the owning ArcSeekBar. A handler left unset is skipped by ?.Invoke.
        /// </summary>
        public class OnProgressChangeListener : Shared.IOS.TBL.RENVETOArcSeekbarProgressChangedDelegate
        {
            /// <summary>
            /// Weak, so the native delegate does not keep the ArcSeekBar alive through this
            /// back-reference.
            /// </summary>
            [Weak]
            ArcSeekBar _ArcSeekBar;
            public OnProgressChangeListener(ArcSeekBar view) : base()
            {
                _ArcSeekBar = view;
            }

            public override void OnProgressChanged(int mProgress)
            {
                _ArcSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }

            public override void OnStartTrackingTouch()
            {
                _ArcSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public override void OnStopTrackingTouch(int mProgress)
            {
                // Only the stop handler fires here; OnProgressChangedEvent is not raised again
                // with the final value.
                _ArcSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
    }
}
