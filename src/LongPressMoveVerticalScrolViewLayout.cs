/*
 * Vertical scroll container whose children can be rearranged by a long-press drag. A long-press
 * recognizer on the native scroll view drives three phases. Began picks the touched subview, then
 * enlarges and dims it. Changed moves it under the finger and animates a swap with any other
 * subview it covers. Ended or Cancelled restores its look and, unless the last move swapped, puts
 * it back. ReplaceChanged reports the wrapper views after each swap animation. Adding a child
 * grows the content height to the lowest child's Bottom.
 */
using System;
using System.Linq;

namespace Shared
{
    public class LongPressMoveVerticalScrolViewLayout : ViewGroup
    {
        /// <summary>
        /// Called after each swap animation with the dragged view first and the view it swapped
        /// with second; either can be null.
        /// </summary>
        public Action<View, View> ReplaceChanged;
        /// <summary>
        /// Home slot of the dragged view; each swap moves it to the slot just taken.
        /// </summary>
        CoreGraphics.CGPoint originPoint;
        /// <summary>
        /// Set true on a swap and false whenever the drag point covers no other subview, so only
        /// the last Changed event decides whether Ended snaps the view back.
        /// </summary>
        bool swapped = false;
        UIKit.UIView selectedUIView;
        public LongPressMoveVerticalScrolViewLayout()
        {
            viewGroup = new MyLongPressMoveVerticalScrolViewLayout(this);
            realViewGroup = viewGroup;
            // The recognizer holds a weak link back to this layout, so the handler does nothing
            // once the layout is gone.
            viewGroup.AddGestureRecognizer(new MyUILongPressGestureRecognizer((sender) => {
                (sender as MyUILongPressGestureRecognizer).longPressMoveVerticalScrolViewLayout?.uiViewLongPressed(sender);
            })
            {
                longPressMoveVerticalScrolViewLayout = this
            });
        }

        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            // Content height is the largest Bottom among the children, or 0 with none, and the
            // width is this layout's Width; e.g. children ending at 120 and 300 give 300.
            int height = 0;
            foreach(var item in viewList)
            {
                if(height < item.Bottom)
                {
                    height = item.Bottom;
                }
            }
            (realViewGroup as MyLongPressMoveVerticalScrolViewLayout).ContentSize = new CoreGraphics.CGSize(Width, height);
        }

        UIKit.UIView replaceUIViewOfPoint(CoreGraphics.CGPoint point,UIKit.UIView uiview)
        {
            // Index 0 is skipped, so the first subview is never a swap target. The dragged view
            // itself is skipped too, and the first frame containing the point wins.
            for (int i = 1; i < realViewGroup.Subviews.Length; i++)
            {
                UIKit.UIView item = realViewGroup.Subviews[i];
                if (item == uiview)
                {
                    continue;
                }
                if (item.Frame.Contains(point))
                {
                    return item;
                }
            }

            return null;
        }

        UIKit.UIView selectedUIViewOfPoint(CoreGraphics.CGPoint point)
        {
            foreach (var item in realViewGroup.Subviews)
            {
                // Only exact UIImageView instances are skipped, not subclasses; the first other
                // subview whose frame holds the point is picked.
                if(item.GetType() == typeof(UIKit.UIImageView))
                {
                    continue;
                }
                if (item.Frame.Contains(point))
                {
                    return item;
                }
            }

            return null;
        }

        void uiViewLongPressed(UIKit.UILongPressGestureRecognizer sender)
        {
            if (sender.State == UIKit.UIGestureRecognizerState.Began)
            {
                selectedUIView = selectedUIViewOfPoint( sender.LocationInView(sender.View));
                if (selectedUIView == null)
                {
                    return;
                }
                originPoint = selectedUIView.Center;

                // Every animation in this handler lasts one second.
                UIKit.UIView.Animate(1, () =>
                {
                    selectedUIView.Transform = CoreGraphics.CGAffineTransform.MakeScale(1.1f, 1.1f);
                    selectedUIView.Alpha = 0.7f;

                });
            }
            else if (sender.State == UIKit.UIGestureRecognizerState.Changed)
            {
                if (selectedUIView == null)
                {
                    return;
                }
                selectedUIView.Center = sender.LocationInView(sender.View);
                UIKit.UIView replaceUIView = replaceUIViewOfPoint(selectedUIView.Center, selectedUIView);
                if (replaceUIView == null)
                {
                    swapped = false;
                }
                else
                {
                    // UIView.Animate runs this block immediately, so swapped and originPoint
                    // change before the completion runs. Example: dragging A from (50,50) over B
                    // at (50,150) moves B to (50,50) and A to (50,150), and originPoint becomes
                    // (50,150).
                    UIKit.UIView.Animate(1, () =>
                    {
                        var targetCenter = replaceUIView.Center;
                        replaceUIView.Center = originPoint;
                        selectedUIView.Center = targetCenter;
                        originPoint = selectedUIView.Center;

                        swapped = true;
                    },()=> {

                        // draggedView is the dragged tile and targetView the tile it swapped with;
                        // either is null if not found in viewList.
                        View draggedView = null;
                        // Maps the native views back to their wrapper views through RealView.
                        foreach (var item in viewList)
                        {
                            if (item.RealView == selectedUIView)
                            {
                                draggedView = item;
                                break;
                            }
                        }
                        View targetView = null;
                        foreach (var item in viewList)
                        {
                            if (item.RealView == replaceUIView)
                            {
                                targetView = item;
                                break;
                            }
                        }
                        if(ReplaceChanged != null)
                        {
                            ReplaceChanged(draggedView, targetView);
                        }
                    });

                }


            }
            else if (sender.State == UIKit.UIGestureRecognizerState.Ended || sender.State == UIKit.UIGestureRecognizerState.Cancelled)
            {
                if (selectedUIView == null)
                {
                    return;
                }

                // Without a swap the view returns to originPoint. After a swap it stays in the
                // slot from the last swap.
                UIKit.UIView.Animate(1, () =>
                {
                    selectedUIView.Transform = CoreGraphics.CGAffineTransform.MakeIdentity();
                    selectedUIView.Alpha = 1f;
                    if (swapped)
                    {
                    }
                    else
                    {
                        selectedUIView.Center = originPoint;
                    }
                });
            }


        }

        class MyUILongPressGestureRecognizer : UIKit.UILongPressGestureRecognizer
        {
            [Weak]
            internal LongPressMoveVerticalScrolViewLayout longPressMoveVerticalScrolViewLayout;



            public MyUILongPressGestureRecognizer(Action<UIKit.UILongPressGestureRecognizer> action) : base(action)
            {
            }
        }

        class MyLongPressMoveVerticalScrolViewLayout : UIKit.UIScrollView
        {
            [Weak]
            LongPressMoveVerticalScrolViewLayout view;

            public MyLongPressMoveVerticalScrolViewLayout(LongPressMoveVerticalScrolViewLayout view)
            {
                this.view = view;

                // Each scroll reports the content offset as the X and Y of a MouseEventArgs, sent
                // with the native scroll view as sender.
                Scrolled += (object sender, EventArgs e) =>
                {
                    if (this.view == null) return;

                    if (this.view.ScrolledEventHandler == null) return;

                    this.view.ScrolledEventHandler(this, new MouseEventArgs()
                    {
                        X = (float)(sender as MyLongPressMoveVerticalScrolViewLayout).ContentOffset.X,
                        Y = (float)(sender as MyLongPressMoveVerticalScrolViewLayout).ContentOffset.Y,
                    });
                };
            }

            public override void TouchesBegan(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                view?.TouchEvent(EventActions.Down, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void TouchesMoved(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                view?.TouchEvent(EventActions.Move, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void TouchesEnded(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                view?.TouchEvent(EventActions.Up, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(Foundation.NSSet touches, UIKit.UIEvent evt)
            {
                view?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UIKit.UITouch).LocationInView(this));
            }

            public override void AddSubview(UIKit.UIView view)
            {
                // Plain UIImageView subviews are dropped unless tagged int.MinValue, as
                // UrlMonitor's view is; every other view is added normally.
                if (view.GetType() == typeof(UIKit.UIImageView) && view.Tag != int.MinValue)
                {
                    return;
                }

                base.AddSubview(view);
            }
        }

        public EventHandler<MouseEventArgs> ScrolledEventHandler;

        /// <summary>
        /// Passes straight through to the native scroll view.
        /// </summary>
        public bool ScrollEnabled
        {
            get
            {
                return (viewGroup as MyLongPressMoveVerticalScrolViewLayout).ScrollEnabled;
            }
            set
            {
                (viewGroup as MyLongPressMoveVerticalScrolViewLayout).ScrollEnabled = value;
            }
        }

        public bool Decelerating
        {
            get
            {
                return (viewGroup as MyLongPressMoveVerticalScrolViewLayout).Decelerating;
            }
        }
    }
}
