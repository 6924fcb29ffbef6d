/*
 * Vertical scroll container whose children can be dropped onto each other after a one-second long
 * press. Began picks the touched subview, brings it to the front, then shrinks and dims it.
 * Changed moves it under the finger, remembers the subview beneath it, and pulses that target once
 * per press. Ended or Cancelled always animates the view back to its start. Nothing is reordered
 * here; the handlers receive the views and decide what to do.
 */
using System;
using System.Linq;

namespace Shared
{
    public class MusicVerticalScrolViewLayout : ViewGroup
    {
        /// <summary>
        /// Called on a drop onto another subview, with the target first and the dragged view
        /// second; either is null if not found in viewList.
        /// </summary>
        public Action<View, View> ReplaceChanged;
        /// <summary>
        /// Called with the dragged view when it is released away from its start while over no other
        /// subview.
        /// </summary>
        public Action<View> LongPressAction;
        CoreGraphics.CGPoint originPoint;
        UIKit.UIView selectedUIView;
        /// <summary>
        /// Subview under the drag point at the last Changed event, or null; Ended reads it to
        /// choose which handler to call.
        /// </summary>
        UIKit.UIView replaceUIView;
        /// <summary>
        /// Limits the hover pulse to the first target covered in a press; only Began resets it.
        /// </summary>
        bool hoverHighlighted;
        public MusicVerticalScrolViewLayout()
        {
            viewGroup = new MyMusicVerticalScrolViewLayout(this);
            viewGroup.AddGestureRecognizer(new MyUILongPressGestureRecognizer((sender) => {
                (sender as MyUILongPressGestureRecognizer).musicVerticalScrolViewLayout?.uiViewLongPressed(sender);
            })
            {
                MinimumPressDuration = 1,
                musicVerticalScrolViewLayout = this
            });
            realViewGroup = viewGroup;
        }

        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            int height = 0;
            foreach (var item in viewList)
            {
                if (height < item.Bottom)
                {
                    height = item.Bottom;
                }
            }
            (realViewGroup as MyMusicVerticalScrolViewLayout).ContentSize = new CoreGraphics.CGSize(Width, height < realViewGroup.Frame.Height ? realViewGroup.Frame.Height + 1  : height);
        }

        UIKit.UIView replaceUIViewOfPoint(CoreGraphics.CGPoint point, UIKit.UIView uiview)
        {
            // Index 0 is never a target. The dragged view itself is skipped, and the first frame
            // holding the point wins.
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
                // Exact UIImageView instances cannot be picked up.
                if (item.GetType() == typeof(UIKit.UIImageView))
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
                selectedUIView = selectedUIViewOfPoint(sender.LocationInView(sender.View));
                if (selectedUIView == null)
                {
                    return;
                }
                // Brought to front so the dragged view draws above the subviews it passes over.
                viewGroup.BringSubviewToFront(selectedUIView);

                originPoint = selectedUIView.Center;
                hoverHighlighted = false;
                UIKit.UIView.Animate(1, () =>
                {
                    selectedUIView.Transform = CoreGraphics.CGAffineTransform.MakeScale(0.8f, 0.8f);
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
                var hoverUIView = replaceUIViewOfPoint(selectedUIView.Center, selectedUIView);
                replaceUIView = hoverUIView;

                if (hoverUIView != null)
                {
                    if (hoverHighlighted)
                    {
                        return;
                    }
                    hoverHighlighted = true;
                    // Grows the target for one second, then snaps it back to normal size in the
                    // completion.
                    UIKit.UIView.Animate(1, () =>
                    {
                        hoverUIView.Transform = CoreGraphics.CGAffineTransform.MakeScale(1.1f, 1.1f);

                    }, () =>
                    {
                        hoverUIView.Transform = CoreGraphics.CGAffineTransform.MakeScale(1, 1);
                    });
                }
            }
            else if (sender.State == UIKit.UIGestureRecognizerState.Ended || sender.State == UIKit.UIGestureRecognizerState.Cancelled)
            {
                if (selectedUIView == null)
                {
                    return;
                }

                // Wrapper of the dragged view, found through RealView; null if absent.
                View selectedView = null;
                foreach (var item in viewList)
                {
                    if (item.RealView == selectedUIView)
                    {
                        selectedView = item;
                        break;
                    }
                }


                // Released near its start (the home point still inside its frame), or cancelled,
                // counts as no drop, and nothing is reported.
                if (selectedUIView != null && (selectedUIView.Frame.Contains(originPoint) || sender.State == UIKit.UIGestureRecognizerState.Cancelled))
                {
                    UIKit.UIView.Animate(1, () =>
                    {
                        selectedUIView.Transform = CoreGraphics.CGAffineTransform.MakeIdentity();
                        selectedUIView.Alpha = 1f;
                        selectedUIView.Center = originPoint;
                    });
                }
                else
                {
                    // The view returns to originPoint on every outcome; only the report differs.
                    UIKit.UIView.Animate(1, () =>
                    {
                        selectedUIView.Transform = CoreGraphics.CGAffineTransform.MakeIdentity();
                        selectedUIView.Alpha = 1f;
                        selectedUIView.Center = originPoint;
                    });

                    // Example: a release after the frame has left its start point calls
                    // LongPressAction over empty space, and ReplaceChanged over another subview.
                    if (replaceUIView == null)
                    {
                        if (LongPressAction != null)
                        {
                            LongPressAction(selectedView);
                        }
                    }
                    else
                    {
                        View replaceView = null;
                        foreach (var item in viewList)
                        {
                            if (item.RealView == replaceUIView)
                            {
                                replaceView = item;
                                break;
                            }
                        }
                        if (ReplaceChanged != null)
                        {
                            ReplaceChanged(replaceView, selectedView);
                        }
                    }
                }

            }


        }

        class MyUILongPressGestureRecognizer : UIKit.UILongPressGestureRecognizer
        {
            [Weak]
            internal MusicVerticalScrolViewLayout musicVerticalScrolViewLayout;



            public MyUILongPressGestureRecognizer(Action<UIKit.UILongPressGestureRecognizer> action) : base(action)
            {
            }
        }

        class MyMusicVerticalScrolViewLayout : UIKit.UIScrollView
        {
            [Weak]
            View view;

            /// <summary>
            /// Only forwards touches; unlike the reorder layout it reports no scroll events.
            /// </summary>
            public MyMusicVerticalScrolViewLayout(View view)
            {
                this.view = view;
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

            /// <summary>
            /// Plain UIImageView subviews are dropped unless tagged int.MinValue.
            /// </summary>
            public override void AddSubview(UIKit.UIView view)
            {
                if (view.GetType() == typeof(UIKit.UIImageView) && view.Tag != int.MinValue)
                {
                    return;
                }

                base.AddSubview(view);
            }
        }
    }
}
