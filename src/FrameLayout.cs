/*
 * Supplies the MatchParent size value and a frame-style ViewGroup whose native container is a
 * UIView subclass. FrameLayout either creates that container or wraps an existing view.
 * MyFrameLayout clips its children, forwards touch phases to its wrapper and filters which
 * subviews it accepts.
 */
using UIKit;
namespace Shared
{
    public static class LayoutParams
    {
        /// <summary>
        /// 撑满父视图
        /// </summary>
        public static readonly int MatchParent = int.MinValue;
    }

    public class FrameLayout:ViewGroup
    {
     

        public FrameLayout()
        {
            viewGroup = new MyFrameLayout(this);
            // Both fields refer to the same native view.
            realViewGroup = viewGroup;
        }

        internal FrameLayout(UIView frameLayout)
        {
            viewGroup = frameLayout;
            realViewGroup = viewGroup;
        }


    }

    public class MyFrameLayout : UIView{
        [Weak]
        private View view;

        public MyFrameLayout(View view)
        {
            this.view = view;
            // Children that extend past the bounds are clipped.
            Layer.MasksToBounds = true;
        }

        public override void TouchesBegan(Foundation.NSSet touches, UIEvent evt)
        {
            if (view != null)
            {
                // Reports one touch from the set, in this view's coordinates; the base
                // implementation is not called.
                view.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }
        }

        public override void TouchesMoved(Foundation.NSSet touches, UIEvent evt)
        {
            if (view != null)
            {
                view.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }
        }

        public override void TouchesEnded(Foundation.NSSet touches, UIEvent evt)
        {
            if (view != null)
            {
                view.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }
        }
        public override void TouchesCancelled(Foundation.NSSet touches, UIEvent evt)
        {
            if (view != null)
            {
                view.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }
        }

        public override void AddSubview(UIView view)
        {
            // Skips views whose exact type is UIImageView unless their Tag is int.MinValue;
            // subclasses of UIImageView and all other views are added normally.
            if (!(view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue))
            {
                base.AddSubview(view);
            }
        }
    }
}
