/*
 * Wraps a date-only UIDatePicker as a View. The picker becomes the view's uiView and forwards its
 * touches to the View's TouchEvent. Year, Month and Day read the picker's current Date, split by
 * the device's current calendar.
 */
using UIKit;
using Foundation;
using CoreGraphics;

namespace Shared
{
    /// <summary>
    /// 日期选择组件
    /// </summary>
    public class DateView : View
    {
        public DateView()
        {
            myUIDatePicker = new MyUIDatePicker(this);
        }

        /// <summary>
        /// Backed by uiView; the getter casts it back and yields null if uiView holds any other
        /// type.
        /// </summary>
        private MyUIDatePicker myUIDatePicker
        {
            get { return uiView as MyUIDatePicker; }
            set
            {
                uiView = value;
            }
        }

        /// <summary>
        /// 获取年份
        /// </summary>
        public int Year
        {
            get
            {
                return (int)myUIDatePicker.current.Year;
            }
        }

        /// <summary>
        /// 获取月份
        /// </summary>
        public int Month
        {
            get
            {
                return (int)myUIDatePicker.current.Month;
            }
        }

        /// <summary>
        /// 获取日
        /// </summary>
        public int Day
        {
            get
            {
                return (int)myUIDatePicker.current.Day;
            }
        }

        private class MyUIDatePicker : UIDatePicker
        {
            /// <summary>
            /// Weak, so the native picker does not keep its DateView alive; the forwarding calls
            /// use ?. in case the DateView is gone.
            /// </summary>
            [Weak]
            private DateView dateView;

            public MyUIDatePicker(DateView dateView)
            {
                this.dateView = dateView;
                Mode = UIDatePickerMode.Date;
            }

            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                // Only one touch from the set is reported, in the picker's own coordinates.
                dateView?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                dateView?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                dateView?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                dateView?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }

            /// <summary>
            /// Computed each time from Date with NSCalendar.CurrentCalendar, so the numbers follow
            /// the user's calendar setting; under a non-Gregorian calendar, Year is not the
            /// Gregorian year.
            /// </summary>
            public NSDateComponents current
            {
                get
                {
                    NSCalendar calendar = NSCalendar.CurrentCalendar;
                    return calendar.Components(NSCalendarUnit.Year |
                        NSCalendarUnit.Month |
                        NSCalendarUnit.Day,
                        Date);
                }
            }
        }
    }
}
