/*
 * Lays out child views in one horizontal row inside a UIScrollView subclass and scrolls that row
 * to a clamped x offset or to a given child. Each add or remove goes through the base ViewGroup
 * first and then ReLocation, which chains the children side by side and resets the scroll width
 * that both scroll methods clamp against. Touches on the scroll view are passed back to this
 * layout's TouchEvent through a weak reference.
 */
namespace Shared
{
    using System;
    using CoreGraphics;
    using UIKit;

    public class HorizontalScrolViewLayout : ViewGroup
    {
        public HorizontalScrolViewLayout()
        {
            viewGroup = new MyHorizontalScrolViewLayout(this);
            realViewGroup = viewGroup;
            // The scroll indicator starts hidden; this property can turn it back on.
            HorizontalScrollBarEnabled = false;
        }
        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            ReLocation();
        }
        /// <summary>
        /// Recomputes the positions and the scroll width from viewList; an empty list leaves both
        /// as they were. The content width is the last child's right edge, or Width + 1 when the
        /// row ends inside the view, so there is always at least one point of horizontal range. A
        /// row ending at 180 gets 180 in a 150-wide view and 201 in a 200-wide view. The content
        /// height is 0.
        /// </summary>
        public virtual void ReLocation()
        {
            if (viewList.Count == 0)
            {
                return;
            }
            // Only X changes: child i starts at child i-1's right edge, and the first child keeps
            // its own X. With widths 50, 60 and 70 and the first child at 0, the X values become
            // 0, 50 and 110.
            for (int i = 1; i < viewList.Count; i++)
            {
                CGRect rect = viewList[i].RealView.Frame;
                rect.X = viewList[i - 1].RealView.Frame.Right;
                viewList[i].RealView.Frame = rect;
            }
            ((MyHorizontalScrolViewLayout)realViewGroup).ContentSize = new CoreGraphics.CGSize((viewList[viewList.Count - 1].Right > this.Width ? viewList[viewList.Count - 1].Right : this.Width + 1), 0);
        }
        public override void RemoveAll()
        {
            base.RemoveAll();
            ReLocation();
        }
        internal override void Remove(View view)
        {
            base.Remove(view);
            ReLocation();
        }
        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            ReLocation();
        }
        public bool ScrollEnabled
        {
            get
            {
                return ((MyHorizontalScrolViewLayout)viewGroup).ScrollEnabled;
            }
            set
            {
                ((MyHorizontalScrolViewLayout)viewGroup).ScrollEnabled = value;
            }
        }
        public bool Decelerating
        {
            get
            {
                return ((MyHorizontalScrolViewLayout)viewGroup).Decelerating;
            }
        }
        public bool HorizontalScrollBarEnabled
        {
            get
            {
                return ((MyHorizontalScrolViewLayout)viewGroup).ShowsHorizontalScrollIndicator;
            }
            set
            {
                ((MyHorizontalScrolViewLayout)viewGroup).ShowsHorizontalScrollIndicator = value;
            }
        }
        /// <summary>
        /// Clamps to 0 through ContentSize.Width - Width and jumps there without animation. With
        /// content 180 and Width 150 the limit is 30, so 50 becomes 30 and -5 becomes 0. The lower
        /// clamp runs last, so a negative limit, as before any ReLocation, still gives 0.
        /// </summary>
        public void ScrollToX(int viewX)
        {
            nfloat maxOffsetX = ((MyHorizontalScrolViewLayout)realViewGroup).ContentSize.Width - this.Width;
            if (viewX > maxOffsetX)
            {
                viewX = (int)maxOffsetX;
            }
            if (viewX < 0)
            {
                viewX = 0;
            }
            ((MyHorizontalScrolViewLayout)viewGroup).SetContentOffset(new CoreGraphics.CGPoint(viewX, 0), false);
        }
        public void ScrollToViewIndex(int viewIndex)
        {
            if (viewList.Count == 0) return;
            // viewIndex must be a valid index into viewList; the child's X is then clamped as in
            // ScrollToX.
            int viewX = viewList[viewIndex].X;
            nfloat maxOffsetX = ((MyHorizontalScrolViewLayout)realViewGroup).ContentSize.Width - this.Width;
            if (viewX > maxOffsetX)
            {
                viewX = (int)maxOffsetX;
            }
            if (viewX < 0)
            {
                viewX = 0;
            }
            ((MyHorizontalScrolViewLayout)viewGroup).SetContentOffset(new CoreGraphics.CGPoint(viewX, 0), false);
        }
        private class MyHorizontalScrolViewLayout : UIScrollView
        {
            [Weak]
            internal HorizontalScrolViewLayout horizontalScrolViewLayout;
            public MyHorizontalScrolViewLayout(HorizontalScrolViewLayout horizontalScrolViewLayout)
            {
                this.horizontalScrolViewLayout = horizontalScrolViewLayout;
            }
            /// <summary>
            /// Each touch handler forwards one touch's position, in this scroll view's coordinates,
            /// to the owner's TouchEvent, and does nothing once the weak owner reference is null;
            /// the base handlers are not called.
            /// </summary>
            public override void TouchesBegan(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.horizontalScrolViewLayout?.TouchEvent(EventActions.Down, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesMoved(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.horizontalScrolViewLayout?.TouchEvent(EventActions.Move, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesEnded(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.horizontalScrolViewLayout?.TouchEvent(EventActions.Up, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesCancelled(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.horizontalScrolViewLayout?.TouchEvent(EventActions.Cancel, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void AddSubview(UIView view)
            {
                // Only views whose exact type is UIImageView are dropped, unless their Tag is
                // int.MinValue; subclasses of UIImageView are added normally.
                if (view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue) return;
                base.AddSubview(view);
            }
        }
    }
}
