/*
 * Wraps a native multi-line text view with a placeholder label laid over it, and exposes text,
 * colors, focus, selection background and alignment as properties. The nested text view is its own
 * delegate, and it forwards edit, return, focus and delete callbacks to the outer view's Action
 * fields and raw touches to TouchEvent. Colors arrive as packed 32-bit values and are split into
 * alpha, red, green and blue bytes before reaching UIKit. The placeholder is hidden whenever there
 * is text, both while typing and when text is set in code.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

namespace Shared
{
    public class EditTextView : View
    {
        /// <summary>
        /// Invoked with Focus true when editing begins and false when it ends.
        /// </summary>
        public Action<View,FocusEventArgs> FoucsChanged;
        /// <summary>
        /// The native view is kept in the base uiView field; this property casts it back.
        /// </summary>
        MyEditTextView iosUITextView { get { return uiView as MyEditTextView; } set { uiView = value; } }
        public float TextSize
        {
            get { return (float)iosUITextView.Font.PointSize; }
            set
            {
                // Text and placeholder get the same system font size.
                iosUITextView.Font = UIFont.SystemFontOfSize(value);
                iosUITextView.placeholderUILabel.Font = UIFont.SystemFontOfSize(value);
            }
        }
        public bool IsFirstResponder
        {
            get { return iosUITextView.IsFirstResponder; }
            set { if (value) iosUITextView.BecomeFirstResponder(); else iosUITextView.ResignFirstResponder(); }
        }
        private int textID;
        public int TextID
        {
           
            get { return textID; }
            // Loads the localized string for the ID and assigns it through Text, which also
            // updates the placeholder and raises TextChangeEventHandler.
            set {
                textID = value;
                Text = Language.StringByID(TextID);
            }
        }
        /// <summary>
        /// Always reports enabled; assignments are ignored.
        /// </summary>
        public override bool Enable { get { return true; }set { } }
        /// <summary>
        /// Starts as a single space; the label itself only gets text once PlaceholderText is
        /// assigned.
        /// </summary>
        private string _placeholderText = " ";
        public string PlaceholderText
        {
            get { return _placeholderText; }
            set {
                _placeholderText = value;
                iosUITextView.placeholderUILabel.Text = _placeholderText;
            }
        }

        UIColor _placeholderTextUIColor;
        uint placeholderTextColor;
        public uint PlaceholderTextColor
        {
            get { return placeholderTextColor; }
            set
            {
                placeholderTextColor = value;
                // Packed as 0xAARRGGBB: for example 0xFF336699 gives alpha 255, red 0x33, green
                // 0x66 and blue 0x99.
                byte red = (byte)(placeholderTextColor / 256 / 256 % 256);
                byte green = (byte)(placeholderTextColor / 256 % 256);
                byte blue = (byte)(placeholderTextColor % 256);
                byte alpha = (byte)(placeholderTextColor / 256 / 256 / 256 % 256);
                _placeholderTextUIColor = UIColor.FromRGBA(red, green, blue, alpha);
                iosUITextView.placeholderUILabel.TextColor = _placeholderTextUIColor;
            }
        }

        /// <summary>
        /// Set to the EditTextView whose text view most recently began editing; ending editing does
        /// not clear it.
        /// </summary>
        public static EditTextView Instance;
        public bool SecureTextEntry
        {
            get
            {
                return iosUITextView.SecureTextEntry;
            }
            set
            {
                iosUITextView.SecureTextEntry = value;
                // Turning secure entry on also marks the content as a password, while turning it
                // off leaves the content type as it was.
                if (value)
                {
                    SetTextContentType();
                }
            
            }
        }

        public void SetTextContentType()
        {
            // The password content type is only applied on iOS 11 or later; on older systems the
            // call does nothing.
            if (UIDevice.CurrentDevice.CheckSystemVersion(11, 0))
            {
                iosUITextView.SetTextContentType(UITextContentType.Password);
            }
        }

        public EditTextView()
        {
            // Created before TextSize is set, since that setter dereferences the native view and
            // its placeholder label.
            iosUITextView = new MyEditTextView(this);
            TextSize = Application.FontSize;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Re-applies the selection background after the base refresh, which covers an
            // IsSelected value stored while the view could not refresh.
            IsSelected = isSelected;
        }

        public string Text
        {
            get
            {
                return iosUITextView.Text;
            }
            set
            {
                // Assigning text in code does not trigger textViewDidChange:, so the placeholder
                // and the change handler are handled here instead.
                iosUITextView.Text = value;
                iosUITextView.placeholderUILabel.Hidden = !string.IsNullOrEmpty(value);
                TextChangeEventHandler?.Invoke(this,value);
            }
        }

        private uint textColor;
        public uint TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                // Same 0xAARRGGBB unpacking as PlaceholderTextColor.
                byte red = (byte)(textColor / 256 / 256 % 256);
                byte green = (byte)(textColor / 256 % 256);
                byte blue = (byte)(textColor % 256);
                byte alpha = (byte)(textColor / 256 / 256 / 256 % 256);
                iosUITextView.TextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        /// <summary>
        /// Only this stored value starts as Center; the native alignment changes once the property
        /// is assigned.
        /// </summary>
        TextAlignment textAlignment = TextAlignment.Center;

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // The value is kept even when the view cannot refresh, and Refresh applies it
                // later.
                if (!IsCanRefresh) return;
                // Selected uses SelectedBackgroundColor, otherwise the base BackgroundColor, both
                // unpacked as 0xAARRGGBB.
                if (isSelected)
                {
                    byte red = (byte)(SelectedBackgroundColor / 256 / 256 % 256);
                    byte green = (byte)(SelectedBackgroundColor / 256 % 256);
                    byte blue = (byte)(SelectedBackgroundColor % 256);
                    byte alpha = (byte)(SelectedBackgroundColor / 256 / 256 / 256 % 256);
                    iosUITextView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                }
                else
                {
                    byte red = (byte)(BackgroundColor / 256 / 256 % 256);
                    byte green = (byte)(BackgroundColor / 256 % 256);
                    byte blue = (byte)(BackgroundColor % 256);
                    byte alpha = (byte)(BackgroundColor / 256 / 256 / 256 % 256);
                    iosUITextView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                }
            }
        }
        public uint SelectedBackgroundColor { get; set; }
        public TextAlignment TextAlignment
        {
            get { return this.textAlignment; }
            set
            {
                this.textAlignment = value;
                // Only the three centre-row values map to UIKit alignments; top and bottom values
                // are stored but leave the native alignment unchanged.
                switch (value)
                {
                    case TextAlignment.TopLeft:
                        break;
                    case TextAlignment.TopCenter:
                        break;
                    case TextAlignment.TopRight:
                        break;
                    case TextAlignment.CenterLeft:
                        iosUITextView.TextAlignment = UITextAlignment.Left;
                        break;
                    case TextAlignment.Center:
                        iosUITextView.TextAlignment = UITextAlignment.Center;
                        break;
                    case TextAlignment.CenterRight:
                        iosUITextView.TextAlignment = UITextAlignment.Right;
                        break;
                    case TextAlignment.BottomLeft:
                        break;
                    case TextAlignment.BottomCenter:
                        break;
                    case TextAlignment.BottomRight:
                        break;
                    default:
                        break;
                }
            }
        }
        public string SelectedImagePath { get; set; }
        public string UnSelectedImagePath { get; set; }

        /// <summary>
        /// Same behaviour as IsFirstResponder: becoming first responder brings up the keyboard and
        /// resigning dismisses it.
        /// </summary>
        public bool Foucs
        {
            get { return iosUITextView.IsFirstResponder; }
            set { if (value) iosUITextView.BecomeFirstResponder(); else iosUITextView.ResignFirstResponder(); }
        }
        /// <summary>
        /// Called with the current text on each edit and whenever Text is assigned.
        /// </summary>
        public Action<View,string> TextChangeEventHandler;
        /// <summary>
        /// Called when Return is typed.
        /// </summary>
        public Action<View > EditorEnterAction;
        /// <summary>
        /// Called with "Del" after each backspace.
        /// </summary>
        public Action<View , string > KeyEventAction;
        /// <summary>
        /// Places the placeholder 5 points in from the left, at the top, with the given height and
        /// a width 20 less than the text view's current width, so a 300-wide view gives 280. The
        /// width is read at call time, so call this after the view has its size.
        /// </summary>
        public void InitIosPlaceholderUILabelWithHeight(int mHeight)
        {
            var placeholderFrame = iosUITextView.placeholderUILabel.Frame;
            placeholderFrame.X = 5;
            placeholderFrame.Y = 0;
            placeholderFrame.Height = mHeight;
            placeholderFrame.Width = iosUITextView.Frame.Size.Width-20;
            iosUITextView.placeholderUILabel.Frame = placeholderFrame;
        }
        public void HideSoftInput()
        {
            // Resigning first responder ends editing, which fires FoucsChanged with false.
            Foucs = false;
        }

        class MyEditTextView : UITextView, IUITextViewDelegate
        {
            /// <summary>
            /// Subview over the text area, visible only while the text is empty.
            /// </summary>
            public UILabel placeholderUILabel;
            [Weak]
            EditTextView editTextView;
            /// <summary>
            /// Raised from ShouldChangeText on Return and relayed to the outer view's
            /// EditorEnterAction.
            /// </summary>
            internal Action EditorEnterAction;
            public MyEditTextView(EditTextView editTextView)
            {
                this.editTextView = editTextView;
                TextColor = UIColor.White;
                // Sized from the frame at construction, and InitIosPlaceholderUILabelWithHeight
                // resizes it from the current width later; zero lines lets long placeholders wrap.
                placeholderUILabel = new UILabel(new CGRect(5, 0, Frame.Size.Width - 20, 40));
                placeholderUILabel.Lines = 0;
                placeholderUILabel.TextColor = UIColor.Gray;
                AddSubview(placeholderUILabel);
                // Being its own delegate is what routes the exported textView callbacks below to
                // this object.
                Delegate = this;
                EditorEnterAction += () =>
                {
                    this.editTextView?.EditorEnterAction?.Invoke(this.editTextView);
                };
            }
            /// <summary>
            /// Only logs being attached to or detached from a superview; no state changes.
            /// </summary>
            public override void MovedToSuperview()
            {
                base.MovedToSuperview();
                if (Superview == null)
                {
                    RENVETOUtils.WriteLine("从父控件中移除");
                }
                else
                {
                    RENVETOUtils.WriteLine("添加到父控件");
                }
            }

            public override void DeleteBackward()
            {
                // The base delete runs first, so handlers see the text after the removal.
                base.DeleteBackward();
                editTextView?.KeyEventAction?.Invoke(editTextView,"Del");
            }

            [Export("textViewDidChange:")]
            public void Changed(UITextView textView)
            {
                // The handler runs before the placeholder's visibility is updated.
                editTextView?.TextChangeEventHandler?.Invoke(editTextView, Text);
                // The placeholder is shown only when the text is empty; the Text setter does the
                // same for text set in code.
                if (textView.Text.Length == 0)
                {
                    placeholderUILabel.Hidden = false;
                }
                else
                {
                    placeholderUILabel.Hidden = true;
                }
            }

            [Export("textView:shouldChangeTextInRange:replacementText:")]
            public bool ShouldChangeText(UITextView textView, NSRange range, string text)
            {
                // Return arrives as "\n"; it is still inserted.
                if (text == "\n")
                {
                    EditorEnterAction?.Invoke();
                }
                return true;
            }

            [Export("textViewDidBeginEditing:")]
            public void EditingStarted(UITextView textView)
            {
                // Records this view as the current editing instance before the focus handlers run.
                Shared.EditTextView.Instance = editTextView;
                editTextView?.FoucsChanged?.Invoke(editTextView, new FocusEventArgs { Focus = true});
                
            }
            [Export("textViewDidEndEditing:")]
            public void EditingEnded(UITextView textView)
            {
                editTextView?.FoucsChanged?.Invoke(editTextView, new FocusEventArgs { Focus = false});
            }

            /// <summary>
            /// Each touch phase is forwarded to the outer view's TouchEvent in this view's
            /// coordinates, without calling the base UITextView implementation.
            /// </summary>
            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                editTextView?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                editTextView?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                editTextView?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                editTextView?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }
        }

    }
}
