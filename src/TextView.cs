/*
 * Wraps a UILabel as a View that shows one text, which can be looked up by ID. Text is always
 * stored on the TextView but copied to the label only when IsCanRefresh allows; Refresh reassigns
 * it to push the stored value through. Color is exchanged as a packed 0xAARRGGBB uint, and font
 * size as a system font point size. The label forwards its touches to the TextView's TouchEvent
 * and is centered with middle truncation.
 */
using System;
using UIKit;
using Foundation;
using CoreGraphics;

namespace Shared
{
    /// <summary>
    /// 文本组件
    /// </summary>
	public class TextView : View
    {
        public float TextSize
        {
            get
            {
                return (float)label.TextSize.PointSize;
            }
            set
            {
                // Setting always replaces the font with the system font at that size, dropping any
                // other typeface.
                label.TextSize = UIFont.SystemFontOfSize(value);
            }
        }

        public TextView()
        {
            uiView = label = new MyUILable(this);
        }

        int textID;

        /// <summary>
        /// 文本ID
        /// </summary>
        public int TextID
        {
            get { return textID; }
            set
            {
                textID = value;
                // Setting the ID immediately replaces Text with the looked-up string, so any Text
                // set earlier is lost.
                Text = Language.StringByID(TextID);
            }
        }

        string text = "";

        MyUILable label;

        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                // While refresh is blocked, only the field changes; Refresh copies it to the label
                // later.
                if (!IsCanRefresh) return;
                label.Text = value;
            }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public uint TextColor
        {
            set
            {
                // Example: 0xFF102030 gives alpha 255, red 16, green 32 and blue 48.
                byte red = (byte)(value / 256 / 256 % 256);
                byte green = (byte)(value / 256 % 256);
                byte blue = (byte)(value % 256);
                byte alpha = (byte)(value / 256 / 256 / 256 % 256);
                label.TextColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
            get
            {
                nfloat red;
                nfloat green;
                nfloat blue;
                nfloat alpha;
                label.TextColor.GetRGBA(out red, out green, out blue, out alpha);
                // GetRGBA returns components from 0 to 1; scaling by 255 and rounding reverses the
                // setter's byte-to-float step.
                red = red * 255;
                green = green * 255;
                blue = blue * 255;
                alpha = alpha * 255;
                // Packs as 0xAARRGGBB, the layout the setter reads, so it gives back the value set.
                return (uint)(Math.Round(alpha) * 256 * 256 * 256 + Math.Round(red) * 256 * 256 + Math.Round(green) * 256 + Math.Round(blue));
            }
        }

        /// <summary>
        /// 是否是多行的
        /// </summary>
        public bool IsMoreLines
        {
            set
            {
                label.IsMoreLines = value;
            }
            get
            {
                return label.IsMoreLines;
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // Self-assignment runs the setter, so a Text stored while refresh was blocked reaches
            // the label.
            Text = Text;
        }
    }

    internal class MyUILable : UILabel
    {
        /// <summary>
        /// Weak, so the label does not keep its TextView alive.
        /// </summary>
        [Weak]
        TextView textView;

        public MyUILable(TextView textView)
        {
            this.textView = textView;
            this.LineBreakMode = UILineBreakMode.MiddleTruncation;
            this.TextAlignment = UITextAlignment.Center;
        }

        bool isMoreLines;
        public bool IsMoreLines
        {
            set
            {
                isMoreLines = value;
                if (isMoreLines)
                {
                    Lines = 0;
                }
                else
                {
                    Lines = 1;
                }
            }
            get
            {
                return isMoreLines;
            }
        }

        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            textView?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void TouchesMoved(NSSet touches, UIEvent evt)
        {
            textView?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            textView?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void TouchesCancelled(NSSet touches, UIEvent evt)
        {
            textView?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
        }

        public override void AddSubview(UIView view)
        {
            //只有默认显示的不可见的背景图片才可以添加
            if (view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue)
            {
                return;
            }
            base.AddSubview(view);
        }

        /// <summary>
        /// These members hide the UILabel ones with new. TextView reaches them through a MyUILable
        /// reference, and they forward to the base, so they behave like the inherited members.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public new UIColor TextColor
        {
            set
            {
                base.TextColor = value;
            }
            get
            {
                return base.TextColor;
            }
        }

        /// <summary>
        /// Maps the font size API onto UILabel.Font.
        /// </summary>
        public new UIFont TextSize
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }
    }
}
