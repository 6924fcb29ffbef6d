// Stand-in for UIKit's colours, fonts, images and controls (buttons, labels, text input, scroll views,
// sliders, pickers, gesture recognizers). Each keeps its state; the keyboard's and finger's parts are
// calls a host makes (typing, Return, a picker's wheels turned by Choose, a gesture reaching a state), and
// the control then does what iOS does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public partial class UIColor : NSObject
	{
		readonly nfloat r, g, b, a;
		public UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { r = red; g = green; b = blue; a = alpha; }
		public static UIColor FromRGBA(byte red, byte green, byte blue, byte alpha) => new UIColor(red / 255f, green / 255f, blue / 255f, alpha / 255f);
		public static UIColor FromRGBA(nfloat red, nfloat green, nfloat blue, nfloat alpha) => new UIColor(red, green, blue, alpha);
		public static UIColor FromRGBA(int red, int green, int blue, int alpha) => FromRGBA((byte)red, (byte)green, (byte)blue, (byte)alpha);
		public static UIColor Clear => new UIColor(0, 0, 0, 0);
		public static UIColor White => new UIColor(1, 1, 1, 1);
		public static UIColor Black => new UIColor(0, 0, 0, 1);
		public static UIColor Gray => new UIColor(0.5f, 0.5f, 0.5f, 1);
		public static UIColor LightGray => new UIColor(2 / 3f, 2 / 3f, 2 / 3f, 1);
		public static UIColor Red => new UIColor(1, 0, 0, 1);
		public static UIColor Blue => new UIColor(0, 0, 1, 1);
		public static UIColor Green => new UIColor(0, 1, 0, 1);
		public CGColor CGColor => new CGColor(r, g, b, a);
		public void GetRGBA(out nfloat red, out nfloat green, out nfloat blue, out nfloat alpha) { red = r; green = g; blue = b; alpha = a; }
		/// <summary>Makes the colour the current context's fill and stroke; drawing renders nothing.</summary>
		public void SetColor() => UIGraphics.GetCurrentContext()?.SetFillColor(CGColor);
		public override bool Equals(object obj) => obj is UIColor c && c.r == r && c.g == g && c.b == b && c.a == a;
		public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
		public override string ToString() => $"UIColor({(int)Math.Round(r * 255)},{(int)Math.Round(g * 255)},{(int)Math.Round(b * 255)},{(int)Math.Round(a * 255)})";
	}

	public partial class UIFont : NSObject
	{
		UIFont(string name, nfloat size) { Name = name; PointSize = size; }
		public string Name { get; }
		public nfloat PointSize { get; }
		public static UIFont SystemFontOfSize(nfloat size) => new UIFont(".SFUI-Regular", size);
		public static UIFont FromName(string name, nfloat size) => name == null ? null : new UIFont(name, size);
		public UIFont WithSize(nfloat size) => new UIFont(Name, size);
	}

	public static class UIStringDrawing
	{
		/// <summary>A plain estimate: each character is as wide as 0.6 of the font size (a CJK one, a whole size).</summary>
		public static CGSize StringSize(this string text, UIFont font)
		{
			var size = font?.PointSize ?? 17;
			double w = 0;
			foreach (var c in text ?? "") w += c > 0x2E80 ? size : size * 0.6;
			return new CGSize(Math.Ceiling(w), Math.Ceiling((double)(size * 1.2f)));
		}
	}

	public enum UITextAlignment { Left, Center, Right }
	public enum UILineBreakMode { TailTruncation, MiddleTruncation }
	public enum UIControlContentHorizontalAlignment { Center, Left, Right }
	public enum UIControlContentVerticalAlignment { Center, Top, Bottom }
	[Flags] public enum UIControlState : ulong { Normal = 0, Disabled = 2 }
	public enum UIKeyboardType { Default, NumberPad }
	public enum UITextContentType { Password }

	public struct UIEdgeInsets
	{
		public nfloat Top, Left, Bottom, Right;
		public UIEdgeInsets(nfloat top, nfloat left, nfloat bottom, nfloat right) { Top = top; Left = left; Bottom = bottom; Right = right; }
		public static readonly UIEdgeInsets Zero;
	}

	public partial class UILabel : UIView
	{
		// As iOS: labels and image views take no touches unless asked to.
		public UILabel() { UserInteractionEnabled = false; }
		public UILabel(CGRect frame) : base(frame) { UserInteractionEnabled = false; }
		public virtual string Text { get; set; }
		public UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
		public UIColor TextColor { get; set; } = UIColor.Black;
		public UITextAlignment TextAlignment { get; set; }
		public nint Lines { get; set; } = 1;
		public UILineBreakMode LineBreakMode { get; set; } = UILineBreakMode.TailTruncation;
	}

	public partial class UIControl : UIView
	{
		public UIControl() { }
		public UIControl(CGRect frame) : base(frame) { }
		public virtual bool Enabled { get; set; } = true;
		public UIControlContentHorizontalAlignment HorizontalAlignment { get; set; }
		public UIControlContentVerticalAlignment VerticalAlignment { get; set; }
		public event EventHandler TouchUpInside;
		public event EventHandler EditingChanged;
		public event EventHandler EditingDidBegin;
		public event EventHandler EditingDidEnd;
		/// <summary>Raises the control's event as UIKit does when the user acts on it.</summary>
		public void SendActionForControlEvents(UIControlEvent events)
		{
			if (events.HasFlag(UIControlEvent.TouchUpInside)) TouchUpInside?.Invoke(this, EventArgs.Empty);
			if (events.HasFlag(UIControlEvent.EditingChanged)) EditingChanged?.Invoke(this, EventArgs.Empty);
			if (events.HasFlag(UIControlEvent.EditingDidBegin)) EditingDidBegin?.Invoke(this, EventArgs.Empty);
			if (events.HasFlag(UIControlEvent.EditingDidEnd)) EditingDidEnd?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>A control tracks a touch itself: down inside, up inside raises TouchUpInside.</summary>
		public override void TouchesEnded(NSSet touches, UIEvent evt)
		{
			if (Enabled && touches.AnyObject is UITouch t && PointInside(t.LocationInView(this), evt)) TouchUpInside?.Invoke(this, EventArgs.Empty);
		}
	}

	[Flags]
	public enum UIControlEvent : ulong { TouchUpInside = 1 << 6, ValueChanged = 1 << 12, EditingDidBegin = 1 << 16, EditingChanged = 1 << 17, EditingDidEnd = 1 << 18 }

	public partial class UIButton : UIControl
	{
		public UIButton() { TitleLabel = new UILabel(); }
		public UIButton(CGRect frame) : base(frame) { TitleLabel = new UILabel(); }
		public virtual UILabel TitleLabel { get; }
		public virtual UILineBreakMode LineBreakMode { get => TitleLabel.LineBreakMode; set => TitleLabel.LineBreakMode = value; }
		public UIEdgeInsets ContentEdgeInsets { get; set; }
		/// <summary>The library gives each title, colour and background image for one state only, so the button keeps one of each.</summary>
		public void SetTitle(string title, UIControlState forState) => CurrentTitle = title;
		public string Title(UIControlState state) => CurrentTitle;
		public string CurrentTitle { get; private set; }
		public void SetTitleColor(UIColor color, UIControlState forState) => CurrentTitleColor = color;
		public UIColor CurrentTitleColor { get; private set; } = UIColor.White;
		public void SetBackgroundImage(UIImage image, UIControlState forState) => CurrentBackgroundImage = image;
		public UIImage CurrentBackgroundImage { get; private set; }
		public UIFont Font { get => TitleLabel.Font; set => TitleLabel.Font = value; }
	}

	public partial class UIImageView : UIView
	{
		public UIImageView() { UserInteractionEnabled = false; }
		public virtual UIImage Image { get; set; }
	}

	/// <summary>Finds and calls the method a delegate exports for an Objective-C selector, as the runtime does.</summary>
	static class Selectors
	{
		public static bool TryInvoke(object target, string selector, object[] args, out object result)
		{
			result = null;
			if (target == null) return false;
			foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.GetCustomAttributes(typeof(ExportAttribute), true).OfType<ExportAttribute>().Any(e => e.Selector == selector))
				{
					result = m.Invoke(target, args);
					return true;
				}
			}
			return false;
		}
	}

	public interface IUITextFieldDelegate { }
	public interface IUITextViewDelegate { }

	/// <summary>A text field. The keyboard's part: Type, DeleteBackward, PressReturn; focus through Become/ResignFirstResponder.</summary>
	public partial class UITextField : UIControl
	{
		public UITextField() { }
		public virtual string Text { get; set; } = "";
		/// <summary>As in UIKit, the placeholder is the attributed placeholder's text.</summary>
		public string Placeholder => AttributedPlaceholder?.Value;
		public NSAttributedString AttributedPlaceholder { get; set; }
		public UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
		public UIColor TextColor { get; set; } = UIColor.Black;
		public UITextAlignment TextAlignment { get; set; }
		public bool SecureTextEntry { get; set; }
		public UIKeyboardType KeyboardType { get; set; }
		public void SetTextContentType(UITextContentType type) { }
		public UIImage Background { get; set; }
		public IUITextFieldDelegate Delegate { get; set; }
		public override bool BecomeFirstResponder()
		{
			if (IsFirstResponder || !Enabled) return IsFirstResponder;
			base.BecomeFirstResponder();
			SendActionForControlEvents(UIControlEvent.EditingDidBegin);
			return true;
		}
		public override bool ResignFirstResponder()
		{
			if (!IsFirstResponder) return true;
			base.ResignFirstResponder();
			SendActionForControlEvents(UIControlEvent.EditingDidEnd);
			return true;
		}
		/// <summary>The keyboard types text at the end of the field.</summary>
		public void InsertText(string text) { Text = (Text ?? "") + text; SendActionForControlEvents(UIControlEvent.EditingChanged); }
		/// <summary>The keyboard's delete key.</summary>
		public virtual void DeleteBackward()
		{
			if (string.IsNullOrEmpty(Text)) return;
			Text = Text.Substring(0, Text.Length - 1);
			SendActionForControlEvents(UIControlEvent.EditingChanged);
		}
		/// <summary>The keyboard's Return key: the delegate's textFieldShouldReturn: is asked.</summary>
		public bool PressReturn() => Selectors.TryInvoke(Delegate, "textFieldShouldReturn:", new object[] { this }, out var r) && (bool)r;
	}

	public partial class UITextView : UIView
	{
		public UITextView() { }
		public virtual string Text { get; set; } = "";
		public UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
		public UIColor TextColor { get; set; } = UIColor.Black;
		public UITextAlignment TextAlignment { get; set; }
		public bool SecureTextEntry { get; set; }
		public void SetTextContentType(UITextContentType type) { }
		public IUITextViewDelegate Delegate { get; set; }
		void Tell(string selector) => Selectors.TryInvoke(Delegate, selector, new object[] { this }, out _);
		public override bool BecomeFirstResponder()
		{
			if (IsFirstResponder) return true;
			base.BecomeFirstResponder();
			Tell("textViewDidBeginEditing:");
			return true;
		}
		public override bool ResignFirstResponder()
		{
			if (!IsFirstResponder) return true;
			base.ResignFirstResponder();
			Tell("textViewDidEndEditing:");
			return true;
		}
		/// <summary>The keyboard types text at the end (Return is "\n"): the delegate is asked textView:shouldChangeTextInRange:replacementText:
		/// first, and if it allows, the text goes in and it hears textViewDidChange:.</summary>
		public void InsertText(string text)
		{
			if (Selectors.TryInvoke(Delegate, "textView:shouldChangeTextInRange:replacementText:", new object[] { this, new NSRange((Text ?? "").Length, 0), text }, out var allowed) && !(bool)allowed) return;
			Text = (Text ?? "") + text;
			Tell("textViewDidChange:");
		}
		public virtual void DeleteBackward()
		{
			if (string.IsNullOrEmpty(Text)) return;
			Text = Text.Substring(0, Text.Length - 1);
			Tell("textViewDidChange:");
		}
	}

	/// <summary>A scroll view: the content offset is the bounds' origin, so subviews move under it.
	/// The finger's part of a drag is Drag(offset), which moves the offset and raises UIKit's events.</summary>
	public partial class UIScrollView : UIView
	{
		public UIScrollView() { }
		public UIScrollView(CGRect frame) : base(frame) { }
		public CGSize ContentSize { get; set; }
		public CGPoint ContentOffset
		{
			get => BoundsOrigin;
			set { BoundsOrigin = value; Scrolled?.Invoke(this, EventArgs.Empty); }
		}
		public UIEdgeInsets ContentInset { get; set; }
		public bool ScrollEnabled { get; set; } = true;
		public bool PagingEnabled { get; set; }
		public bool Bounces { get; set; } = true;
		public bool ShowsHorizontalScrollIndicator { get; set; } = true;
		public bool ShowsVerticalScrollIndicator { get; set; } = true;
		public bool Dragging { get; private set; }
		public bool Decelerating { get; private set; }
		public event EventHandler Scrolled;
		public event EventHandler DraggingStarted;
		public event EventHandler<DraggingEventArgs> DraggingEnded;
		public event EventHandler DecelerationStarted;
		public event EventHandler DecelerationEnded;
		public event EventHandler ScrollAnimationEnded;
		public void SetContentOffset(CGPoint contentOffset, bool animated)
		{
			// As UIKit: an animated scroll that moves reports its end after the animation, not at once.
			if (animated && contentOffset != ContentOffset)
				AnimateNotify(0.3, () => ContentOffset = contentOffset, _ => ScrollAnimationEnded?.Invoke(this, EventArgs.Empty));
			else ContentOffset = contentOffset;
		}
		public void ScrollRectToVisible(CGRect rect, bool animated)
		{
			var o = ContentOffset;
			nfloat x = o.X, y = o.Y;
			if (rect.Right > x + Frame.Width) x = rect.Right - Frame.Width;
			if (rect.X < x) x = rect.X;
			if (rect.Bottom > y + Frame.Height) y = rect.Bottom - Frame.Height;
			if (rect.Y < y) y = rect.Y;
			SetContentOffset(new CGPoint(x, y), animated);
		}
		/// <summary>The finger's part of a drag: the offset follows the finger through the given offsets;
		/// on release with decelerate the scroll view settles (on a page when paging) and reports it.</summary>
		public void Drag(CGPoint[] offsets, bool decelerate)
		{
			if (!ScrollEnabled) return;
			Dragging = true;
			DraggingStarted?.Invoke(this, EventArgs.Empty);
			foreach (var o in offsets) ContentOffset = o;
			Dragging = false;
			DraggingEnded?.Invoke(this, new DraggingEventArgs(decelerate));
			if (!decelerate) return;
			Decelerating = true;
			DecelerationStarted?.Invoke(this, EventArgs.Empty);
			if (PagingEnabled && Frame.Width > 0 && Frame.Height > 0)
			{
				var last = ContentOffset;
				ContentOffset = new CGPoint(Math.Round(last.X / Frame.Width) * Frame.Width, Math.Round(last.Y / Frame.Height) * Frame.Height);
			}
			Decelerating = false;
			DecelerationEnded?.Invoke(this, EventArgs.Empty);
		}
	}

	public class DraggingEventArgs : EventArgs
	{
		public DraggingEventArgs(bool decelerate) { Decelerate = decelerate; }
		public bool Decelerate { get; }
	}

	public partial class UIPageControl : UIControl
	{
		public UIPageControl() { }
		public nint Pages { get; set; }
		public nint CurrentPage { get; set; }
	}

	public partial class UISlider : UIControl
	{
		float value;
		public UISlider() { }
		public UISlider(CGRect frame) : base(frame) { }
		public float MaxValue { get; set; } = 1;
		public float Value { get => value; set => this.value = Math.Max(0, Math.Min(MaxValue, value)); }
		public void SetValue(float value, bool animated) => Value = value;
		public UIColor MinimumTrackTintColor { get; set; }
		public UIColor MaximumTrackTintColor { get; set; }
		public void SetThumbImage(UIImage image, UIControlState forState) { }
	}

	public enum UIDatePickerMode { Time, Date, DateAndTime, CountDownTimer }
	public partial class UIDatePicker : UIControl
	{
		public UIDatePicker() { }
		public UIDatePicker(CGRect frame) : base(frame) { }
		public UIDatePickerMode Mode { get; set; } = UIDatePickerMode.DateAndTime;
		public NSDate Date { get; set; } = NSDate.Now;
		/// <summary>The finger turns the wheels to a date: the date changes and ValueChanged fires.</summary>
		public void Choose(NSDate date) { Date = date; SendActionForControlEvents(UIControlEvent.ValueChanged); }
	}

	/// <summary>A picker's data source and delegate in one, as Xamarin.iOS has it.</summary>
	public abstract partial class UIPickerViewModel : NSObject
	{
		public abstract nint GetComponentCount(UIPickerView pickerView);
		public abstract nint GetRowsInComponent(UIPickerView pickerView, nint component);
		public virtual void Selected(UIPickerView pickerView, nint row, nint component) { }
	}
	public partial class UIPickerView : UIView
	{
		readonly Dictionary<nint, nint> selectedRows = new Dictionary<nint, nint>();
		public UIPickerViewModel Model { get; set; }
		public void Select(nint row, nint component, bool animated) => selectedRows[component] = row;
		public nint SelectedRowInComponent(nint component) => selectedRows.TryGetValue(component, out var row) ? row : 0;
		/// <summary>The finger turns a wheel to one of its rows: the row is selected and the model's Selected is told.</summary>
		public void Choose(nint row, nint component)
		{
			if (component < 0 || component >= Model.GetComponentCount(this) || row < 0 || row >= Model.GetRowsInComponent(this, component)) return;
			Select(row, component, true);
			Model.Selected(this, row, component);
		}
	}

	public enum UIActivityIndicatorViewStyle { WhiteLarge, Gray }
	public partial class UIActivityIndicatorView : UIView
	{
		public UIActivityIndicatorView(UIActivityIndicatorViewStyle style) { ActivityIndicatorViewStyle = style; }
		public UIActivityIndicatorViewStyle ActivityIndicatorViewStyle { get; set; }
		public UIColor Color { get; set; }
		public void StartAnimating() { }
		public void StopAnimating() { }
	}

	public enum UIGestureRecognizerState { Possible, Began, Changed, Ended, Cancelled }

	/// <summary>A gesture recognizer. The finger's part is Recognize(state, point): the recognizer reaches
	/// that state at a point of its view and fires its action, as UIKit does.</summary>
	public partial class UIGestureRecognizer : NSObject
	{
		readonly Action<UIGestureRecognizer> action;
		protected UIGestureRecognizer(Action<UIGestureRecognizer> action) { this.action = action; }
		public UIView View { get; internal set; }
		public UIGestureRecognizerState State { get; private set; }
		CGPoint location;
		public CGPoint LocationInView(UIView view) => View == null ? location : View.ConvertPointToView(location, view);
		public void Recognize(UIGestureRecognizerState state, CGPoint pointInView)
		{
			State = state;
			location = pointInView;
			action?.Invoke(this);
		}
	}

	public partial class UITapGestureRecognizer : UIGestureRecognizer
	{
		public UITapGestureRecognizer(Action action) : base(_ => action()) { }
	}

	public partial class UILongPressGestureRecognizer : UIGestureRecognizer
	{
		public UILongPressGestureRecognizer(Action<UILongPressGestureRecognizer> action) : base(g => action((UILongPressGestureRecognizer)g)) { }
		public double MinimumPressDuration { get; set; } = 0.5;
	}

	public partial class UIBezierPath : NSObject
	{
		public CGPath CGPath { get; } = new CGPath();
		public static UIBezierPath FromRoundedRect(CGRect rect, UIRectCorner corners, CGSize radii) => new UIBezierPath();
		public static UIBezierPath FromRoundedRect(CGRect rect, nfloat cornerRadius) => new UIBezierPath();
		public void AddClip() { }
	}
}
