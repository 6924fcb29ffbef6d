/*
 * Shows a circular progress arc that fills over a set time and then clears itself, optionally
 * removing the control from its parent. StartLoading stops any running fill, tints the view and
 * starts a background thread. That thread raises the fraction in steps of 0.01 and posts each
 * value to the main thread, where the nested view clamps it and redraws. EndLoading and
 * HideLoading stop the thread and reset the view; when a fill finishes by itself, the thread
 * performs the same reset on the main thread. The nested UIView also forwards its touches to the
 * owning control.
 */
using CoreGraphics;
using Foundation;
using System;
using System.Threading;
using UIKit;

namespace Shared
{
    public class ProgressLoading : View
    {
        /// <summary>
        /// Only one fill thread is tracked, and StartLoading ends the previous one before replacing
        /// it.
        /// </summary>
        private Thread mLoadingThead;
        /// <summary>
        /// The fill loop reads this flag on the worker thread and EndLoading clears it, so clearing
        /// it also ends the loop at its next check.
        /// </summary>
        private bool IsStartLoading;
        ProgressLoadingView mProgressLoadingView
        {
            get { return uiView as ProgressLoadingView; }
            set { uiView = value; }
        }

        UIColor mLoadingBackgroundColor = UIColor.Gray;
        /// <summary>
        /// When true, both a finished fill and HideLoading detach the control from its parent.
        /// </summary>
        bool isNeedRemove = true;

        public ProgressLoading()
        {
            mProgressLoadingView = new ProgressLoadingView(this);
            // Sets the tint that each StartLoading applies; RENVETOUtils converts the raw value.
            LoadingBackgroundColor = 0X30696969;
        }
        public void StartLoading(int mTime = 3000)
        {
            try
            {
                // Durations below 500 ms are raised to 500, so a time of 0 or a negative time
                // still runs.
                if (mTime < 500) mTime = 500;
                // Clearing the previous run first means two fills never draw on the same view.
                EndLoading();
                mProgressLoadingView.BackgroundColor = mLoadingBackgroundColor;
                float progress = 0f;
                // Each step is a hundredth of the duration: 3000 ms gives 30 ms, so about 100
                // steps take about 3 s.
                int stepDelay = (int)(mTime* 0.01f);
                mLoadingThead = new Thread((obj) =>
                {
                    try
                    {
                        IsStartLoading = true;
                        // The loop stops when progress passes 1 or when EndLoading clears the
                        // flag.
                        while (progress <= 1f && IsStartLoading)
                        {
                            progress += 0.01f;
                            // The closure reads the shared progress variable when it runs on the
                            // main thread, so it may show a later value; the view setter clamps
                            // any value past 1 to 1.
                            Application.RunOnMainThread(() => 
                            {
                                Progress = progress;
                            });
                            Thread.Sleep(stepDelay);
                        }
                    }
                    catch
                    {

                    }
                    finally
                    {
                        // An aborted run was stopped by EndLoading, which has reset the view, so
                        // it leaves the flag and the control to the caller and any newer run.
                        if ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) == 0)
                        {
                            // After a natural finish, the flag is cleared and the view is reset
                            // and removed on the main thread, because UIKit views are only touched
                            // there.
                            IsStartLoading = false;
                            Application.RunOnMainThread(() =>
                            {
                                Progress = 0f;
                                mProgressLoadingView.BackgroundColor = UIColor.Clear;
                                RemoveIfNeeded();
                            });
                        }
                    }
                });
                mLoadingThead.Start();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Sets the view directly, so the caller must be on the main thread; StartLoading calls it
        /// before each new run.
        /// </summary>
        void EndLoading()
        {
            IsStartLoading = false;
            // Abort makes the worker's finally block see AbortRequested, so the worker skips its
            // own reset and this method does the reset instead.
            if (mLoadingThead != null)
                mLoadingThead.Abort();
            Progress = 0f;
            mProgressLoadingView.BackgroundColor = UIColor.Clear;
        }
        void RemoveIfNeeded()
        {
            if (IsNeedRemove)
            {
                RemoveFromParent();
            }
        }
        public void HideLoading()
        {
            // Unlike a natural finish, this stops at once, and it also removes the control when
            // IsNeedRemove is true.
            EndLoading();
            RemoveIfNeeded();
        }

        private void RefreshFrame()
        {
            // Called after each X, Y, Width or Height change with all four current values.
            mProgressLoadingView.InitWithFrameArc(new CGRect(X, Y, Width, Height));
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
                RefreshFrame();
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
                RefreshFrame();
            }
        }
        public override int X
        {
            get
            {
                return base.X;
            }
            set
            {
                base.X = value;
                RefreshFrame();
            }
        }
        public override int Y
        {
            get
            {
                return base.Y;
            }
            set
            {
                base.Y = value;
                RefreshFrame();
            }
        }

        public float Progress
        {
            get
            {
                return mProgressLoadingView.Progress;
            }
            set
            {
                mProgressLoadingView.Progress = value;
            }
        }


        public int ProgressWidth
        {
            get
            {
                return (int)mProgressLoadingView.ProgressWidth;
            }
            set
            {
                mProgressLoadingView.ProgressWidth = value;
            }
        }

        public int ProgressRadius
        {
            get
            {
                return (int)mProgressLoadingView.Radius;
            }
            set
            {
                mProgressLoadingView.Radius = value;
            }
        }

        /// <summary>
        /// The value is converted by RENVETOUtils. The redraw is requested at once because the
        /// colour is only read in Draw.
        /// </summary>
        public uint ProgressBarColor
        {
            set
            {
                mProgressLoadingView.mProgressBarColor = RENVETOUtils.GetUIColorWithUint(value);
                mProgressLoadingView.SetNeedsDisplay();
            }
        }

        public uint LoadingBackgroundColor
        {
            set
            {
                mLoadingBackgroundColor=RENVETOUtils.GetUIColorWithUint(value);
            }
        }

        public bool IsNeedRemove
        {
            get
            {
                return isNeedRemove;
            }
            set
            {
                isNeedRemove = value;
            }
        }

        #region 自定义进度条
        public class ProgressLoadingView : UIView
        {
            [Weak]
            View view;

            public ProgressLoadingView(View view)
            {
                this.view = view;
            }

            public void InitWithFrameArc(CGRect mCGRect)
            { 
                Frame = mCGRect;
            }

            /// <summary>
            /// The fraction of the circle to stroke, kept within 0 to 1 by Progress.
            /// </summary>
            float mProgress = 0.0f;
            public UIColor mProgressBarColor = UIColor.White;
            public nfloat ProgressWidth = 3;
            public nfloat Radius = 15;
            /// <summary>
            /// Angles are in radians; -π/2 places the start point at the top of the circle in
            /// UIKit's y-down drawing space.
            /// </summary>
            public nfloat StartAngle = (nfloat)(-Math.PI / 2);
            private bool isShow = true;

            /// <summary>
            /// 旋转
            /// </summary>
            /// <param name="rect">Rect.</param>
            public override void Draw(CGRect rect)
            {
                base.Draw(rect);
                // Nothing is drawn at 0 progress or while hidden, which leaves only the background
                // colour.
                if (isShow && mProgress > 0)
                {
                    CGContext ctx = UIGraphics.GetCurrentContext();//获取图形上下文
                    if (ctx == null)
                        return;
                    ctx.SaveState();
                    // The arc is centred in the drawn rect, whatever its size, and uses the fixed
                    // Radius.
                    nfloat centerX = rect.Size.Width * 0.5f;
                    nfloat centerY = rect.Size.Height * 0.5f;

                    mProgressBarColor.SetColor();
                    ctx.SetLineWidth(ProgressWidth);//设置划线宽度
                    ctx.SetLineCap(CGLineCap.Round);//设置圆角划线，
                                                    //CGLineCap.Butt(0)
                                                    //CGLineCap.Round(1)
                                                    //CGLineCap.Square(2)

                    nfloat endAngle = (nfloat)(StartAngle + mProgress* Math.PI * 2);
                    // The sweep is progress × 2π: at 0.25 the end angle is -π/2 + π/2 = 0, which
                    // gives a quarter circle.
                    ctx.AddArc(centerX, centerY, Radius, StartAngle, endAngle, false);
                    ctx.StrokePath();//Draws as a outlined path, using the current stroke color and line width
                    ctx.RestoreState();
                }
            }

            public bool IsShow
            {
                get
                {
                    return isShow;
                }
                set
                {
                    isShow = value;
                    // Redraws so that hiding or showing takes effect immediately.
                    SetNeedsDisplay();
                }
            }

            public float Progress
            {
                get
                {
                    return mProgress;
                }
                set
                {
                    // Clamps the value, so anything slightly over 1 from the fill loop draws a
                    // full circle and a negative value draws nothing.
                    if (value < 0)
                        value = 0;
                    if (value > 1)
                        value = 1;

                    mProgress = value;
                    SetNeedsDisplay();
                }
            }

            #region 透传触摸信息
            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                // Only one touch is reported, whichever one AnyObject returns, and its point is in
                // this view's coordinates.
                var location = (touches.AnyObject as UITouch).LocationInView(this);
                // If the owner has been collected, the touch is dropped.
                view?.TouchEvent(EventActions.Down, location);
            }
            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                var location = (touches.AnyObject as UITouch).LocationInView(this);
                view?.TouchEvent(EventActions.Move, location);
            }
            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                var location = (touches.AnyObject as UITouch).LocationInView(this);
                view?.TouchEvent(EventActions.Up, location);
            }
            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                var location = (touches.AnyObject as UITouch).LocationInView(this);
                view?.TouchEvent(EventActions.Cancel, location);
            }
            #endregion
        }
        #endregion
    }
}
