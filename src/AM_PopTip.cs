using System;
using System.Drawing;

using Foundation;
using ObjCRuntime;
using UIKit;

using CoreGraphics;

namespace Shared {
	
	
	// @interface AMPopTip : UIView
	[BaseType (typeof(UIView))]
	interface AMPopTip
	{
		/// <summary>
		/// Factory bound as a static selector, so it is called on the class and returns a fresh
		/// tip; it does not hand back a shared instance.
		/// </summary>
		[Static, Export ("popTip")]
		AMPopTip PopTip ();

		/// <summary>
		/// Overloads differ only by the trailing duration argument; the generator maps each Export
		/// selector to a distinct Objective-C message, so both selectors must exist on the native
		/// class.
		/// </summary>
		[Export ("showText:direction:maxWidth:inView:fromFrame:")]
		void ShowText (string text, AMPopTipDirection direction, nfloat maxWidth, UIView view, CGRect frame);

		/// <summary>
		/// The duration is passed as a double in seconds, matching CFTimeInterval on the native
		/// side.
		/// </summary>
		[Export ("showText:direction:maxWidth:inView:fromFrame:duration:")]
		void ShowText (string text, AMPopTipDirection direction, nfloat maxWidth, UIView view, CGRect frame, double interval);

		/// <summary>
		/// Takes an NSAttributedString rather than a C# string so font and colour runs reach the
		/// native label unchanged.
		/// </summary>
		[Export ("showAttributedText:direction:maxWidth:inView:fromFrame:")]
		void ShowAttributedText (NSAttributedString text, AMPopTipDirection direction, nfloat maxWidth, UIView view, CGRect frame);

		/// <summary>
		/// Same as the text overload with a duration; maxWidth still bounds the laid-out text
		/// width.
		/// </summary>
		[Export ("showAttributedText:direction:maxWidth:inView:fromFrame:duration:")]
		void ShowAttributedText (NSAttributedString text, AMPopTipDirection direction, nfloat maxWidth, UIView view, CGRect frame, double interval);

		/// <summary>
		/// No maxWidth here: the custom view's own frame decides the size of the tip.
		/// </summary>
		[Export ("showCustomView:direction:inView:fromFrame:")]
		void ShowCustomView (UIView customView, AMPopTipDirection direction, UIView view, CGRect frame);

		/// <summary>
		/// Selector name must match the native header exactly, including the trailing colon for
		/// each argument, or the call fails at run time.
		/// </summary>
		[Export ("showCustomView:direction:inView:fromFrame:duration:")]
		void ShowCustomView (UIView customView, AMPopTipDirection direction, UIView view, CGRect frame, double interval);

		/// <summary>
		/// Ends the tip shown by any of the show calls above.
		/// </summary>
		[Export ("hide")]
		void Hide ();

		/// <summary>
		/// Takes a plain string only; there is no attributed variant bound here.
		/// </summary>
		[Export ("updateText:")]
		void UpdateText (string text);

		/// <summary>
		/// Starts the repeating attention animation chosen by ActionAnimation, using the action
		/// timing and offset properties below.
		/// </summary>
		[Export ("startActionAnimation")]
		void StartActionAnimation ();

		/// <summary>
		/// Pairs with StartActionAnimation; call it before dropping a tip whose attention animation
		/// is running.
		/// </summary>
		[Export ("stopActionAnimation")]
		void StopActionAnimation ();

		// @property (strong, nonatomic) UIColor * borderColor;
		[Export ("borderColor", ArgumentSemantic.Retain)]
		UIColor BorderColor { get; set; }

		// @property (assign, nonatomic) CGFloat borderWidth;
		[Export ("borderWidth")]
		nfloat BorderWidth { get; set; }

		// @property (strong, nonatomic) UIColor * popoverColor;
		[Export ("popoverColor", ArgumentSemantic.Retain)]
		UIColor PopoverColor { get; set; }

		// @property (assign, nonatomic) CGFloat radius;
		[Export ("radius")]
		nfloat Radius { get; set; }

		// @property (assign, nonatomic) CGFloat padding;
		[Export ("padding")]
		nfloat Padding { get; set; }

		// @property (strong, nonatomic) UIFont * font;
		[Export ("font", ArgumentSemantic.Retain)]
		UIFont Font { get; set; }

		// @property (strong, nonatomic) UIColor * textColor;
		[Export ("textColor", ArgumentSemantic.Retain)]
		UIColor TextColor { get; set; }

		// @property (assign, nonatomic) NSTextAlignment textAlignment;
		[Export ("textAlignment", ArgumentSemantic.Assign)]
		UITextAlignment TextAlignment { get; set; }

		// @property (readonly, assign, nonatomic) AMPopTipDirection direction;
		[Export ("direction", ArgumentSemantic.Assign)]
		AMPopTipDirection Direction { get; }

		// @property (assign, nonatomic) CGSize arrowSize;
		[Export ("arrowSize", ArgumentSemantic.Assign)]
		CGSize ArrowSize { get; set; }

		// @property (assign, nonatomic) CGFloat offset;
		[Export ("offset")]
		nfloat Offset { get; set; }

		// @property (assign, nonatomic) CGFloat edgeMargin;
		[Export ("edgeMargin")]
		nfloat EdgeMargin { get; set; }

		// @property (assign, nonatomic, getter = isRounded) BOOL rounded;
		[Export ("rounded")]
		bool Rounded { [Bind ("isRounded")] get; set; }

		// @property (assign, nonatomic) UIEdgeInsets edgeInsets;
		[Export ("edgeInsets", ArgumentSemantic.Assign)]
		UIEdgeInsets EdgeInsets { get; set; }

		// @property (assign, nonatomic) AMPopTipEntranceAnimation entranceAnimation;
		[Export ("entranceAnimation", ArgumentSemantic.Assign)]
		AMPopTipEntranceAnimation EntranceAnimation { get; set; }

		// @property (copy, nonatomic) AMPopTipEntranceAnimationBlock entranceAnimationHandler;
		[Export ("entranceAnimationHandler", ArgumentSemantic.Copy)]
		unsafe Action<Action> EntranceAnimationHandler { get; set; }

		// @property (assign, nonatomic) AMPopTipActionAnimation actionAnimation;
		[Export ("actionAnimation", ArgumentSemantic.Assign)]
		AMPopTipActionAnimation ActionAnimation { get; set; }

		// @property (assign, nonatomic) CGFloat actionFloatOffset;
		[Export ("actionFloatOffset")]
		nfloat ActionFloatOffset { get; set; }

		// @property (assign, nonatomic) CGFloat actionPulseOffset;
		[Export ("actionPulseOffset")]
		nfloat ActionPulseOffset { get; set; }

		// @property (assign, nonatomic) CGFloat actionBounceOffset;
		[Export ("actionBounceOffset")]
		nfloat ActionBounceOffset { get; set; }

		// @property (assign, nonatomic) CFTimeInterval delayIn;
		[Export ("delayIn")]
		double DelayIn { get; set; }

		// @property (assign, nonatomic) CFTimeInterval delayOut;
		[Export ("delayOut")]
		double DelayOut { get; set; }

		// @property (assign, nonatomic) CFTimeInterval animationIn;
		[Export ("animationIn")]
		double AnimationIn { get; set; }

		// @property (assign, nonatomic) CFTimeInterval animationOut;
		[Export ("animationOut")]
		double AnimationOut { get; set; }

		// @property (assign, nonatomic) CFTimeInterval actionDelayIn;
		[Export ("actionDelayIn")]
		double ActionDelayIn { get; set; }

		// @property (assign, nonatomic) CFTimeInterval actionDelayOut;
		[Export ("actionDelayOut")]
		double ActionDelayOut { get; set; }

		// @property (assign, nonatomic) CFTimeInterval actionAnimationIn;
		[Export ("actionAnimationIn")]
		double ActionAnimationIn { get; set; }

		// @property (assign, nonatomic) CFTimeInterval actionAnimationOut;
		[Export ("actionAnimationOut")]
		double ActionAnimationOut { get; set; }

		// @property (assign, nonatomic) BOOL shouldDismissOnTap;
		[Export ("shouldDismissOnTap")]
		bool ShouldDismissOnTap { get; set; }

		// @property (assign, nonatomic) BOOL shouldDismissOnTapOutside;
		[Export ("shouldDismissOnTapOutside")]
		bool ShouldDismissOnTapOutside { get; set; }

		// @property (assign, nonatomic) BOOL shouldDismissOnSwipeOutside;
		[Export ("shouldDismissOnSwipeOutside")]
		bool ShouldDismissOnSwipeOutside { get; set; }

		// @property (assign, nonatomic) UISwipeGestureRecognizerDirection swipeRemoveGestureDirection;
		[Export ("swipeRemoveGestureDirection", ArgumentSemantic.Assign)]
		UISwipeGestureRecognizerDirection SwipeRemoveGestureDirection { get; set; }

		// @property (copy, nonatomic) AMPopTipActionBlock tapHandler;
		[Export ("tapHandler", ArgumentSemantic.Copy)]
		unsafe Action TapHandler { get; set; }

		// @property (copy, nonatomic) AMPopTipActionBlock dismissHandler;
		[Export ("dismissHandler", ArgumentSemantic.Copy)]
		unsafe Action DismissHandler { get; set; }

		// @property (copy, nonatomic) AMPopTipActionBlock appearHandler;
		[Export ("appearHandler", ArgumentSemantic.Copy)]
		unsafe Action AppearHandler { get; set; }

		// @property (readonly, assign, nonatomic) BOOL isVisible;
		[Export ("isVisible")]
		bool IsVisible { get; }

		// @property (readonly, assign, nonatomic) BOOL isAnimating;
		[Export ("isAnimating")]
		bool IsAnimating { get; }

		// @property (readonly, weak, nonatomic) UIView * containerView;
		[Export ("containerView", ArgumentSemantic.Weak)]
		UIView ContainerView { get; }

		// @property (readonly, assign, nonatomic) CGPoint arrowPosition;
		[Export ("arrowPosition")]
		CGPoint ArrowPosition { get; }

		// @property (assign, nonatomic) CGRect fromFrame;
		[Export ("fromFrame", ArgumentSemantic.Assign)]
		CGRect FromFrame { get; set; }
	}
}
