/*
 * Defines the base view, which wraps a UIKit UIView held in uiView and keeps layout, color, corner
 * and animation settings in fields. Setters always store the value, but several only push it to
 * the native view when IsCanRefresh finds a RootView in the Parent chain. Refresh replays the
 * stored width, height, gravity, animation and radius once the view is attached. X or Y is written
 * straight to the frame unless a scroll or refresh layout parent owns that axis; size changes call
 * that layout's ReLocation. TouchEvent turns touch actions into the mouse handlers, including an
 * 800 ms long press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Shared
{
    public abstract class View
    {
        /// <summary>
        /// Finalizer that releases native views. For a ViewGroup whose realViewGroup is a separate
        /// container from RealView, it first disposes each child's RealView and the container, then
        /// disposes this view's own RealView.
        /// </summary>
        ~View()
        {
            RENVETOUtils.WriteLine("=====" + GetType()?.ToString() + " " + Name);
            if (this is ViewGroup)
            {
                ViewGroup viewGroup = this as ViewGroup;
                // When the group's container is the same object as RealView, disposing it here
                // would repeat the final RealView?.Dispose, so only distinct containers take this
                // path.
                if(viewGroup.realViewGroup != RealView)
                {
                    foreach (var item in viewGroup.viewList)
                    {
                        item.RealView.Dispose();
                    }
                    viewGroup.realViewGroup?.Dispose();
                }
            }
            RealView?.Dispose();
        }
        /// <summary>
        /// The native view behind this wrapper; subclasses assign it, and nearly every member reads
        /// or writes its Frame, Layer or flags.
        /// </summary>
        protected UIKit.UIView uiView;
        /// <summary>
        /// True only when some ancestor is exactly a RootView; a subclass of RootView does not
        /// count, because the check compares types with ==. A view with no Parent gives false.
        /// </summary>
        protected bool IsCanRefresh
        {
            get {
                for (View v = Parent; v != null; v = v.Parent)
                {
                    if (v.GetType() == typeof(RootView))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public virtual Padding Padding { get; set; }
        int x;
        public virtual bool Enable { get; set; }
        /// <summary>
        /// The getter returns the real frame height once attached and the stored field before that,
        /// so a detached view can report the LayoutParams.MatchParent marker instead of a size.
        /// </summary>
        public virtual int Height { get { return IsCanRefresh ? (int)uiView.Frame.Height : height; } set {
                height = value;
                // Detached views only remember the value; Refresh sends it through this setter
                // again after attachment.
                if (!IsCanRefresh) return;

                CoreGraphics.CGRect frame = uiView.Frame;
                nfloat oldHeight = frame.Height;
                // The stored height keeps the MatchParent marker, so each Refresh resolves it
                // again against the parent's current Height.
                if (value == LayoutParams.MatchParent)
                {
                    frame.Height = Parent.Height;
                    uiView.Frame = frame;
                }
                else
                {
                    frame.Height = value;
                    uiView.Frame = frame;
                }
                // SizeChangeEventHandler fires only when the frame height really changed, so
                // setting the same height twice raises it once.
                if (frame.Height != oldHeight)
                {
                    SizeChangeEventHandler?.Invoke(this, new Size((int)frame.Width, (int)frame.Height));
                }
                // Vertical scroll and refresh layouts position their children themselves, so a
                // child's height change makes them lay out again.
                if (Parent is VerticalScrolViewLayout)
                {
                    (Parent as VerticalScrolViewLayout).ReLocation();
                }
                if (Parent is VerticalRefreshLayout)
                {
                    (Parent as VerticalRefreshLayout).ReLocation();
                }
            } }
        /// <summary>
        /// Same scheme as Height on the horizontal axis; only a HorizontalScrolViewLayout parent is
        /// asked to ReLocation.
        /// </summary>
        public virtual int Width { get { return IsCanRefresh ? (int)uiView.Frame.Width : width; } set {
                width = value;
                if (!IsCanRefresh) return;
                CoreGraphics.CGRect frame = uiView.Frame;
                nfloat oldWidth = frame.Width;
                if (value == LayoutParams.MatchParent)
                {
                    frame.Width = Parent.Width;
                    uiView.Frame = frame;
                }
                else
                {
                    frame.Width = value;
                    uiView.Frame = frame;
                }
                if (frame.Width != oldWidth)
                {
                    SizeChangeEventHandler?.Invoke(this, new Size((int)frame.Width, (int)frame.Height));
                }
                if (Parent is HorizontalScrolViewLayout)
                {
                    (Parent as HorizontalScrolViewLayout).ReLocation();
                }
            } }
        int y;
        /// <summary>
        /// Size and gravity default to MatchParent and Gravity.Frame until set; Refresh pushes them
        /// to the native view.
        /// </summary>
        int height = LayoutParams.MatchParent;
        int width = LayoutParams.MatchParent;
        Gravity gravity = Shared.Gravity.Frame;
        /// <summary>
        /// The setter places the view inside its superview's frame from the current Width and
        /// Height; it needs uiView to exist, and with no superview it only stores the value.
        /// </summary>
        public Gravity Gravity { get { return gravity; } set {
                gravity = value;
                if(uiView.Superview == null)
                {
                    return;
                }
                // Example: superview 320 by 480 and view 100 by 50; Center gives X = 110 and Y =
                // 215, BottomRight gives X = 220 and Y = 430. Odd differences truncate, so 321
                // wide also gives X = 110. Other values, Frame among them, leave X and Y as they
                // are.
                switch (value)
                {
                    case Gravity.TopLeft:
                        X = 0;
                        Y = 0;
                        break;
                    case Gravity.TopCenter:
                        X = ((int)uiView.Superview.Frame.Width - Width) / 2;
                        Y = 0;
                        break;
                    case Gravity.TopRight:
                        X = (int)uiView.Superview.Frame.Width - Width;
                        Y = 0;
                        break;
                    case Gravity.CenterLeft:
                        X = 0;
                        Y = ((int)uiView.Superview.Frame.Height - Height) / 2;
                        break;
                    case Gravity.Center:
                        X = ((int)uiView.Superview.Frame.Width - Width) / 2;
                        Y = ((int)uiView.Superview.Frame.Height - Height) / 2;
                        break;
                    case Gravity.CenterRight:
                        X = (int)uiView.Superview.Frame.Width - Width;
                        Y = ((int)uiView.Superview.Frame.Height - Height) / 2;
                        break;
                    case Gravity.BottomLeft:
                        X = 0;
                        Y = (int)uiView.Superview.Frame.Height - Height;
                        break;
                    case Gravity.BottomCenter:
                        X = ((int)uiView.Superview.Frame.Width - Width) / 2;
                        Y = (int)uiView.Superview.Frame.Height - Height;
                        break;
                    case Gravity.BottomRight:
                        X = (int)uiView.Superview.Frame.Width - Width;
                        Y = (int)uiView.Superview.Frame.Height - Height;
                        break;
                    case Gravity.CenterVertical:
                        Y = ((int)uiView.Superview.Frame.Height - Height) / 2;
                        break;
                    case Gravity.CenterHorizontal:
                        X = ((int)uiView.Superview.Frame.Width - Width) / 2;
                        break;
                    default:
                        break;
                }
            } }
        /// <summary>
        /// Size goes first because the Gravity step reads Width and Height. Setting Radius also
        /// reapplies the background color through refreshCorner and clears the single-corner flag.
        /// Setting Animate replays the stored animation each time Refresh runs.
        /// </summary>
        public virtual void Refresh()
        {
            Width = width;
            Height = height;
            Gravity = gravity;
            Animate = animate;
            Radius = radius;
        }
        /// <summary>
        /// Built from Height and Y, so before attachment it can include the MatchParent marker
        /// rather than a real size.
        /// </summary>
        public int Bottom
        {
            get
            {
                return Height + Y;
            }
        }
        public int Right
        {
            get
            {
                return Width + X;
            }
        }
        public string Name { get; set; }
        /// <summary>
        /// Under a HorizontalScrolViewLayout the layout owns the horizontal position: the getter
        /// reads the real frame and the setter only stores x. In any other case the frame is
        /// written at once, even while detached.
        /// </summary>
        public virtual int X { get { if (Parent != null &&  Parent is HorizontalScrolViewLayout)return (int)uiView.Frame.X; else return x; } set {
                x = value;
                if (Parent != null && Parent is HorizontalScrolViewLayout) return;
                CoreGraphics.CGRect frame = uiView.Frame;
                frame.X = value;
                uiView.Frame = frame;
            } }
        /// <summary>
        /// Same rule on the vertical axis for VerticalScrolViewLayout and VerticalRefreshLayout
        /// parents, which place children by Y.
        /// </summary>
        public virtual int Y { get { if (Parent != null && (Parent is VerticalScrolViewLayout|| Parent is VerticalRefreshLayout)) return (int)uiView.Frame.Y; else return y; } set {
                y = value;
                if (Parent != null && (Parent is VerticalScrolViewLayout || Parent is VerticalRefreshLayout)) return;
                CoreGraphics.CGRect frame = uiView.Frame;
                frame.Y = value;
                uiView.Frame = frame;
            } }
        /// <summary>
        /// Setting Size sets Width and then Height, so a layout parent may run ReLocation for each
        /// of them.
        /// </summary>
        public virtual Size Size { get { return new Size(Width, Height); } set { Width = value.Width; Height = value.Height; } }


        /// <summary>
        /// 触摸事件
        /// </summary>
        internal virtual bool TouchEvent(EventActions eventAction, CoreGraphics.CGPoint point)
        {
            // Example: pressing for 500 ms and releasing sets isUp before the timer thread wakes,
            // so no long press fires and MouseUp is raised. Holding for 1000 ms fires the long
            // press at 800 ms and sets longClicked, and the release then raises no up event at
            // all.
            switch (eventAction)
            {
                case EventActions.Down:
                    isUp = false;
                    longClicked = false;
                    MouseDownEventHandler?.Invoke(this, new MouseEventArgs() { X = (int)point.X, Y = (int)point.Y });
                    // The timer thread starts only when a long-press handler is attached, so views
                    // without one never start a thread.
                    if (MouseLongEventHandler != null)
                    {
                        try
                        {
                            // A timer thread still sleeping from an earlier press is stopped
                            // first, so only the latest press can fire a long press.
                            if (longPressThread != null && longPressThread.IsAlive)
                            {
                                longPressThread.Abort();
                            }
                            longPressThread = new System.Threading.Thread(() =>
                            { //如果想做长按效果，需要在按下的时候开启计时器，记录按下时间
                                System.Threading.Thread.Sleep(800);//设定一个阀值
                                // isUp is set by Up or Cancel on the calling thread; the handler
                                // itself is marshalled back with Application.RunOnMainThread.
                                if (!isUp)
                                {
                                    longClicked = true;
                                    Application.RunOnMainThread(() => {
                                        MouseLongEventHandler(this, new MouseEventArgs() { X = (int)point.X, Y = (int)point.Y });
                                    });

                                }
                            })
                            { IsBackground = true };
                            longPressThread.Start();
                        }
                        catch (Exception)
                        {

                            ;
                        }
                    }
                    break;
                case EventActions.Move:
                    MouseMoveEventHandler?.Invoke(this, new MouseEventArgs() { X = (int)point.X, Y = (int)point.Y });
                    break;
                case EventActions.Up:
                    isUp = true;
                    // Tests the point against the layer's own bounds to choose between MouseUp and
                    // MouseUpOutside.
                    bool contain = uiView.Layer.Contains(point);
                    if (!longClicked)
                    {
                        if (contain)
                        {
                            MouseUpEventHandler?.Invoke(this, new MouseEventArgs() { X = (int)point.X, Y = (int)point.Y });
                        }
                        else
                        {
                            MouseUpOutsideEventHandler?.Invoke(this, new MouseEventArgs() { X = (int)point.X, Y = (int)point.Y });
                        }
                    }
                    break;
                case EventActions.Cancel:
                    // A cancel stops a pending long press but raises no up or up-outside event.
                    isUp = true;
                    break;
                default:
                    break;
            }
            // Always returns false, whatever the action.
            return false;
        }
        /// <summary>
        /// Read by IsCanRefresh and the layout rules in X, Y, Width and Height.
        /// </summary>
        public ViewGroup Parent;
        bool isUp;
        bool longClicked;
        System.Threading.Thread longPressThread;

        public EventHandler<MouseEventArgs> MouseDownEventHandler;
        public EventHandler<MouseEventArgs> MouseMoveEventHandler;
        public EventHandler<MouseEventArgs> MouseUpEventHandler;
        public EventHandler<MouseEventArgs> MouseUpOutsideEventHandler;
        public EventHandler<MouseEventArgs> MouseLongEventHandler;
        /// <summary>
        /// Raised from the Width and Height setters with the new frame size, and only when that
        /// size changed.
        /// </summary>
        public EventHandler<Size> SizeChangeEventHandler;



        uint backgroundColor;
        public virtual uint BackgroundColor { get { return backgroundColor; } set {
                backgroundColor = value;
                // Detached views keep the value only; refreshCorner and RefreshAloneCorner assign
                // BackgroundColor again, so the color reaches the native view on Refresh.
                if (!IsCanRefresh) return;
                // Colors are packed as 0xAARRGGBB. For 0xff323232 every channel is 0x32 and alpha
                // is 255.
                byte red = (byte)(backgroundColor / 256 / 256 % 256);
                byte green = (byte)(backgroundColor / 256 % 256);
                byte blue = (byte)(backgroundColor % 256);
                byte alpha = (byte)(backgroundColor / 256 / 256 / 256 % 256);
                uiView.BackgroundColor = UIKit.UIColor.FromRGBA(red, green, blue, alpha);
            } }
        internal UIKit.UIView RealView
        {
            get {
                return uiView;
            }
        }
        public virtual void BringToFront()
        {
            // Only attached views are reordered; the view then moves among its superview's
            // subviews.
            if (!IsCanRefresh) return;
            uiView.Superview.BringSubviewToFront(uiView);
        }
        public virtual void SendToBack()
        {
            if (!IsCanRefresh) return;
            uiView.Superview.SendSubviewToBack(uiView);
        }
        Dictionary<string, object> tags;
        public object Tag;
        /// <summary>
        /// Removing first makes a duplicate key replace the old value rather than throw from
        /// Dictionary.Add.
        /// </summary>
        public void AddTag(string key, object value)
        {
            if(tags == null)
            {
                tags = new Dictionary<string, object>();
            }
            tags.Remove(key);
            tags.Add(key, value);
        }
        public void RemoveTag(string key)
        {
            if (tags == null) return;
            tags.Remove(key);
        }
        public object GetTagByKey(string key)
        {
            if (tags == null) return null;
            object value;
            // A missing key, like a missing dictionary, yields null, so a stored null and an
            // absent key look the same.
            tags.TryGetValue(key, out value);
            return value;
        }
        public void ClearTag()
        {
            tags?.Clear();
        }
        /// <summary>
        /// Unlike most setters this writes uiView.Hidden at once, attached or not.
        /// </summary>
        public bool Visible { get { return !uiView.Hidden; } set { uiView.Hidden = !value; } }
        public virtual void RemoveFromParent()
        {
            if(Parent == null)
            {
                return;
            }
            // Removing goes through the parent's Remove; a view without Parent is left alone.
            Parent.Remove(this);
        }
        /// <summary>
        /// Duration in seconds of the DownToUp and UpToDown slides only; the flip and rotation
        /// animations use fixed durations.
        /// </summary>
        public float AnimateSpeed = 0.6f;

        Shared.Animate animate = Shared.Animate.None;
        public Animate Animate { get { return animate; }
            set
            {
                animate = value;
                // The animation runs only when attached; Refresh sets Animate again, so the stored
                // animation plays again on each Refresh.
                if (!IsCanRefresh) return;
                CoreGraphics.CGRect frameBefore = RealView.Frame;
                CoreGraphics.CGRect frame = frameBefore;
                switch (animate)
                {
                    case Shared.Animate.DownToUp:
                        // Example: frame Y 100 and height 50; the view jumps to Y 150 and slides
                        // back to 100 over AnimateSpeed seconds after a 0.001 s delay.
                        frame.Y += RealView.Frame.Height;
                        RealView.Frame = frame;
                        UIKit.UIView.AnimateNotify(AnimateSpeed,0.001f, UIKit.UIViewAnimationOptions.CurveLinear, () => {
                            RealView.Frame = frameBefore;
                        },
                        null);
                        break;
                    case Shared.Animate.UpToDown:
                        // Starts one height above (Y 50 in the same example) and slides down to
                        // the original frame.
                        frame.Y -= RealView.Frame.Height;
                        RealView.Frame = frame;
                        UIKit.UIView.AnimateNotify(AnimateSpeed, 0.001f, UIKit.UIViewAnimationOptions.CurveLinear, () =>
                        {
                            RealView.Frame = frameBefore;
                        },
                        null);
                        break;
                    case Shared.Animate.LeftToRight:
                        // The flip is posted from a background task after 1 ms and then run on the
                        // main thread, as a one-second ease-in-out FlipFromLeft transition on
                        // RealView.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(1);
                            Application.RunOnMainThread(() =>
                            {
                                UIKit.UIView.BeginAnimations("");
                                UIKit.UIView.SetAnimationCurve(UIKit.UIViewAnimationCurve.EaseInOut);
                                UIKit.UIView.SetAnimationDuration(1d);
                                UIKit.UIView.SetAnimationTransition(UIKit.UIViewAnimationTransition.FlipFromLeft, RealView, true);
                                UIKit.UIView.CommitAnimations();
                            });
                        });


                        break;
                    case Shared.Animate.RightToLeft:
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(1);
                            Application.RunOnMainThread(() =>
                            {
                                UIKit.UIView.BeginAnimations("");
                                UIKit.UIView.SetAnimationCurve(UIKit.UIViewAnimationCurve.EaseInOut);
                                UIKit.UIView.SetAnimationDuration(1d);
                                UIKit.UIView.SetAnimationTransition(UIKit.UIViewAnimationTransition.FlipFromRight, RealView, true);
                                UIKit.UIView.CommitAnimations();
                            });
                        });

                        break;
                    case Shared.Animate.Rotation:
                        rotation();
                        break;
                    default:
                        break;
                }


            }
        }
        /// <summary>
        /// Turns the view a quarter turn over 4 seconds, linear, and restarts itself on completion
        /// while the view is still attached, so it keeps spinning until it leaves the RootView
        /// tree.
        /// </summary>
        void rotation()
        {
            UIKit.UIView.Animate(4,0, UIKit.UIViewAnimationOptions.CurveLinear, () =>
            {
                RealView.Transform = CoreGraphics.CGAffineTransform.Rotate(RealView.Transform, (float)Math.PI / 2);

            }, () =>
            {
                if(IsCanRefresh)rotation();
            });
        }
        public nfloat Alpha {
            get {
                return uiView.Alpha;
            }
            set {
                uiView.Alpha = value;
            }
        }

        bool IsSetAloneRadius;
        float mAloneRadius;
        float mRadiusId;
        // 定义单个边的圆角
        public void SetCornerWithSameRadius(float mRadius, int mSetID)
        {
            IsSetAloneRadius = true;
            mAloneRadius = mRadius;
            mRadiusId = mSetID;
            RefreshAloneCorner();

        }
        /// <summary>
        /// Unlike refreshCorner this applies even when detached and even with a zero radius, and it
        /// reapplies the background color first.
        /// </summary>
        void RefreshAloneCorner()
        {
            BackgroundColor = backgroundColor;
            uiView.Layer.MasksToBounds = true;
            UIKit.UIRectCorner corner = (UIKit.UIRectCorner)(ulong)mRadiusId;
            // From iOS 11 the layer rounds only the chosen corners by itself; older systems use a
            // shape-layer mask instead.
            if (UIKit.UIDevice.CurrentDevice.CheckSystemVersion(11, 0))
            {
                uiView.Layer.CornerRadius = mAloneRadius;
                // The layer takes a CACornerMask, whose bits match UIRectCorner's: MinXMinY is the
                // top left and MaxXMaxY the bottom right.
                uiView.Layer.MaskedCorners = (CoreAnimation.CACornerMask)corner;
            }
            else
            {
                // The mask path is built from the current Bounds, so it fits the size the view had
                // when this ran.
                UIKit.UIBezierPath cornerRadiusPath = UIKit.UIBezierPath.FromRoundedRect(uiView.Bounds, corner, new CoreGraphics.CGSize(mAloneRadius, mAloneRadius));
                CoreAnimation.CAShapeLayer layer = new CoreAnimation.CAShapeLayer();
                layer.Frame = uiView.Bounds;
                layer.Path = cornerRadiusPath.CGPath;
                uiView.Layer.Mask = layer;
            }
            // The border uses the same 0xAARRGGBB decoding as the background, scaled to the 0-1
            // range that CGColor takes.
            uiView.Layer.BorderWidth = BorderWidth;
            byte red = (byte)(borderColor / 256 / 256 % 256);
            byte green = (byte)(borderColor / 256 % 256);
            byte blue = (byte)(borderColor % 256);
            byte alpha = (byte)(borderColor / 256 / 256 / 256 % 256);
            uiView.Layer.BorderColor = new CoreGraphics.CGColor(red / 255f, green / 255f, blue / 255f, alpha / 255f);
        }

        uint radius;
        public uint Radius
        {
            get
            {
                return radius;
            }
            set
            {
                // Setting Radius clears the single-corner flag that SetCornerWithSameRadius sets.
                IsSetAloneRadius = false;
                radius = value;
                if (!IsCanRefresh) return;
                refreshCorner();
            }
        }
        void refreshCorner()
        {
            BackgroundColor = backgroundColor;
            // With a zero radius only the background is reapplied; corner radius, masking and
            // border already on the layer stay as they were.
            if (Radius == 0) return;
            // MasksToBounds is the same switch as ClipsToBounds, so a later SetViewShadow(true)
            // turns this clipping off.
            uiView.Layer.MasksToBounds = true;
            uiView.Layer.CornerRadius = Radius;
            uiView.Layer.BorderWidth = BorderWidth;
            byte red = (byte)(borderColor / 256 / 256 % 256);
            byte green = (byte)(borderColor / 256 % 256);
            byte blue = (byte)(borderColor % 256);
            byte alpha = (byte)(borderColor / 256 / 256 / 256 % 256);
            uiView.Layer.BorderColor = new CoreGraphics.CGColor(red/255f,green/255f,blue/255f,alpha/255f);
        }
        uint borderWidth;
        public uint BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
                // Routed through Radius, so the border shows only on an attached view with a
                // non-zero Radius; BorderWidth 2 with Radius 0 is stored but not drawn.
                Radius = radius;
            }
        }
        /// <summary>
        /// Opaque light gray by default; setting it goes through Radius like BorderWidth.
        /// </summary>
        uint borderColor = 0xffcccccc;
        public uint BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                Radius = radius;
            }
        }
        public void SetRotation(float mRotation)
        {
            // Degrees above 180 are moved into the negative range: 270 becomes -90, which is the
            // same orientation, and then -π/2 radians. The whole transform is replaced.
            if (mRotation > 180.0f)
            {
                mRotation -= 360.0f;
            }

            CoreGraphics.CGAffineTransform transform = CoreGraphics.CGAffineTransform.MakeRotation((float)(mRotation * Math.PI / 180));
            uiView.Transform = transform;
        }
        /// <summary>
        /// The shadow is drawn outside the bounds, so showing it turns clipping off.
        /// </summary>
        public void SetViewShadow(bool bShow, float mOffsetY = 5)
        {
            if (bShow)
            {
                uiView.Layer.ShadowOffset = new CoreGraphics.CGSize(0, mOffsetY);
                uiView.Layer.ShadowOpacity = 0.5f;
                uiView.Layer.ShadowColor = UIKit.UIColor.Gray.CGColor;
                uiView.ClipsToBounds = false;
            }
            else
            {
                // Hiding only turns clipping back on, which cuts the shadow off; the shadow
                // settings stay on the layer.
                uiView.ClipsToBounds = true;
            }
        }
    }
    public class Size
    {
        public Size(int width,int height)
        {
            Width = width;
            Height = height;
        }
        public int Width { get; set; }
        public int Height { get; set; }
    }
    public class Padding
    {
        /// <summary>
        /// The arguments go in the order top, left, bottom, right.
        /// </summary>
        public Padding(int top, int left, int bottom, int right)
        {
            Top = top;
            Left = left;
            Bottom = bottom;
            Right = right;
        }
        public int Top { get; set; }
        public int Left { get; set; }
        public int Bottom { get; set; }
        public int Right { get; set; }
    }

    public class MouseEventArgs : System.EventArgs
    {
        /// <summary>
        /// Filled from the touch point after truncation to whole numbers.
        /// </summary>
        public float X;
        public float Y;
    }
}
