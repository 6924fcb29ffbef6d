/*
 * Shows child views as horizontal pages in a paging UIScrollView, with a non-interactive
 * UIPageControl of dots over its bottom edge, both inside a plain container view. Children go into
 * the scroll view, and each add or remove re-chains its subviews side by side through ReLocation
 * and updates the dot count. The current page is kept in pageIndex. The PageIndex setter changes
 * it by scrolling, and the scroll view's deceleration handler changes it after a swipe; both
 * update the dots and raise PageChange only when the page differs.
 */
namespace Shared
{
    using CoreGraphics;
    using System;
    using UIKit;
    public class PageLayout : ViewGroup
    {
        private readonly MyPageLayout iosUIScrolView;
        private readonly UIPageControl iosUIPageControl;
        public new Action<PageLayout, int> PageChange;
        public PageLayout()
        {
            viewGroup = new UIView();
            iosUIPageControl = new UIPageControl { Enabled = false };
            iosUIScrolView = new MyPageLayout(this);
            realViewGroup = iosUIScrolView;
            CGRect frame = iosUIPageControl.Frame;
            frame.Height = 16;
            iosUIPageControl.Frame = frame;
            iosUIScrolView.PagingEnabled = true;
            iosUIScrolView.Bounces = false;
            iosUIScrolView.ShowsHorizontalScrollIndicator = false;
            viewGroup.AddSubview(iosUIScrolView);
            viewGroup.AddSubview(iosUIPageControl);
            // Keeps the caller's choice apart from the native flag, which HitTest switches on and
            // off for each touch.
            scrollEnabled = iosUIScrolView.ScrollEnabled;
        }
        public bool IsShowPoint
        {
            get
            {
                return !iosUIPageControl.Hidden;
            }
            set
            {
                iosUIPageControl.Hidden = !value;
            }
        }
        private bool scrollEnabled;
        public bool ScrollEnabled
        {
            get
            {
                return scrollEnabled;
            }
            set
            {
                scrollEnabled = value;
                iosUIScrolView.ScrollEnabled = value;
            }
        }

        private int pageIndex;
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                // Out-of-range values are ignored, so on an empty layout every assignment is
                // dropped. While IsCanRefresh is false only the field changes, with no scroll and
                // no event.
                if (value < 0 || ChildrenCount <= value) return;
                int oldPageIndex = pageIndex;
                pageIndex = value;
                if (!IsCanRefresh) return;
                CGSize viewSize = iosUIScrolView.Frame.Size;
                // Page i is the frame-sized rect at i times the width; in a 320-wide scroll view,
                // page 2 starts at x 640.
                CGRect rect = new CGRect(pageIndex * viewSize.Width, 0, viewSize.Width, viewSize.Height);
                iosUIScrolView.ScrollRectToVisible(rect, false);

                if (oldPageIndex != pageIndex)
                {
                    iosUIPageControl.CurrentPage = pageIndex;
                    if (PageChange != null)
                    {
                        PageChange(this, pageIndex);
                    }
                }
            }
        }

        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            iosUIPageControl.Pages = ChildrenCount;
            ReLocation();
        }
        public virtual void ReLocation()
        {
            if (iosUIScrolView.Subviews.Length == 0)
            {
                return;
            }
            // Walks the scroll view's actual subviews rather than viewList: the first goes to x 0
            // and each later one to its neighbour's right edge. The content is as wide as the
            // chain and as high as the scroll view.
            for (int i = 0; i < iosUIScrolView.Subviews.Length; i++)
            {
                CGRect rect = iosUIScrolView.Subviews[i].Frame;
                rect.X = i == 0 ? 0 : iosUIScrolView.Subviews[i - 1].Frame.Right;
                iosUIScrolView.Subviews[i].Frame = rect;
            }
            iosUIScrolView.ContentSize = new CGSize(iosUIScrolView.Subviews[iosUIScrolView.Subviews.Length - 1].Frame.Right, iosUIScrolView.Frame.Height);
        }
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                if (!IsCanRefresh) return;
                CGRect rect = iosUIPageControl.Frame;
                rect.Width = Width;
                iosUIPageControl.Frame = rect;
            }
        }
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
                if (!IsCanRefresh) return;
                CGRect rect = iosUIPageControl.Frame;
                // Keeps the 16-high dots on the bottom edge; with Height 480 they start at y 464.
                rect.Y = Height - rect.Height;
                iosUIPageControl.Frame = rect;
            }
        }
        internal override void Remove(View view)
        {
            base.Remove(view);
            ReLocation();
            // After a removal the last remaining page becomes current, which can scroll and raise
            // PageChange. With no children left, the setter rejects -1 and pageIndex keeps its old
            // value.
            PageIndex = ChildrenCount - 1;
            iosUIPageControl.Pages = ChildrenCount;
            iosUIPageControl.CurrentPage = PageIndex;
        }
        public override void RemoveAll()
        {
            base.RemoveAll();
            ReLocation();
            iosUIPageControl.Pages = 0;
            PageIndex = 0;
            iosUIPageControl.CurrentPage = 0;
        }
        public override void RemoveAt(int index)
        {
            // index must be valid for viewList; the removal then takes the same path as Remove.
            Remove(viewList[index]);
        }
        private class MyPageLayout : UIScrollView
        {
            [Weak]
            private PageLayout pageLayout;
            public MyPageLayout(PageLayout pageLayout)
            {
                this.pageLayout = pageLayout;
                this.DecelerationEnded += (s, e) =>
                {
                    MyPageLayout scrollView = s as MyPageLayout;
                    // Convert.ToInt32 rounds to the nearest page, with halves going to even; an
                    // offset of 640 in a 320-wide view gives page 2. The field is written
                    // directly, so the view is not scrolled again.
                    int newPage = Convert.ToInt32(scrollView.ContentOffset.X / scrollView.Frame.Width);
                    if (pageLayout.pageIndex != newPage)
                    {
                        pageLayout.pageIndex = newPage;
                        pageLayout.iosUIPageControl.CurrentPage = newPage;
                        if (pageLayout.PageChange != null)
                        {
                            pageLayout.PageChange(pageLayout, pageLayout.pageIndex);
                        }
                    }
                };
            }

            public override UIView HitTest(CoreGraphics.CGPoint point, UIKit.UIEvent uievent)
            {
                UIView view = base.HitTest(point, uievent);
                // This applies only while the caller allows scrolling: a touch landing on a
                // UIControl or a subclass turns paging off so the control gets the drag, and any
                // other hit turns it back on.
                if (view != null && pageLayout.scrollEnabled)
                {
                    if (view.IsKindOfClass(new UIControl().Class))
                    {
                        this.ScrollEnabled = false;
                    }
                    else
                    {
                        this.ScrollEnabled = true;
                    }
                }
                return view;
            }

            /// <summary>
            /// The touch overrides forward one touch's position to the owner's TouchEvent without
            /// calling the base handlers.
            /// </summary>
            public override void TouchesBegan(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.pageLayout?.TouchEvent(EventActions.Down, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesMoved(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.pageLayout?.TouchEvent(EventActions.Move, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesEnded(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.pageLayout?.TouchEvent(EventActions.Up, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void TouchesCancelled(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                this.pageLayout?.TouchEvent(EventActions.Cancel, ((UITouch)touches.AnyObject).LocationInView(this));
            }
            public override void AddSubview(UIView view)
            {
                // ReLocation lays out every subview as a page, so plain UIImageViews without the
                // int.MinValue tag, and views whose description names a scroll indicator, are
                // never added.
                if (view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue) return;
                if (view.ToString().Contains("UIScrollViewScrollIndicator"))
                {
                    return;
                }
                base.AddSubview(view);
            }
        }
    }
}
