/*
 * Paints a vertical linear gradient over a rectangle, as a View whose native view is the nested
 * GradientButton. Colors are held as uint values with alpha in the high byte. They are converted
 * to CGColor and handed to the button, which redraws through Draw. Setting X, Y, Width or Height
 * rebuilds the native frame, and touches on the button are passed to the owning View's TouchEvent.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

namespace Shared
{
	public class GradientMaskView : View
	{
		private GradientButton mGradientButton
		{
			get { return uiView as GradientButton; }
			set { uiView = value; }
		}

        /// <summary>
        /// Sets the colors of the gradient.
        /// </summary>
        /// <value>The colors of the gradient.</value>
        private uint[] mGradientColors = new uint[] { 0x00000000, 0x40000000, 0x80000000, 0xcc000000 };

        public GradientMaskView()
        {
            // The button must exist before SetGradientColors runs, since that call writes straight
            // into it; pushing the default colors here lets the mask draw without any setter being
            // used.
            mGradientButton = new GradientButton(this);
            SetGradientColors(mGradientColors);
        }

        private void RefreshFrame()
        {
            // Each position and size override stores its value in the base before calling this, so
            // the new frame already includes it.
            mGradientButton.InitWithFrameArc(new CGRect(X, Y, Width, Height));
        }

        public override int Width { get => base.Width; set
            {
                base.Width = value;
                RefreshFrame();
            }
        }
        public override int Height
        {
            get => base.Height; set
            {
                base.Height = value;
                RefreshFrame();
            }
        }
        public override int X
        {
            get => base.X; set
            {
                base.X = value;
                RefreshFrame();
            }
        }
        public override int Y
        {
            get => base.Y; set
            {
                base.Y = value;
                RefreshFrame();
            }
        }

        /// <summary>
        /// Sets a value indicating whether this instance is show.
        /// </summary>
        /// <value><c>true</c> if is show; otherwise, <c>false</c>.</value>
        public bool IsShow { get { return mGradientButton.IsShow; } set { mGradientButton.IsShow = value; } }

        public uint[] GradientColors
        {
            get
            {
                return mGradientColors;
            }
            set
            {
                // The array is kept before SetGradientColors checks it, so after a null or empty
                // assignment the getter returns that value while the button goes on drawing its
                // earlier colors.
                mGradientColors = value;
                SetGradientColors(mGradientColors);
            }
        }

        ///<summary>
        ///设置view的渐变颜色
        ///</summary>
        /// <returns>The gradient colors.</returns>
        /// <param name="colors">颜色值为uint,要把a放到高八位去 例如0xffffffff或0x00000000</param>
        private void SetGradientColors(uint[] colors)
        {
            if (colors == null || colors.Length == 0)
            {
                return;
            }
            // One CGColor is built per entry, in order. The gradient spaces them evenly from top
            // to bottom, so four colors land at 0, 1/3, 2/3 and the bottom.
            CGColor[] nativeColor = new CGColor[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                nativeColor[i] = RENVETOUtils.GetUIColorWithUint(colors[i]).CGColor;
            }
            mGradientButton.GradientColors = nativeColor;
        }

        /// <summary>
        /// 渐变按钮
        /// </summary>
        public class GradientButton : UIView
        {
            /// <summary>
            /// Weak so the native view does not keep its owner alive; the touch handlers use ?.
            /// because the owner can be gone.
            /// </summary>
            [Weak]
            private View view;

            public void InitWithFrameArc(CGRect mCGRect)
            {
                Frame = mCGRect;
            }

            /// <summary>
            /// 渐变的颜色
            /// </summary>
            public CGColor[] mGradientColors = new CGColor[]
            {
                UIColor.Clear.CGColor
            };

            public GradientButton(View view)
            {
                this.view = view;
            }

            private bool isShow = true;
            public bool IsShow
            {
                get
                {
                    return isShow;
                }
                set
                {
                    isShow = value;
                    // A redraw is requested at once; while false, Draw does no more than
                    // base.Draw.
                    SetNeedsDisplay();
                }
            }

            public override void Draw(CGRect rect)
            {
                base.Draw(rect);
                if (isShow)
                {
                    CGContext context = UIGraphics.GetCurrentContext();
                    if (context == null)
                    {
                        return;
                    }
                    context.SaveState();
                    DrawWithGradient(context, rect);
                    context.RestoreState();
                }
            }
            /// <summary>
            /// Gradient
            /// </summary>
            /// <param name="ctx">CGContext</param>
            /// <param name="rect">Rect.</param>
            private void DrawWithGradient (CGContext ctx, CGRect rect) {
				// The color space is released once the gradient is built, and the gradient once
				// drawn; both are rebuilt on every Draw.
				CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB ();
				var gradient = new CGGradient (colorSpace, mGradientColors);
				colorSpace.Dispose ();
				colorSpace = null;
				ctx.Clip ();
				// Both points share rect.X, so color changes only vertically, from the first color
				// at rect.Top to the last at rect.Bottom.
				ctx.DrawLinearGradient (gradient, new CGPoint (rect.X, rect.Top), new CGPoint (rect.X, rect.Bottom), CGGradientDrawingOptions.None);
				gradient.Dispose ();
                gradient = null;
                // Pops the state Draw saved and pushes a fresh one, so Draw's own RestoreState
                // still has a matching save.
                ctx.RestoreState();
                ctx.SaveState();
			}

            /// <summary>
            /// Sets the gradient color.
            /// </summary>
            /// <value>The gradient color.</value>
            public CGColor[] GradientColors
            {
                get { return mGradientColors; }
                set
                {
                    mGradientColors = value;
                    SetNeedsDisplay();
                }
            }

            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                // One touch from the set, in the button's own coordinates, is sent as Down; the
                // handlers below do the same for Move, Up and Cancel.
                view?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                view?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                view?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                view?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }
        }
    }
}
