// Stand-in for iOS's UIKit framework (views, windows, controls, the application and its delegate).
// Views keep real state and compute the geometry the library reads back; the window delivers touches
// as iOS does; drawing renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public partial class UIResponder : NSObject
	{
		public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
		public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
		public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }
		public virtual void TouchesCancelled(NSSet touches, UIEvent evt) { }
		internal static UIResponder firstResponder;
		public virtual bool IsFirstResponder => firstResponder == this;
		public virtual bool BecomeFirstResponder()
		{
			if (firstResponder == this) return true;
			firstResponder?.ResignFirstResponder();
			firstResponder = this;
			return true;
		}
		public virtual bool ResignFirstResponder()
		{
			if (firstResponder == this) firstResponder = null;
			return true;
		}
	}

	[Flags]
	public enum UIViewAutoresizing : ulong { FlexibleLeftMargin = 1, FlexibleWidth = 2, FlexibleRightMargin = 4, FlexibleTopMargin = 8, FlexibleHeight = 16, FlexibleBottomMargin = 32 }
	[Flags]
	public enum UIViewAnimationOptions : ulong { CurveEaseInOut = 0, CurveLinear = 3 << 16 }
	public enum UIViewAnimationCurve { EaseInOut }
	public enum UIViewAnimationTransition { FlipFromLeft, FlipFromRight }
	[Flags]
	public enum UIRectCorner : ulong { TopLeft = 1, TopRight = 2, BottomLeft = 4, BottomRight = 8 }

	public partial class UIView : UIResponder
	{
		CGRect frame;
		CGPoint boundsOrigin;
		readonly List<UIView> subviews = new List<UIView>();
		readonly List<UIGestureRecognizer> gestureRecognizers = new List<UIGestureRecognizer>();

		public UIView() { Layer = new CALayer(this); }
		public UIView(CGRect frame) : this() { Frame = frame; }

		public CALayer Layer { get; }
		public virtual CGRect Frame { get => frame; set => frame = value; }
		public virtual CGRect Bounds
		{
			get => new CGRect(boundsOrigin, frame.Size);
		}
		public CGPoint Center
		{
			get => new CGPoint(frame.GetMidX(), frame.GetMidY());
			set => frame = new CGRect(value.X - frame.Width / 2, value.Y - frame.Height / 2, frame.Width, frame.Height);
		}
		protected CGPoint BoundsOrigin { get => boundsOrigin; set => boundsOrigin = value; }
		public UIView Superview { get; private set; }
		public UIView[] Subviews => subviews.ToArray();
		public bool Hidden { get; set; }
		public nfloat Alpha { get; set; } = 1;
		public nint Tag { get; set; }
		public virtual UIColor BackgroundColor { get; set; }
		public bool UserInteractionEnabled { get; set; } = true;
		public bool ClipsToBounds { get => Layer.MasksToBounds; set => Layer.MasksToBounds = value; }
		/// <summary>
		/// Only stored: Frame, point conversion and HitTest here ignore it, whereas UIKit applies
		/// the transform to all three.
		/// </summary>
		public CGAffineTransform Transform { get; set; } = CGAffineTransform.MakeIdentity();
		/// <summary>
		/// Only stored: a frame change here never resizes or moves subviews, whereas UIKit lays
		/// them out by this mask when the bounds change.
		/// </summary>
		public UIViewAutoresizing AutoresizingMask { get; set; }
		public UIGestureRecognizer[] GestureRecognizers => gestureRecognizers.ToArray();

		public virtual void AddSubview(UIView view)
		{
			// Adding a view to itself is silently ignored here; UIKit raises an exception instead.
			if (view != null && view != this) InsertSubview(view, subviews.Count);
		}
		public void InsertSubview(UIView view, nint atIndex)
		{
			view.Superview?.subviews.Remove(view);
			subviews.Insert(Math.Min((int)atIndex, subviews.Count), view);
			view.Superview = this;
			view.MovedToSuperview();
		}
		public void BringSubviewToFront(UIView view)
		{
			if (subviews.Remove(view)) subviews.Add(view);
		}
		public void SendSubviewToBack(UIView view)
		{
			if (subviews.Remove(view)) subviews.Insert(0, view);
		}
		public void RemoveFromSuperview()
		{
			if (Superview == null) return;
			Superview.subviews.Remove(this);
			Superview = null;
			if (IsFirstResponder) ResignFirstResponder();
			MovedToSuperview();
		}
		public virtual void MovedToSuperview() { }
		public virtual void Draw(CGRect rect) { }
		/// <summary>
		/// Does nothing here, so Draw is never called; UIKit marks the view and calls Draw in the
		/// next drawing cycle.
		/// </summary>
		public void SetNeedsDisplay() { }
		public void AddGestureRecognizer(UIGestureRecognizer recognizer) { gestureRecognizers.Add(recognizer); recognizer.View = this; }

		/// <summary>The point in the window's coordinates: frames and bounds origins (scroll offsets) summed up the chain.</summary>
		CGPoint OriginInWindow()
		{
			nfloat x = 0, y = 0;
			for (var v = this; v != null; v = v.Superview)
			{
				x += -v.boundsOrigin.X;
				y += -v.boundsOrigin.Y;
				if (v.Superview != null || !(v is UIWindow)) { x += v.frame.X; y += v.frame.Y; }
			}
			return new CGPoint(x, y);
		}
		public CGPoint ConvertPointToView(CGPoint point, UIView toView)
		{
			var o = OriginInWindow();
			var w = new CGPoint(point.X + o.X, point.Y + o.Y);
			return toView == null ? w : toView.ConvertPointFromView(w, null);
		}
		public CGPoint ConvertPointFromView(CGPoint point, UIView fromView)
		{
			if (fromView != null) return fromView.ConvertPointToView(point, this);
			var o = OriginInWindow();
			return new CGPoint(point.X - o.X, point.Y - o.Y);
		}
		public CGRect ConvertRectToView(CGRect rect, UIView toView) => new CGRect(ConvertPointToView(rect.Location, toView), rect.Size);

		public virtual bool PointInside(CGPoint point, UIEvent uievent) => Bounds.Contains(point);
		/// <summary>As iOS: hidden, transparent or non-interactive views are skipped; front subviews first.</summary>
		public virtual UIView HitTest(CGPoint point, UIEvent uievent)
		{
			if (Hidden || !UserInteractionEnabled || Alpha < 0.01 || !PointInside(point, uievent)) return null;
			for (int i = subviews.Count - 1; i >= 0; i--)
			{
				var s = subviews[i];
				var hit = s.HitTest(ConvertPointToView(point, s), uievent);
				if (hit != null) return hit;
			}
			return this;
		}

		// Animation: the block's changes apply at once; the completion runs after the duration on a timer thread.
		public static void Animate(double duration, Action animation) => Animate(duration, 0, UIViewAnimationOptions.CurveEaseInOut, animation, null);
		public static void Animate(double duration, Action animation, Action completion) => Animate(duration, 0, UIViewAnimationOptions.CurveEaseInOut, animation, completion);
		public static void Animate(double duration, double delay, UIViewAnimationOptions options, Action animation, Action completion)
			=> AnimateNotify(duration, delay, options, animation, completion == null ? (UICompletionHandler)null : finished => completion());
		public static void AnimateNotify(double duration, Action animation, UICompletionHandler completion) => AnimateNotify(duration, 0, UIViewAnimationOptions.CurveEaseInOut, animation, completion);
		public static void AnimateNotify(double duration, double delay, UIViewAnimationOptions options, Action animation, UICompletionHandler completion)
		{
			animation?.Invoke();
			if (completion == null) return;
			System.Threading.Timer timer = null;
			// The timer fires on a thread-pool thread, whereas UIKit runs the completion on the
			// main thread; the options are ignored here.
			timer = new System.Threading.Timer(_ => { timer.Dispose(); completion(true); }, null, (int)Math.Max(1, (duration + delay) * 1000), System.Threading.Timeout.Infinite);
		}
		/// <summary>
		/// These five calls do nothing here, so changes made between BeginAnimations and
		/// CommitAnimations apply at once, unanimated; UIKit animates them.
		/// </summary>
		public static void BeginAnimations(string animationId) { }
		public static void SetAnimationCurve(UIViewAnimationCurve curve) { }
		public static void SetAnimationDuration(double duration) { }
		public static void SetAnimationTransition(UIViewAnimationTransition transition, UIView forView, bool cache) { }
		public static void CommitAnimations() { }
	}

	public delegate void UICompletionHandler(bool finished);

	public partial class UITouch : NSObject
	{
		public CGPoint WindowPoint { get; internal set; }
		public CGPoint LocationInView(UIView view) => view == null ? WindowPoint : view.ConvertPointFromView(WindowPoint, null);
	}
	public enum UITouchPhase { Began, Moved, Ended, Cancelled }
	public partial class UIEvent : NSObject { }

	public partial class UIWindow : UIView
	{
		public UIWindow(CGRect frame) : base(frame) { }
		UIViewController rootViewController;
		public UIViewController RootViewController
		{
			get => rootViewController;
			set
			{
				rootViewController?.View?.RemoveFromSuperview();
				rootViewController = value;
				if (value == null) return;
				value.View.Frame = Bounds;
				AddSubview(value.View);
			}
		}
		public void MakeKeyAndVisible() { UIApplication.SharedApplication.KeyWindow = this; Hidden = false; }

		UIView touchedView;
		UITouch touch;
		/// <summary>The host's part of a touch: a finger at a point in window coordinates. Began hit-tests
		/// from the window; the rest go to the view hit at Began, as iOS does.</summary>
		public UIView SendTouch(UITouchPhase phase, CGPoint point)
		{
			if (phase == UITouchPhase.Began || touchedView == null)
			{
				touchedView = HitTest(point, new UIEvent());
				touch = new UITouch();
			}
			var view = touchedView;
			if (view == null) return null;
			touch.WindowPoint = point;
			var touches = new NSSet(touch);
			var evt = new UIEvent();
			switch (phase)
			{
				case UITouchPhase.Began: view.TouchesBegan(touches, evt); break;
				case UITouchPhase.Moved: view.TouchesMoved(touches, evt); break;
				case UITouchPhase.Ended: touchedView = null; view.TouchesEnded(touches, evt); break;
				case UITouchPhase.Cancelled: touchedView = null; view.TouchesCancelled(touches, evt); break;
			}
			return view;
		}
		/// <summary>A tap: Began then Ended at one point.</summary>
		public UIView Tap(CGPoint point)
		{
			var view = SendTouch(UITouchPhase.Began, point);
			SendTouch(UITouchPhase.Ended, point);
			return view;
		}
	}

	public partial class UIScreen : NSObject
	{
		public static UIScreen MainScreen { get; } = new UIScreen();
		/// <summary>A phone's screen, 375x667 points, unless the host sets another.</summary>
		public CGRect Bounds { get; set; } = new CGRect(0, 0, 375, 667);
	}

	public enum UIUserInterfaceIdiom { Phone, Pad }
	public partial class UIDevice : NSObject
	{
		public static UIDevice CurrentDevice { get; } = new UIDevice();
		/// <summary>
		/// Fixed here, so CheckSystemVersion always compares against 13.0; UIKit reports the
		/// running system's version.
		/// </summary>
		public string SystemVersion { get; } = "13.0";
		/// <summary>A phone; the host may make the device an iPad.</summary>
		public UIUserInterfaceIdiom UserInterfaceIdiom { get; set; } = UIUserInterfaceIdiom.Phone;
		public bool CheckSystemVersion(int major, int minor)
		{
			var parts = SystemVersion.Split('.').Select(int.Parse).ToArray();
			return parts[0] > major || parts[0] == major && (parts.Length > 1 ? parts[1] : 0) >= minor;
		}
	}

	public enum UIStatusBarStyle { Default, LightContent }
	public enum UIApplicationState { Active, Background }
	[Flags] public enum UIRemoteNotificationType : ulong { Badge = 1, Sound = 2, Alert = 4, NewsstandContentAvailability = 8 }
	[Flags] public enum UIUserNotificationType : ulong { Badge = 1, Sound = 2, Alert = 4 }

	public partial class UIUserNotificationSettings : NSObject
	{
		public UIUserNotificationType Types { get; private set; }
		/// <summary>
		/// The categories are dropped here; UIKit's settings keep them in their Categories
		/// property.
		/// </summary>
		public static UIUserNotificationSettings GetSettingsForTypes(UIUserNotificationType types, NSSet categories) => new UIUserNotificationSettings { Types = types };
	}

	/// <summary>The running app, as iOS holds it. Which URLs can be opened is the host's part (OpenableSchemes).</summary>
	public partial class UIApplication : UIResponder
	{
		public static UIApplication SharedApplication { get; } = new UIApplication();
		public IUIApplicationDelegate Delegate { get; set; }
		public UIWindow KeyWindow { get; set; }
		public UIStatusBarStyle StatusBarStyle { get; set; }
		public UIApplicationState ApplicationState { get; set; } = UIApplicationState.Active;
		public UIUserNotificationSettings CurrentUserNotificationSettings { get; private set; }
		public bool IsRegisteredForRemoteNotifications { get; private set; }
		public readonly List<string> OpenedUrls = new List<string>();
		public readonly HashSet<string> OpenableSchemes = new HashSet<string> { "http", "https" };
		public bool CanOpenUrl(NSUrl url)
		{
			var s = url?.AbsoluteString;
			int i = s?.IndexOf(':') ?? -1;
			return i > 0 && OpenableSchemes.Contains(s.Substring(0, i).ToLowerInvariant());
		}
		public bool OpenUrl(NSUrl url)
		{
			if (!CanOpenUrl(url)) return false;
			OpenedUrls.Add(url.AbsoluteString);
			return true;
		}
		public void RegisterUserNotificationSettings(UIUserNotificationSettings settings) => CurrentUserNotificationSettings = settings;
		public void RegisterForRemoteNotifications() => IsRegisteredForRemoteNotifications = true;
		public void RegisterForRemoteNotificationTypes(UIRemoteNotificationType types) => IsRegisteredForRemoteNotifications = true;
		/// <summary>The push service hands the registered app its device token, as iOS does.</summary>
		public void DeliverDeviceToken(byte[] token)
		{
			if (IsRegisteredForRemoteNotifications) (Delegate as UIApplicationDelegate)?.RegisteredForRemoteNotifications(this, new NSData(token));
		}
	}

	public interface IUIApplicationDelegate { }

	public partial class UIApplicationDelegate : UIResponder, IUIApplicationDelegate
	{
		public virtual UIWindow Window { get; set; }
		public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) => true;
		public virtual void OnActivated(UIApplication application) { }
		public virtual void OnResignActivation(UIApplication application) { }
		public virtual void DidEnterBackground(UIApplication application) { }
		public virtual void WillEnterForeground(UIApplication application) { }
		public virtual void WillTerminate(UIApplication application) { }
		public virtual void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken) { }
	}

	public enum UIModalTransitionStyle { CoverVertical, CrossDissolve }

	public partial class UIViewController : UIResponder
	{
		UIView view;
		public UIView View
		{
			get
			{
				// Created on first access as a plain screen-sized view, with no LoadView step that
				// a subclass could override as in UIKit.
				if (view == null) { view = new UIView(UIScreen.MainScreen.Bounds); ViewDidLoad(); }
				return view;
			}
		}
		public virtual void ViewDidLoad() { }
		public string Title { get; set; }
		public UIModalTransitionStyle ModalTransitionStyle { get; set; }
		public UIViewController PresentedViewController { get; private set; }
		public UIViewController PresentingViewController { get; private set; }
		public UINavigationController NavigationController { get; internal set; }
		/// <summary>
		/// Only links the two controllers and runs the completion at once; the presented view is
		/// never added to the window, whereas UIKit puts it on screen and calls the completion
		/// after the transition.
		/// </summary>
		public virtual void PresentViewController(UIViewController controller, bool animated, Action completion)
		{
			PresentedViewController = controller;
			controller.PresentingViewController = this;
			controller.View.Frame = UIScreen.MainScreen.Bounds;
			completion?.Invoke();
		}
		public void PresentModalViewController(UIViewController controller, bool animated) => PresentViewController(controller, animated, null);
		public virtual void DismissViewController(bool animated, Action completion)
		{
			var presenter = PresentingViewController ?? this;
			var presented = presenter.PresentedViewController;
			if (presented != null) { presented.PresentingViewController = null; presenter.PresentedViewController = null; }
			completion?.Invoke();
		}
		public void DismissModalViewController(bool animated) => DismissViewController(animated, null);
	}

	public partial class UINavigationController : UIViewController
	{
		readonly List<UIViewController> stack = new List<UIViewController>();
		public UINavigationController() { }
		public UINavigationController(UIViewController root) { PushViewController(root, false); }
		public UIViewController TopViewController => stack.LastOrDefault();
		public UIViewController VisibleViewController => PresentedViewController ?? TopViewController;
		public virtual void PushViewController(UIViewController controller, bool animated) { stack.Add(controller); controller.NavigationController = this; }
	}

	public partial class UITabBarController : UIViewController
	{
		/// <summary>
		/// Getter only and always null here; in UIKit it returns the selected tab's controller and
		/// can be set.
		/// </summary>
		public UIViewController SelectedViewController { get; }
	}
}
