/*
 * Lays out child views in a horizontally scrolling row with a page-dot indicator beneath, and
 * keeps a current page index in step with scrolling. The outer UIView holds the scroll view and
 * the page control, and children live in the scroll view, where ReLocation positions them from the
 * two paddings and sets the content width. The PageIndex setter scrolls to a page and raises
 * PageChange. The scroll view's deceleration handler derives an index from the offset and feeds it
 * back through that setter. Adding or removing children re-runs ReLocation and resyncs the page
 * control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using UIKit;
using Foundation;

namespace Shared
{
    public class CoverFlowLayout : ViewGroup
    {
        private readonly MyCoverFlowLayout iosUIScrolView;
        private readonly UIPageControl iosUIPageControl;
        /// <summary>
        /// Raised with the layout and the new index, only when the PageIndex setter actually
        /// changes the index while the view can refresh.
        /// </summary>
        public Action<CoverFlowLayout,int> PageChange;

        /// <summary>
        /// Horizontal gap between neighbouring children; setting it re-runs ReLocation right away.
        /// </summary>
        int _PagePadding;
        public int PagePadding {
            get { return _PagePadding; }
            set { 
                _PagePadding = value;
                ReLocation();
            }
        }
        /// <summary>
        /// Margin before the first child and after the last one; also subtracted when scrolling to
        /// a page and when deriving the page from the scroll offset.
        /// </summary>
        int _RowPadding;
        public int RowPadding
        {
            get { return _RowPadding; }
            set
            {
                _RowPadding = value;
                ReLocation();
            }
        }
        public bool IsShowPoint
        {
            get { return !iosUIPageControl.Hidden; }
            set { iosUIPageControl.Hidden = !value; }
        }
        public bool ScrollEnabled
        {
            get { return iosUIScrolView.ScrollEnabled; }
            set { iosUIScrolView.ScrollEnabled = value; }
        }
        int pageIndex;
        public int PageIndex {
            get { return pageIndex; }
            set {
                // Out-of-range values are ignored and leave pageIndex unchanged; with no children
                // every value is out of range.
                if (value < 0 || ChildrenCount <= value)
                {
                    return;
                }
                var oldPageIndex = pageIndex;
                 pageIndex = value;
                // The index is stored even when the view cannot refresh yet, but then no scroll
                // happens and PageChange is not raised.
                if (!IsCanRefresh) {
                    return;
                }
                CGSize size = iosUIScrolView.Frame.Size;
                CGRect frame = new CGRect(pageIndex * size.Width, 0, size.Width, size.Height);
                // Page 0 scrolls to the origin; any other page scrolls so its child sits
                // RowPadding in from the left edge. For example, with RowPadding 20 and the third
                // child at X 240, the visible rect starts at 220.
                if (pageIndex != 0)
                {
                    var pageX = iosUIScrolView.Subviews[pageIndex].Frame.X - _RowPadding;
                    frame = new CGRect(pageX, 0, size.Width, size.Height);
                    RENVETOUtils.WriteLine($"CGRect xx-------{pageX}");
                
                }
                RENVETOUtils.WriteLine($"pageIndex xx-------{pageIndex}");
                iosUIScrolView.ScrollRectToVisible(frame, false);
                // The dots and PageChange are updated only on a real change, so re-selecting the
                // current page just re-scrolls silently.
                if (oldPageIndex != pageIndex)
                {
                    iosUIPageControl.CurrentPage = pageIndex;
                    PageChange?.Invoke(this, pageIndex);
                }
                return;
            }
        }
        public CoverFlowLayout()
        {
            viewGroup = new UIView();
             // Disabled, so taps on the dots do not change pages; it only mirrors PageIndex.
             iosUIPageControl = new UIPageControl{
                 Enabled = false,
            };
            iosUIScrolView = new MyCoverFlowLayout(this);
            realViewGroup = iosUIScrolView;
            var iosUIPageControlFrame = iosUIPageControl.Frame;
            // Fixed 16-point height, which the Height setter uses to pin the control to the
            // bottom.
            iosUIPageControlFrame.Height = 16;
            iosUIPageControl.Frame = iosUIPageControlFrame;
            iosUIScrolView.ShowsHorizontalScrollIndicator = false;
            viewGroup.AddSubview(iosUIScrolView);
            viewGroup.AddSubview(iosUIPageControl);
            // Default paddings, scaled through Application.GetRealWidth and written to the fields
            // directly so the property setters' ReLocation does not run.
            _PagePadding = Application.GetRealWidth(41);
            _RowPadding = Application.GetRealWidth(108);
        }

        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            // The dot count follows the child count, then every child is repositioned, including
            // the new one.
            iosUIPageControl.Pages = ChildrenCount;
            ReLocation();
        }
        public virtual void ReLocation()
        {
            // With no subviews there is nothing to place, and ContentSize keeps its previous
            // value.
            if (iosUIScrolView.Subviews.Length == 0)
            {
                return;
            }
            // Only X changes; each child keeps its own width, height and Y. Example: RowPadding
            // 20, PagePadding 10 and three 100-wide children give X 20, 130 and 240, and a content
            // width of 340 + 20 = 360.
            CGRect itemFrame = iosUIScrolView.Subviews[0].Frame;
            itemFrame.X = _RowPadding;
            iosUIScrolView.Subviews[0].Frame = itemFrame;
            for (int i = 1; i < iosUIScrolView.Subviews.Length; i++)
            {
                CGRect nextFrame = iosUIScrolView.Subviews[i].Frame;
                nextFrame.X = iosUIScrolView.Subviews[i-1].Frame.Right +  _PagePadding;
                iosUIScrolView.Subviews[i].Frame = nextFrame;
            }
            // Content height equals the scroll view's height, so only horizontal scrolling is
            // possible.
            iosUIScrolView.ContentSize = new CGSize(iosUIScrolView.Subviews[ iosUIScrolView.Subviews.Length-1].Frame.Right + _RowPadding, iosUIScrolView.Frame.Height);
        }
        public override int Width {
            get { return base.Width; }
            set
            {
                base.Width = value;
                // Before the view can refresh, only the stored size changes and the page control
                // is left as it is.
                if (!IsCanRefresh) return;
                var pageControlFrame = iosUIPageControl.Frame;
                pageControlFrame.Width = Width;
                iosUIPageControl.Frame = pageControlFrame;
            } }
        public override int Height
        {
            get { return base.Height; } set {
                base.Height = value;
                if (!IsCanRefresh) return;
                var pageControlFrame = iosUIPageControl.Frame;
                // Keeps the page control on the bottom edge; with Height 200 and its 16-point
                // height, Y becomes 184.
                pageControlFrame.Y = Height - pageControlFrame.Height;
                iosUIPageControl.Frame = pageControlFrame;
            }
        }

        internal override void Remove(View view)
        {
            base.Remove(view);
            ReLocation();
            // Selects the last remaining child; with none left, -1 is rejected by the setter and
            // the old index stays.
            PageIndex = ChildrenCount - 1;
            iosUIPageControl.Pages = ChildrenCount;
            iosUIPageControl.CurrentPage = PageIndex;
        }

        public override void RemoveAll()
        {
            base.RemoveAll();
            ReLocation();
            iosUIPageControl.Pages = 0;
            // With no children the setter rejects 0 as well, so only the page control is reset
            // here.
            PageIndex = 0;
            iosUIPageControl.CurrentPage = 0;
        }

        public override void RemoveAt(int index)
        {
            // Goes through Remove so the same relayout and page reset apply.
            Remove(viewList[index]);
        }

        /// <summary>
        /// Scroll view that holds the children; it keeps its owner as a weak reference, and the
        /// touch handlers null-check it.
        /// </summary>
        class MyCoverFlowLayout : UIScrollView
        {
            [Weak]
            CoverFlowLayout coverFlowLayout;
            public MyCoverFlowLayout(CoverFlowLayout coverFlowLayout)
            {
                this.coverFlowLayout = coverFlowLayout;
                // When scrolling comes to rest, the page is the offset divided by the viewport
                // width less RowPadding, rounded by Convert.ToInt32. For example, width 375 and
                // RowPadding 108 give a step of 267, so offset 534 maps to page 2.
                DecelerationEnded += (object s, EventArgs e) => {
                    var scrollView = s as MyCoverFlowLayout;
                    var newPageIndex = Convert.ToInt32(scrollView.ContentOffset.X / (scrollView.Frame.Width - this.coverFlowLayout._RowPadding));
                    // Going through the PageIndex setter snaps the scroll to that page's exact
                    // position and raises PageChange.
                    if (this.coverFlowLayout.PageIndex != newPageIndex)
                    {
                        this.coverFlowLayout.PageIndex = newPageIndex;
                        RENVETOUtils.WriteLine($"pageIndex-------{newPageIndex}");
                        this.coverFlowLayout.iosUIPageControl.CurrentPage = newPageIndex;
                    }
                    
                };
            }
            /// <summary>
            /// Each touch phase is forwarded to the owner's TouchEvent with the first touch's
            /// location in this view's coordinates.
            /// </summary>
            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                coverFlowLayout?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                coverFlowLayout?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                coverFlowLayout?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                coverFlowLayout?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void AddSubview(UIView view)
            {
                // Image views are dropped unless their Tag is int.MinValue, and any view whose
                // description contains UIScrollViewScrollIndicator is dropped too, so neither ends
                // up in Subviews where ReLocation would position it.
                if (view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue)
                {
                }
                else
                {
                    if (view.ToString().Contains("UIScrollViewScrollIndicator"))
                    {
                        return;
                    }
                    base.AddSubview(view);
                }
            }
        }
    }
}
