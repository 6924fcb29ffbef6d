/*
 * Wraps a time-only date picker, exposes its selected hour and minute, and forwards touches to the
 * wrapper.
 */
using System;

namespace Shared
{
    public class TimeView : View
    {
        MyUITimePicker currentUITimePicker
        {
            get { return uiView as MyUITimePicker; }
            set { this.uiView = value; }
        }

        /// <summary>
        /// Read through the current calendar from the picker's Date, so the value follows the
        /// device's calendar and time zone; e.g. a picked 07:45 gives Hour 7 and Minute 45.
        /// </summary>
        public int Hour => (int)currentUITimePicker.current.Hour;

        public int Minute => (int)currentUITimePicker.current.Minute;

        public TimeView()
        {
            currentUITimePicker = new MyUITimePicker(this);
        }

        class MyUITimePicker : UIKit.UIDatePicker
        {
            /// <summary>
            /// Weak back-link; touch events are skipped once the wrapper is gone.
            /// </summary>
            [Weak]
            TimeView timeView;
            nfloat x;
            public MyUITimePicker(TimeView timeView)
            {
                this.timeView = timeView;
                Mode = UIKit.UIDatePickerMode.Time;
            }

            public override void TouchesBegan(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                timeView?.TouchEvent(EventActions.Down, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void TouchesMoved(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                timeView?.TouchEvent(EventActions.Move, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void TouchesEnded(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                timeView?.TouchEvent(EventActions.Up, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                timeView?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public Foundation.NSDateComponents current {

                get
                {
                    var calendar = Foundation.NSCalendar.CurrentCalendar;
                    // Seconds are requested too, but TimeView does not expose them.
                    return calendar.Components(Foundation.NSCalendarUnit.Hour | Foundation.NSCalendarUnit.Minute | Foundation.NSCalendarUnit.Second, Date);
                }
            }
        }
    }
}
