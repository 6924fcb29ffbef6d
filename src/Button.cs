/*
 * Wraps a native UIButton subclass in the shared View model and maps text, font, colour,
 * alignment, padding and enable state onto the native control. Visual state follows a selected
 * flag. The IsSelected setter paints the background colour or image and the title colour for the
 * current state. The ImageBytes and image-path setters and Refresh all call it, and the two colour
 * setters defer to it. Both title colours share the single Normal-state slot, so selection swaps
 * which stored colour is shown. Touches on the native button are passed back to the wrapper
 * through the nested subclass.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

namespace Shared
{
    public class Button:View
    {
        /// <summary>
        /// Raw encoded image used as the unselected background; null means a path or colour is used
        /// instead.
        /// </summary>
        private byte[] imageBytes;
        private int textID;
        private bool isBold;
        /// <summary>
        /// Logical selection state; it is stored even when painting is held back by IsCanRefresh.
        /// </summary>
        private bool isSelected;
        private String selectedImagePath;
        private String unSelectedImagePath;

        /// <summary>
        /// Typed view onto the base class's uiView field, so base View members act on the native
        /// button; the getter yields null if uiView holds another type.
        /// </summary>
        private MyButton iosButton
        {
            set { uiView = value; }
            get { return this.uiView as MyButton; }
        }

        /// <summary>
        /// Families that IsBold switches between; changing them after construction affects only
        /// later IsBold assignments.
        /// </summary>
        public string FontNameNormal = "PingFangSC-Regular";
        public string FontNameBold = "PingFangSC-Semibold";
        /// <summary>
        /// Size used when IsBold rebuilds the font; only the TextSize setter updates it, so a size
        /// applied any other way is replaced by this value on the next IsBold assignment.
        /// </summary>
        private Single mTextSize = Application.FontSize;

        public Button()
        {
            // Must come first, because every other member reaches the native control through
            // uiView.
            iosButton = new MyButton(this);
            // The FontName setter keeps the current point size; the next statement then resizes to
            // the application default while keeping whichever family is now active.
            if (Application.IsUsePingFang)
            {
                FontName = FontNameNormal;
            }

            iosButton.TitleLabel.Font = UIFont.FromName(FontName,Application.FontSize);
        }


        public byte[] ImageBytes
        {
            set
            {
                // Running the selection setter again repaints at once, so the new image replaces
                // or clears the unselected background.
                imageBytes = value;
                IsSelected = isSelected;
            }
            get
            {
                return imageBytes;
            }
        }

        public int TextID
        {
            set
            {
                // The ID is resolved into a title once, at assignment.
                textID = value;
                Text = Language.StringByID(TextID);
            }
            get
            {
                return textID;
            }
        }


        public string Text
        {
            set
            {
                // Only the Normal-state title is set and read; UIKit falls back to it for other
                // states that have no title of their own.
                iosButton.SetTitle(value, UIControlState.Normal);
            }
            get
            {
                return iosButton.Title(UIControlState.Normal);
            }
        }

        public string FontName
        {
            set
            {
                // Keeps the current point size and swaps only the family; if anything throws, the
                // exception is swallowed and the font stays as it was.
                try
                {
                    iosButton.TitleLabel.Font = UIFont.FromName(value,iosButton.Font.PointSize);
                }
                catch
                {
                    return;
                }
            }
            get
            {
                return iosButton.TitleLabel.Font.Name;
            }
        }

        /// <summary>
        /// 操作属性
        /// </summary>
        public bool IsMoreLines
        {
            get
            {
                // UIKit treats 0 lines as unlimited, so any line count other than 1 reports true.
                return iosButton.TitleLabel.Lines == 1 ? false : true;
            }
            set
            {
                iosButton.TitleLabel.Lines = value ? 0 : 1;
            }
        }

        /// <summary>
        /// 设置粗体
        /// </summary>
        public bool IsBold {
            get { return this.isBold; }
            set { 
                this.isBold = value;
                if (this.isBold)
                {
                    // Replaces the whole font with the bold or normal family at mTextSize, so a
                    // family set through FontName is not kept.
                    iosButton.TitleLabel.Font = UIFont.FromName(this.FontNameBold, this.mTextSize);
                    
                } else {
                    iosButton.TitleLabel.Font = UIFont.FromName(this.FontNameNormal, this.mTextSize);
                }
            }
        }
        /// <summary>
        /// 获取文本宽度
        /// </summary>
        public Int32 GetTextWidth()
        {
            // Measures the current title in the title font on a single line and truncates the
            // width to an int; for example, 57.8 points becomes 57.
            return (Int32)UIStringDrawing.StringSize(this.Text, iosButton.TitleLabel.Font).Width;
        }

        /// <summary>
        /// 重绘
        /// </summary>
        public override void Refresh()
        {
            // Reapplies the selection visuals after the base redraw, so state stored while
            // IsCanRefresh was false is painted once it allows painting.
            base.Refresh();
            IsSelected = isSelected;
        }


        public float TextSize
        {
            get
            {
                return (Single)iosButton.TitleLabel.Font.PointSize;
            }
            set
            {
                // Records the size for later IsBold rebuilds, then rebuilds the font with the
                // current family.
                this.mTextSize = value;
                iosButton.TitleLabel.Font = UIFont.FromName(this.FontName, value);
            }
        }


        /// <summary>
        /// Under the 0xAARRGGBB reading, the default is opaque white.
        /// </summary>
        private UInt32 textColor = 0xffffffff;

        public UInt32 TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                // While the button is selected, the value is only stored; the unselected branch of
                // IsSelected applies it later.
                if (IsSelected)
                {
                    return;
                }
                else
                {
                    // The value is read as 0xAARRGGBB. For example, 0xFF0000FF yields
                    // FromRGBA(0x00, 0x00, 0xFF, 0xFF).
                    byte red = (byte)((this.textColor / (256 * 256)) % 256);
                    byte green = (byte)((this.textColor / (256)) % 256);
                    byte blue = (byte)(this.textColor % 256);
                    byte alpha = (byte)((this.textColor / (256 * 256 * 256)) % 256);

                    iosButton.SetTitleColor(UIColor.FromRGBA(red, green, blue, alpha), UIControlState.Normal);
                }
            }
        }

        /// <summary>
        /// Title colour for the selected state; it shares the Normal-state title slot with
        /// TextColor and is applied only while selected.
        /// </summary>
        private UInt32 selecteTextColor = 0xffffffff;

        public UInt32 SelectedTextColor
        {
            get
            {
                return selecteTextColor;
            }
            set
            {
                selecteTextColor = value;
                // While the button is unselected, the value is only stored until IsSelected
                // becomes true.
                if (!IsSelected)
                {
                    return;
                }
                else
                {
                    byte red = (byte)((this.selecteTextColor / (256 * 256)) % 256);
                    byte green = (byte)((this.selecteTextColor / (256)) % 256);
                    byte blue = (byte)(this.selecteTextColor % 256);
                    byte alpha = (byte)((this.selecteTextColor / (256 * 256 * 256)) % 256);
                    iosButton.SetTitleColor(UIColor.FromRGBA(red, green, blue, alpha), UIControlState.Normal);
                }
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
                try
                {
                    isSelected = value;
                    // Painting is skipped while IsCanRefresh is false, but the new state is kept
                    // so that Refresh or a later assignment can apply it.
                    if (!IsCanRefresh)
                    {
                        return;
                    }
                    if (isSelected)
                    {

                        // A selected image wins over SelectedBackgroundColor; with no image, the
                        // colour is painted and any earlier background image is cleared so it does
                        // not cover the colour.
                        if (SelectedImagePath == null)
                        {
                            // For example, 0x80FF8000 gives red 0xFF, green 0x80, blue 0x00 and
                            // alpha 0x80, a half-transparent orange.
                            byte red = (byte)((SelectedBackgroundColor / (256 * 256)) % 256);
                            byte green = (byte)((SelectedBackgroundColor / (256)) % 256);
                            byte blue = (byte)(SelectedBackgroundColor % 256);
                            byte alpha = (byte)((SelectedBackgroundColor / (256 * 256 * 256)) % 256);

                            uiView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                            iosButton.SetBackgroundImage(null, UIControlState.Normal);
                        }
                        else
                        {
                                // The path is resolved through FileUtils before loading; a file
                                // that fails to load gives a null image, which clears the
                                // background image.
                                iosButton.SetBackgroundImage(UIImage.FromFile(Shared.IO.FileUtils.GetImageFilePath(SelectedImagePath)), UIControlState.Normal);                             

                        }

                        // This assignment to itself runs the SelectedTextColor setter, which now
                        // sees IsSelected as true and applies the colour.
                        SelectedTextColor = selecteTextColor;
                    }
                    else
                    {
                        // ImageBytes wins over UnSelectedImagePath and BackgroundColor.
                        if (imageBytes != null)
                        {
                            iosButton.SetBackgroundImage(UIImage.LoadFromData(NSData.FromArray(imageBytes)), UIControlState.Normal);
                        }
                        else if (UnSelectedImagePath == null)
                        {
                            byte red = (byte)((BackgroundColor / (256 * 256)) % 256);
                            byte green = (byte)((BackgroundColor / (256)) % 256);
                            byte blue = (byte)(BackgroundColor % 256);
                            byte alpha = (byte)((BackgroundColor / (256 * 256 * 256)) % 256);

                            uiView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                            iosButton.SetBackgroundImage(null, UIControlState.Normal);
                        }
                        else
                        {

                                iosButton.SetBackgroundImage(UIImage.FromFile(Shared.IO.FileUtils.GetImageFilePath(UnSelectedImagePath)), UIControlState.Normal);                             

                        }


                        // Likewise, the TextColor setter now sees IsSelected as false and applies
                        // the unselected colour.
                        TextColor = textColor;
                    }

                }
                catch{
                    // Any exception during painting is swallowed; isSelected is already stored, so
                    // a later Refresh paints again.
                    return;
                }
            }
        }



        private TextAlignment textAlignment = TextAlignment.Center;

        /// <summary>
        /// Declared with new, so an assignment through a reference typed as View does not reach
        /// this mapping.
        /// </summary>
        public new TextAlignment TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                textAlignment = value;
                // Each case sets three things: the label's own alignment, which matters for
                // multi-line titles, and the control's vertical and horizontal content alignment,
                // which place the label inside the button.
                switch (value)
                {
                    case TextAlignment.TopLeft:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Left;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Top;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Left;
                        break;
                    case TextAlignment.TopCenter:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Center;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Top;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Center;
                        break;
                    case TextAlignment.TopRight:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Right;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Top;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Right;
                        break;
                    case TextAlignment.CenterLeft:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Left;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Center;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Left;
                        break;
                    case TextAlignment.Center:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Center;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Center;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Center;
                        break;
                    case TextAlignment.CenterRight:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Right;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Center;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Right;
                        break;
                    case TextAlignment.BottomLeft:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Left;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Bottom;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Left;
                        break;
                    case TextAlignment.BottomCenter:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Center;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Bottom;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Center;
                        break;
                    case TextAlignment.BottomRight:
                        iosButton.TitleLabel.TextAlignment = UITextAlignment.Right;
                        iosButton.VerticalAlignment = UIControlContentVerticalAlignment.Bottom;
                        iosButton.HorizontalAlignment = UIControlContentHorizontalAlignment.Right;
                        break;
                }
            }
        }

        public String SelectedImagePath
        {
            get
            {
                return selectedImagePath;
            }
            set
            {
                selectedImagePath = value;
                // This assignment to itself repaints, so the new path takes effect at once.
                IsSelected = IsSelected;
            }
        }

        public String UnSelectedImagePath
        {
            get
            {
                return unSelectedImagePath;
            }
            set
            {
                unSelectedImagePath = value;
                // This assignment to itself repaints, so the new path takes effect at once.
                IsSelected = IsSelected;
            }
        }

        public override Padding Padding
        {
            get
            {
                // Reads the native content insets and truncates any fractions to int; Top, Left,
                // Bottom, Right is also the UIEdgeInsets order.
                return new Padding((int)iosButton.ContentEdgeInsets.Top, (int)iosButton.ContentEdgeInsets.Left, (int)iosButton.ContentEdgeInsets.Bottom, (int)iosButton.ContentEdgeInsets.Right);
            }
            set
            {
                iosButton.ContentEdgeInsets = new UIEdgeInsets(value.Top, value.Left, value.Bottom, value.Right);
            }
        }

        public override bool Enable
        {
            get
            {
                return iosButton.Enabled;
            }

            set
            {
                iosButton.Enabled = value;
            }
        }


        /// <summary>
        /// Only stored; it is painted on the next IsSelected assignment or Refresh, not when set.
        /// </summary>
        private UInt32 _selectedBackgroundColor;

        public UInt32 SelectedBackgroundColor
        {
            get { return _selectedBackgroundColor; }
            set { _selectedBackgroundColor = value; }
        }


        /// <summary>
        /// Native button that hands each touch phase to its wrapper's TouchEvent instead of to the
        /// base implementation.
        /// </summary>
        public class MyButton : UIButton
        {
            /// <summary>
            /// Weak, so the native control does not keep its managed wrapper alive; once the
            /// wrapper is gone, the handlers stop forwarding.
            /// </summary>
            [Weak]
            private View view;
            public MyButton(View view)
            {
                this.view = view;
                // Default 3-point inset on every side, which Padding reports; long titles are cut
                // with an ellipsis at the end.
                ContentEdgeInsets = new UIEdgeInsets(3, 3, 3, 3);
                TitleLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            }


            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                if (view != null)
                {
                    // Reports one touch from the set, in this button's coordinates; with several
                    // fingers down, the other touches are ignored.
                    view.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                if (view != null)
                {
                    view.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                if (view != null)
                {
                    view.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }
            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                if (view != null)
                {
                    view.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
                }
            }

            /// <summary>
            /// These overrides only pass through to UIButton.
            /// </summary>
            public override UILineBreakMode LineBreakMode { get => base.LineBreakMode; set => base.LineBreakMode = value; }
            public override UILabel TitleLabel => base.TitleLabel;
        }

       
    }

}
