/*
 * Wraps a UISlider subclass as a seek bar whose value is set from the touch x position. The slider
 * forwards each touch to TouchEvent, which calls setValue to map x onto 0..Max, store the result
 * and raise ProgressChanged, held back by SleepTime during drags. Each touch also stamps
 * delayDateTime, and the Progress setter drops values assigned within DelayTime milliseconds of
 * that stamp, so code updates do not pull the thumb away from the finger. Refresh reapplies the
 * stored settings that were held back while IsCanRefresh was false.
 */
namespace Shared
{
    using CoreGraphics;
    using Foundation;
    using System;
    using UIKit;
    public class HorizontalSeekBar : View
    {
        private MySlide currentRealView;
        /// <summary>
        /// 'new' hides an inherited member of the same name; this one is raised only from setValue,
        /// with the slider value truncated to int.
        /// </summary>
        public new Action<View, int> ProgressChanged;
        private int progress;
        private int max = 100;
        private bool isCanScrolled = true;
        /// <summary>
        /// Milliseconds after the last touch or notification during which Progress assignments are
        /// stored but not shown.
        /// </summary>
        public int DelayTime = 100;
        private DateTime delayDateTime = DateTime.MinValue;
        /// <summary>
        /// During a drag, ProgressChanged waits until more than this many milliseconds have passed
        /// since the first move after the last notification; Down, Up and Cancel clear that
        /// timestamp, so their changes are not delayed.
        /// </summary>
        public int SleepTime = 0;
        private uint progressColor = 0xFFEB642C;
        private uint backgroundColor = 0xFFFFFFFF;
        private uint thumbColor = 0xFFFFFFFF;
        public bool IsCanMove = true;
        public DateTime dateTime = DateTime.MinValue;
        /// <summary>
        /// Last value passed to ProgressChanged; it starts at -1, so the first value, 0 included,
        /// always counts as new.
        /// </summary>
        private float beforeValue = -1;
        private int thumbRadius = 9;
        public HorizontalSeekBar()
        {
            currentRealView = new MySlide(this);
            uiView = currentRealView;
        }

        public int Max
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
                if (!IsCanRefresh) return;
                currentRealView.MaxValue = value;
            }
        }
        public bool IsCanScrolled
        {
            get
            {
                return isCanScrolled;
            }
            set
            {
                isCanScrolled = value;
                if (!IsCanRefresh) return;
                currentRealView.UserInteractionEnabled = value;
                if (!value)
                    return;
            }
        }

        public int Progress
        {
            get
            {
                // Reads the slider's live value, truncated, rather than the stored field, so it
                // follows a drag at once.
                return (int)currentRealView.Value;
            }
            set
            {
                progress = value;
                // While IsCanRefresh is false the value is only stored, and Refresh applies it
                // later.
                if (!IsCanRefresh) return;
                if ((DateTime.Now - delayDateTime).TotalMilliseconds < this.DelayTime) return;
                currentRealView.Value = value;
            }
        }
        public uint ProgressColor
        {
            get
            {
                return this.progressColor;
            }
            set
            {
                this.progressColor = value;
                // The value is read as 0xAARRGGBB. For 0xFFEB642C: red=0xEB, green=0x64,
                // blue=0x2C, alpha=0xFF.
                int red = (byte)(this.progressColor / (256 * 256) % 256);
                int green = (byte)(this.progressColor / (256) % 256);
                int blue = (byte)(this.progressColor % 256);
                int alpha = (byte)(this.progressColor / (256 * 256 * 256) % (256));
                currentRealView.MinimumTrackTintColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        public uint BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
                int red = (byte)(backgroundColor / (256 * 256) % 256);
                int green = (byte)(backgroundColor / (256) % 256);
                int blue = (byte)(backgroundColor % 256);
                int alpha = (byte)(backgroundColor / (256 * 256 * 256) % (256));
                currentRealView.MaximumTrackTintColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }
        public uint ThumbColor
        {
            get
            {
                return thumbColor;
            }
            set
            {
                thumbColor = value;

                int red = (byte)(thumbColor / (256 * 256) % 256);
                int green = (byte)(thumbColor / (256) % 256);
                int blue = (byte)(thumbColor % 256);
                int alpha = (byte)(thumbColor / (256 * 256 * 256) % (256));
                // The thumb colour lives in a generated circle image, so the ThumbRadius setter
                // also rebuilds that image from thumbColor.
                currentRealView.SetThumbImage(createImageWithColor(UIColor.FromRGBA(red, green, blue, alpha)), UIControlState.Normal);
            }
        }

        /// <summary>
        /// With IsCanMove false every touch is swallowed: the value stays put, the base handler is
        /// not called and true is returned.
        /// </summary>
        internal override bool TouchEvent(EventActions eventAction, CoreGraphics.CGPoint point)
        {
            if (!IsCanMove)
            {
                return true;

            }
            delayDateTime = DateTime.Now;
            switch (eventAction)
            {
                case EventActions.Down:

                    // A press clears the drag timestamp, so its own change is reported without
                    // waiting for SleepTime.
                    dateTime = DateTime.MinValue;
                    setValue((float)point.X);

                    break;
                case EventActions.Move:

                    if (dateTime == DateTime.MinValue)
                    {
                        dateTime = DateTime.Now;
                    }
                    setValue((float)point.X);
                    break;
                case EventActions.Up:
                    dateTime = DateTime.MinValue;
                    setValue((float)point.X);
                    break;
                case EventActions.Cancel:
                    dateTime = DateTime.MinValue;
                    setValue((float)point.X);
                    break;
            }
            return base.TouchEvent(eventAction, point);
        }

        /// <summary>
        /// Maps x from 0..Width-ThumbRadius onto 0..max; Width must exceed ThumbRadius for the
        /// divisor to be positive. With Width 200, ThumbRadius 9 and max 100 the range is 191, so x
        /// 95.5 gives 50, x 250 is clamped to 191 and gives 100, and x -3 gives 0.
        /// </summary>
        private void setValue(float x)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (Width - ThumbRadius < x)
                x = Width - ThumbRadius;

            this.currentRealView.Value = (x / (Width - ThumbRadius) * max);
            // The stored progress follows the finger, so Refresh keeps the user's value.
            progress = (int)this.currentRealView.Value;
            // ProgressChanged fires only for a new value, only when a handler is set, and only
            // once the SleepTime window has passed. A skipped change leaves beforeValue alone, so
            // a later touch can still report it.
            if (beforeValue != this.currentRealView.Value)
            {
                if (ProgressChanged != null && SleepTime < (DateTime.Now - dateTime).TotalMilliseconds)
                {
                    beforeValue = this.currentRealView.Value;
                    // Firing resets the drag timestamp and restarts the DelayTime window.
                    dateTime = DateTime.MinValue;
                    delayDateTime = DateTime.Now;
                    ProgressChanged(this, (int)this.currentRealView.Value);
                }
            }
        }

        public int ThumbRadius
        {
            get
            {
                return thumbRadius;
            }
            set
            {
                thumbRadius = value;
                int red = (byte)(thumbColor / (256 * 256) % 256);
                int green = (byte)(thumbColor / (256) % 256);
                int blue = (byte)(thumbColor % 256);
                int alpha = (byte)(thumbColor / (256 * 256 * 256) % (256));
                currentRealView.SetThumbImage(createImageWithColor(UIColor.FromRGBA(red, green, blue, alpha)), UIControlState.Normal);
            }
        }

        /// <summary>
        /// Max is set before Progress because the slider limits Value to its MaxValue; ThumbRadius
        /// comes last and redraws the thumb in thumbColor.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            this.Max = max;
            this.ProgressColor = progressColor;
            this.Progress = progress;
            this.IsCanScrolled = isCanScrolled;
            this.ThumbRadius = thumbRadius;
        }
        /// <summary>
        /// Fills a square of side 2r with the colour at scale 1, then redraws it into a transparent
        /// context at the screen's scale, clipped to a rounded rect of radius r, which turns the
        /// square into a circle. A radius of 9 gives an 18-point circle.
        /// </summary>
        private UIImage createImageWithColor(UIColor color)
        {
            CGRect rect = new CGRect(0, 0, ThumbRadius * 2, ThumbRadius * 2);
            UIGraphics.BeginImageContext(rect.Size);
            CGContext context = UIGraphics.GetCurrentContext();
            context.SetFillColor(color.CGColor);
            context.FillRect(rect);
            UIImage img = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            UIGraphics.BeginImageContextWithOptions(img.Size, false, 0.0f);
            UIBezierPath.FromRoundedRect(rect, ThumbRadius).AddClip();
            img.Draw(rect);
            img = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            return img;
        }

        /// <summary>
        /// The touch overrides forward to the owning view's TouchEvent without calling the UISlider
        /// handlers; the owner reference is weak and may become null.
        /// </summary>
        private class MySlide : UISlider
        {
            [Weak]
            private View view;
            public MySlide(View view)
            {
                this.view = view;
            }
            public override void TouchesBegan(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.view?.TouchEvent(EventActions.Down, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesMoved(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.view?.TouchEvent(EventActions.Move, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesEnded(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.view?.TouchEvent(EventActions.Up, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesCancelled(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.view?.TouchEvent(EventActions.Cancel, ((UITouch)touches.AnyObject).LocationInView(this));
            }
        }
    }

}
