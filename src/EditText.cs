/*
 * Wraps a native UITextField subclass in the shared View model. Most outer properties write
 * straight to the native field. The nested subclass turns UIKit editing events, the Return key and
 * backspace into calls on the public delegate fields TextChangeEventHandler, FoucsChanged,
 * EditorEnterAction and KeyEventAction. The background colour or image follows the selected flag
 * as in Button; the IsSelected setter paints it and Refresh paints it again. The static Instance
 * records whichever field last began editing.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

namespace Shared
{

    public class EditText:View
    {
        private int textID;
        private UIColor _placeholderTextUIColor;
        private UInt32 placeholderTextColor;

        /// <summary>
        /// Called with Focus true when editing begins and false when it ends.
        /// </summary>
        public Action<View, FocusEventArgs> FoucsChanged;

        /// <summary>
        /// Set when any field begins editing and left in place after editing ends; it is shared by
        /// all instances.
        /// </summary>
        public static EditText Instance;
        /// <summary>
        /// Starts at 0 while the native field begins with white text, so the getter does not match
        /// the displayed colour until this is set.
        /// </summary>
        private UInt32 textColor;
        private bool isSelected;

        /// <summary>
        /// Called for user edits through the native EditingChanged event and for every assignment
        /// to Text, each time with the new text.
        /// </summary>
        public Action<View, String> TextChangeEventHandler;

        /// <summary>
        /// Called after Return, once the field has given up focus.
        /// </summary>
        public Action<View> EditorEnterAction;


        private MyEditText iosUITextField
        {
            set { uiView = value; }
            get { return this.uiView as MyEditText; }
        }

        public float TextSize
        {
            get
            {
                return (float)iosUITextField.Font.PointSize;
            }
            set
            {
                // Replaces the font with the system font at this size, dropping any other family.
                iosUITextField.Font = UIFont.SystemFontOfSize(value);
            }
        }

        public bool IsFirstResponder
        {
            set {
                // Same effect as Foucs: true asks the field to start editing, false ends editing.
                if (value)
                {
                    iosUITextField.BecomeFirstResponder();

                }
                else
                {
                    iosUITextField.ResignFirstResponder();
                }
            }
            get {
                return iosUITextField.IsFirstResponder;
            }
        }

        public int TextID
        {
            set
            {
                this.textID = value;
                // The ID is resolved into text once, at assignment, and the Text setter also
                // notifies TextChangeEventHandler.
                Text = Language.StringByID(TextID);
            }
            get
            {
                return textID;
            }
        }

        public override bool Enable
        {
            set
            {
                iosUITextField.Enabled = value;
            }
            get
            {
                return iosUITextField.Enabled;
            }
        }

        /// <summary>
        /// 设置占位符
        /// </summary>
        private string _placeholderText=" ";
        public string PlaceholderText
        {
            // Reads back the plain string UIKit keeps for the attributed placeholder, not the
            // stored field.
            get => iosUITextField.Placeholder;
            set
            {
                this._placeholderText = value;
                setPlaceholderTextAndColor();
            }
        }

        public UInt32 PlaceholderTextColor
        {
            get {
                return placeholderTextColor;
            }
            set {
                this.placeholderTextColor = value;
                // Same 0xAARRGGBB reading as TextColor.
                byte red = (byte)((this.placeholderTextColor / (256 * 256)) % 256);
                byte green = (byte)((this.placeholderTextColor / (256)) % 256);
                byte blue = (byte)(this.placeholderTextColor % 256);
                byte alpha = (byte)((this.placeholderTextColor / (256 * 256 * 256)) % 256);
                // The colour is kept, so a later PlaceholderText change still uses it.
                _placeholderTextUIColor = UIColor.FromRGBA(red, green, blue, alpha);
                setPlaceholderTextAndColor();
            }
           
        }

        /// <summary>
        /// 重新绘制占位符，包括其文本和颜色
        /// </summary>
        private void setPlaceholderTextAndColor()
        {
            // Both setters call this, so changing either the text or the colour keeps the other;
            // all other attributes are left unset.
            NSAttributedString s = new NSAttributedString(_placeholderText, null, _placeholderTextUIColor, null, null, null, NSLigatureType.Default, 0.0F, NSUnderlineStyle.None, null, 0.0F, NSUnderlineStyle.None);
            this.iosUITextField.AttributedPlaceholder = s;
        }

        public bool SecureTextEntry
        {
            get => iosUITextField.SecureTextEntry;
            set => iosUITextField.SecureTextEntry = value;
        }

        public void ResetTextContentType()
        {
            // The content type is applied only on iOS 12 or later and only when the application
            // flag asks for it; otherwise the field keeps its default.
            if (UIDevice.CurrentDevice.CheckSystemVersion(12, 0))
            {
                if (Application.IsEditTextContentTypePassword)
                {
                    iosUITextField.SetTextContentType(UITextContentType.Password);
                }
            }
        }

        private bool isNumberKeyboardType = false;
        public bool IsNumberKeyboardType
        {
            set
            {
                isNumberKeyboardType = value;
                if (value)
                {
                    iosUITextField.KeyboardType = UIKeyboardType.NumberPad;
                }
                else
                {
                    iosUITextField.KeyboardType = UIKeyboardType.Default;
                }
            }
            get
            {
                return isNumberKeyboardType;
            }
        }

        

      

        private TextAlignment textAlignment = TextAlignment.Center;

     
        public TextAlignment TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                textAlignment = value;
                // Only the three vertically centred values change the native field; the other
                // values are stored and returned by the getter but leave the field as it was.
                switch (value)
                {
                    case TextAlignment.TopLeft:
                        break;
                    case TextAlignment.TopCenter:
                        break;
                    case TextAlignment.TopRight:
                        break;
                    case TextAlignment.CenterLeft:
                        iosUITextField.TextAlignment = UITextAlignment.Left;
                        break;
                    case TextAlignment.Center:
                        iosUITextField.TextAlignment = UITextAlignment.Center;
                        break;
                    case TextAlignment.CenterRight:
                        iosUITextField.TextAlignment = UITextAlignment.Right;
                        break;
                    case TextAlignment.BottomLeft:
                        break;
                    case TextAlignment.BottomCenter:
                        break;
                    case TextAlignment.BottomRight:
                        break;
                }
            }
        }

        public EditText()
        {
            iosUITextField = new MyEditText(this);
            // Applied once here; a later change to the application flag takes effect only if this
            // is called again.
            ResetTextContentType();

        }


        /// <summary>
        /// 重绘
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // Reapplies the background for the stored selection state after the base redraw.
            IsSelected = isSelected;
        }

        public string Text
        {
            set
            {
                iosUITextField.Text = value;
                // Programmatic changes notify too, so a handler that assigns Text is called again
                // by its own assignment.
                TextChangeEventHandler?.Invoke(this, value);
            }
            get
            {
                return iosUITextField.Text;
            }
        }

        public UInt32 TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                // For example, 0xFF00FF00 gives alpha 0xFF, red 0x00, green 0xFF and blue 0x00:
                // opaque green.
                byte red = (byte)((textColor / (256 * 256)) % 256);
                byte green = (byte)((textColor / (256)) % 256);
                byte blue = (byte)(textColor % 256);
                byte alpha = (byte)((textColor / (256 * 256 * 256)) % 256);
                iosUITextField.TextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }


        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;

                // The state is kept even when painting is skipped, so Refresh can apply it later.
                if (!IsCanRefresh)
                {
                    return;
                }

                if (isSelected)
                {
                    // Unlike Button, no text colour changes here; only the background follows the
                    // flag.
                    if (SelectedImagePath == null)
                    {
                        byte red = (byte)((SelectedBackgroundColor / (256 * 256)) % 256);
                        byte green = (byte)((SelectedBackgroundColor / (256)) % 256);
                        byte blue = (byte)(SelectedBackgroundColor % 256);
                        byte alpha = (byte)((SelectedBackgroundColor / (256 * 256 * 256)) % 256);

                        uiView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                        // The image is cleared so that the painted colour shows.
                        iosUITextField.Background = null;
                    }
                    else
                    {
                        // The path is resolved through FileUtils; a file that fails to load gives
                        // a null image, which leaves no background image.
                        iosUITextField.Background = UIImage.FromFile(Shared.IO.FileUtils.GetImageFilePath(SelectedImagePath));
                    }
                }
                else
                {

                    if (UnSelectedImagePath == null)
                    {
                        byte red = (byte)((BackgroundColor / (256 * 256)) % 256);
                        byte green = (byte)((BackgroundColor / (256)) % 256);
                        byte blue = (byte)(BackgroundColor % 256);
                        byte alpha = (byte)((BackgroundColor / (256 * 256 * 256)) % 256);

                        uiView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                        iosUITextField.Background = null;
                    }
                    else
                    {
                        iosUITextField.Background = UIImage.FromFile(Shared.IO.FileUtils.GetImageFilePath(UnSelectedImagePath));
                    }
                    
                }
            }
        }

        private UInt32 _selectedBackgroundColor;

        public UInt32 SelectedBackgroundColor
        {
            get { return _selectedBackgroundColor; }
            set { _selectedBackgroundColor = value; }
        }

        /// <summary>
        /// Plain properties: setting them does not repaint, and the new path is used on the next
        /// IsSelected assignment or Refresh.
        /// </summary>
        public String SelectedImagePath { get; set; }

        public String UnSelectedImagePath { get; set; }

        public bool Foucs
        {
            get
            {
                return iosUITextField.IsFirstResponder;
            }
            set
            {
                if (value)
                {
                    iosUITextField.BecomeFirstResponder();

                }
                else
                {
                    iosUITextField.ResignFirstResponder();
                }
            }
        }


        /// <summary>
        /// Called only from DeleteBackward, with the string "Del", after the base deletion.
        /// </summary>
        public Action<View, String> KeyEventAction;

        /// <summary>
        /// Native field that acts as its own delegate and passes editing, Return, backspace and
        /// touch events to its wrapper.
        /// </summary>
        private class MyEditText : UITextField, IUITextFieldDelegate
        {
            /// <summary>
            /// Weak, so the native field does not keep its wrapper alive; every forward checks for
            /// null.
            /// </summary>
            [Weak]
            private EditText editText;

            public MyEditText(EditText editText)
            {
                this.editText = editText;
                TextColor = UIColor.White;
                // Being its own delegate is what makes UIKit call the exported ShouldReturn for
                // the Return key.
                Delegate = this;
                // Links the inner EditorEnterAction, which ShouldReturn fires, to the wrapper's
                // public EditorEnterAction.
                EditorEnterAction += ()=> {
                    this.editText?.EditorEnterAction?.Invoke(this.editText);
                };

                EditingChanged += (object sender, EventArgs e)=> {
                    this.editText?.TextChangeEventHandler?.Invoke(this.editText,this.Text);
                };
                EditingDidBegin += (object sender, EventArgs e) =>
                {
                    // Instance is updated before the focus handler runs, so the handler already
                    // sees it.
                    EditText.Instance = this.editText;
                    this.editText?.FoucsChanged?.Invoke(this.editText,new FocusEventArgs() { Focus=true});
                };
                EditingDidEnd += (object sender, EventArgs e) =>
                {
                    this.editText?.FoucsChanged?.Invoke(this.editText,new FocusEventArgs() { Focus = false });
                };
            }
            internal Action EditorEnterAction;

            public override void MovedToSuperview()
            {
                base.MovedToSuperview();
                // Superview is null after removal, so this writes one log line on detaching and
                // another on attaching.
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
                base.DeleteBackward();
                // Runs on every backspace press after the base deletion, including on an empty
                // field where nothing was removed.
                editText?.KeyEventAction?.Invoke(editText,"Del");
               
            }

            [Export("textFieldShouldReturn:")]
            public bool ShouldReturn(UITextField textField)
            {
                // Focus is given up before the enter handler runs; returning true lets UIKit apply
                // its default Return behaviour.
                this.ResignFirstResponder();
                EditorEnterAction?.Invoke();
                return true;
            }

            private nfloat x;

        




            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                if (editText !=null)
                {
                    // Reports one touch from the set, in this field's coordinates.
                    editText.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                if (editText != null)
                {
                    editText.TouchEvent(EventActions.Move,(touches.AnyObject as UITouch).LocationInView(this));
                }
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                if (editText != null)
                {
                    editText.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }
            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                if (editText != null)
                {
                    editText.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }

           
        }
    }

    /// <summary>
    /// Payload of FoucsChanged.
    /// </summary>
    public class FocusEventArgs : EventArgs
    {
        public bool Focus;
    }
}
