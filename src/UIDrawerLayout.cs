/*
 * Hosts a main content area with a slide-in left drawer and a dimming mask, opened and closed
 * either from code or by a horizontal drag from the screen edge. The native root view clips its
 * children and holds, bottom to top, the content view, the drawer container parked one width to
 * the left, and a mask that follows the drawer's right edge. Each drawer position change goes
 * through RefreshLeftViewFrame, which also recomputes the mask's darkness and position. The root's
 * HitTest claims touches in a 10-point edge strip, and its touch handlers feed MYTouchEvent, which
 * moves the drawer during the drag and on release either flips the state or snaps back.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared
{
    public class UIDrawerLayout:ViewGroup
    { 

        /// <summary>
        /// The native root is kept in the base uiView field and is also viewGroup, while
        /// realViewGroup is mainView.
        /// </summary>
        MyUIDrawerLayout mUIDrawerLayout { get { return uiView as MyUIDrawerLayout; } set { uiView = value; } }
        UIView leftView;
        UIView mainView;
        MyMaskUIView maskUIView;
        View leftChildView;
        bool isDrawerLockMode;
        /// <summary>
        /// The open state; the IsDrawerOpen property mirrors it to the native view for hit testing.
        /// </summary>
        bool isDrawerOpen=false;
        /// <summary>
        /// Drag start point from the Down event, and the horizontal distance from it on the latest
        /// move.
        /// </summary>
        nfloat mLastX, mLastY, deltaX;
        /// <summary>
        /// Moves of this many points or fewer do not move the drawer.
        /// </summary>
        int mTouchSlop=3;
        public UIDrawerLayout()
        {
            mUIDrawerLayout = new MyUIDrawerLayout(this);
            viewGroup = mUIDrawerLayout;
            mainView = new UIView();
            realViewGroup = mainView;
            viewGroup.AddSubview(realViewGroup);
            // Clipping keeps the drawer invisible while it sits left of the bounds.
            viewGroup.Layer.MasksToBounds = true;
            leftView = new UIView();
            CoreGraphics.CGRect leftViewFrame = leftView.Frame;
            leftViewFrame.Y =0;
            leftViewFrame.X =0;
            leftViewFrame.Width =Application.CurrentWidth;
            leftViewFrame.Height = Application.CurrentHeight;
            // The drawer starts closed: full screen size, shifted left by its own width.
            leftViewFrame.X = 0 - Application.CurrentWidth;
            leftView.Frame = leftViewFrame;
            leftView.BackgroundColor = UIColor.FromRGBA(0,0,0,99);
            viewGroup.AddSubview(leftView);

            maskUIView = new MyMaskUIView();
            CoreGraphics.CGRect maskUIViewFrame = maskUIView.Frame;
            maskUIViewFrame.Y = 0;
            maskUIViewFrame.X = 0;
            maskUIViewFrame.Width = Application.CurrentWidth;
            maskUIViewFrame.Height = Application.CurrentHeight;
            maskUIView.Frame = maskUIViewFrame;
            maskUIView.BackgroundColor = UIColor.FromRGBA(0, 0, 0, 0);
            // Added last, so the mask lies above both the content and the drawer; its HitTest
            // returns null, so it never takes touches itself.
            viewGroup.AddSubview(maskUIView);
        }

        void RefreshLeftViewFrame(CoreGraphics.CGRect leftFrame, bool needAnimations = true)
        {
            // Drag moves apply immediately, while open, close and snap-back animate over 0.3
            // seconds.
            if (!needAnimations)
            {
                leftView.Frame = leftFrame;
                RefreshMaskUIViewBackgroundColor(leftView.Frame.X);
            }
            else
            {
                UIView.BeginAnimations("move");
                UIView.SetAnimationDuration(0.3);
             leftView.Frame = leftFrame;
                // Updating the mask inside the animation block makes its color and position
                // animate along with the drawer.
                RefreshMaskUIViewBackgroundColor(leftView.Frame.X);
            UIView.CommitAnimations();
            }
        }

        void RefreshMaskUIViewBackgroundColor(nfloat leftViewX)
        {
            // Maps drawer X from minus the width (closed) to 0 (open) onto alpha 0 to 180. For
            // example, at width 375 a drawer at X -275 gives 180 + (int)(-132) = 48, and at X 0
            // gives 180.
            var alpha = 180 + (int)(leftViewX / mUIDrawerLayout.Frame.Size.Width * 180);
            maskUIView.BackgroundColor = UIColor.FromRGBA(0, 0, 0, alpha);
            var maskUIViewFrame = maskUIView.Frame;
            // The mask starts at the drawer's right edge, so it dims only the content still
            // visible beside the drawer.
            maskUIViewFrame.X = leftView.Frame.X + leftView.Frame.Width ;
            maskUIView.Frame = maskUIViewFrame;
        }

        public  void AddLeftView(View view)
        {
            if (view == null)
            {
                return;
            }
            // Only one drawer child is kept, and the previous one is detached first.
            LeftViewRemoveAllViews();
            view.Parent = this;
            refreshAddedView(view);
            leftChildView = view;
            // The child fills the drawer container, placed at its origin.
            CoreGraphics.CGRect leftChildViewframe = leftView.Frame;
            leftChildViewframe.X = 0;
            leftChildViewframe.Y = 0;
            leftChildView.RealView.Frame = leftChildViewframe;
            leftView.AddSubview(leftChildView.RealView);
        }

        public void LeftViewRemoveAllViews()
        {
            // leftChildView is not cleared, so a repeated call finds no superview and only clears
            // Parent again.
            if (leftChildView == null) return;
            if (leftChildView.RealView.Superview != null)
            {
                leftChildView.RealView.RemoveFromSuperview();
            }
            leftChildView.Parent = null;
        }

        public bool IsDrawerLockMode { 
            get { return isDrawerLockMode; }
            set { 
                isDrawerLockMode = value;
                // Copied to the native view so HitTest stops claiming edge touches while locked;
                // MYTouchEvent checks the field itself.
                mUIDrawerLayout.IsDrawerLockMode = isDrawerLockMode;
            } 
        }

        bool IsDrawerOpen
        {
            get { return isDrawerOpen; }
            set { 
                isDrawerOpen = value;
                mUIDrawerLayout.IsDrawerOpen = isDrawerOpen;
            }
        }

        public void OpenLeftMenu()
        {
            // Does nothing if the drawer is already open; CloseLeftMenu likewise does nothing if
            // it is closed.
            if (!IsDrawerOpen)
            {
                IsDrawerOpen = true;
                ShowLeftView(IsDrawerOpen);
            }
        }
        public void CloseLeftMenu()
        {
            if (IsDrawerOpen)
            {
                IsDrawerOpen = false;
                ShowLeftView(IsDrawerOpen);
            }
        }

        void ShowLeftView(bool show)
        {
            CoreGraphics.CGRect leftframe = leftView.Frame;
            // Open is X 0; closed is one full root width to the left.
            leftframe.X = show ? 0 : -mUIDrawerLayout.Frame.Size.Width;
            RefreshLeftViewFrame(leftframe, true);
        }

        /// <summary>
        /// Follows drags only in the closing direction when open and in the opening direction when
        /// closed, ignoring other moves. For example, when closed at width 375, moveX 100 puts the
        /// drawer at X -275.
        /// </summary>
        public void MoveLeftView(nfloat moveX)
        {
            if (IsDrawerOpen)
            {
                if (moveX < 0)
                {
                    CoreGraphics.CGRect leftframe = leftView.Frame;
                    leftframe.X = 0 + moveX;
                    RefreshLeftViewFrame(leftframe, false);
                }
            }
            else
            {
                if (moveX > 0)
                {
                    CoreGraphics.CGRect leftframe = leftView.Frame;
                    leftframe.X = -mUIDrawerLayout.Frame.Size.Width + moveX;
                    RefreshLeftViewFrame(leftframe, false);
                }
            }
        }

        /// <summary>
        /// Animates the drawer back to the rest position of its current state after an incomplete
        /// or cancelled drag.
        /// </summary>
        public void ResetView()
        {
            CoreGraphics.CGRect leftframe = leftView.Frame;
            if (IsDrawerOpen)
            {
                leftframe.X= 0;
            }
            else
            {
                leftframe.X = - mUIDrawerLayout.Frame.Size.Width;
            }
            RefreshLeftViewFrame(leftframe,true);
        }
        class MyUIDrawerLayout : UIView
        {
            [Weak]
            internal UIDrawerLayout drawerLayout;
            /// <summary>
            /// Copies of the owner's state, read by HitTest.
            /// </summary>
            public bool IsDrawerOpen = false;
            public bool IsDrawerLockMode = false;
            public MyUIDrawerLayout(UIDrawerLayout drawerLayout)
            {
                this.drawerLayout = drawerLayout;
            }

            public override UIView HitTest(CGPoint point, UIEvent uievent)
            {
                // When unlocked, a point inside the view is taken by the root itself if it lies in
                // the rightmost 10 points while open, or the leftmost 10 points while closed, so
                // edge drags reach the root's touch handlers; all other points are hit-tested
                // normally.
                if (!IsDrawerLockMode)
                {
                    if (PointInside(point, uievent))
                    {
                        if (IsDrawerOpen)
                        {
                            if (point.X > Frame.Size.Width - 10)
                            {
                                return this;
                            }
                        }
                        else
                        {
                            if (point.X < 10)
                            {
                                return this;
                            }
                        }
                    }
                }
                return base.HitTest(point, uievent);
            }
            /// <summary>
            /// Each phase goes to the ordinary TouchEvent first and then to MYTouchEvent for the
            /// drawer drag, both in root-view coordinates.
            /// </summary>
            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                drawerLayout?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
                drawerLayout?.MYTouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                drawerLayout?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
                drawerLayout?.MYTouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                drawerLayout?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
                drawerLayout?.MYTouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                drawerLayout?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
                drawerLayout?.MYTouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void AddSubview(UIView view)
            {
                // Image views are dropped unless their Tag is int.MinValue, and all other views
                // are added.
                if (view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue)
                {
                }
                else
                    base.AddSubview(view);
            }
        }
        void MYTouchEvent(EventActions eventAction, CoreGraphics.CGPoint point)
        {
            // While locked, drags never move the drawer.
            if (isDrawerLockMode) return;
            switch (eventAction)
            {
                case EventActions.Down:
                    // Records the start point and clears the previous drag distance, so a tap with
                    // no moves is not taken as a swipe on Up.
                    mLastX = point.X;
                    mLastY = point.Y;
                    deltaX = 0;
                    break;
                case EventActions.Move:
                    moveWithPoint(point);
                    break;
                case EventActions.Up:
                    // On release, the menu flips state only if the drag covered at least half the
                    // width, and a closed menu only for a drag from the left edge, the only one it
                    // follows. For example, with a 375 width, 200 points right opens it, while 150
                    // points snaps it back.
                    if ( Math.Abs(deltaX) >= mUIDrawerLayout.Frame.Size.Width / 2 && (IsDrawerOpen || mLastX < 10))
                    {
                        if (deltaX > 0)
                        {
                            IsDrawerOpen = true;
                            ShowLeftView(IsDrawerOpen);
                        }
                        else
                        {
                            IsDrawerOpen = false;
                            ShowLeftView(IsDrawerOpen);
                        }
                    }
                    else
                    {
                        ResetView();
                    }
                    break;
                case EventActions.Cancel:
                    // A cancelled drag snaps the menu back to where it was.
                    ResetView();
                    break;
            }
        }


        void moveWithPoint(CoreGraphics.CGPoint movePoint)
        {
            // deltaX is stored even below the slop, so Up sees the full distance. Squaring
            // replaces an absolute value: a 2-point move gives 4, which is not over 9, so nothing
            // moves.
            deltaX = movePoint.X - mLastX;
            if (deltaX * deltaX > mTouchSlop * mTouchSlop)
            {
                if (IsDrawerOpen)
                {
                    MoveLeftView(deltaX);
                }
                else
                {
                    // A closed drawer only follows drags that started within 10 points of the left
                    // edge.
                    if (mLastX < 10)
                    {
                        MoveLeftView(deltaX);
                    }
                }
            }
        }
        /// <summary>
        /// Dimming layer beside the drawer.
        /// </summary>
        class MyMaskUIView : UIView
        {
            public MyMaskUIView()
            {
            }
            /// <summary>
            /// Returning null makes the mask transparent to touches, which reach the views beneath
            /// it.
            /// </summary>
            public override UIView HitTest(CGPoint point, UIEvent uievent)
            {
                return null;
            }
        }
    }
}
