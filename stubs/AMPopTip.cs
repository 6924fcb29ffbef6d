// Small working replacement of the AMPopTip library's tip bubble, the class Xamarin's binding generator
// made from src/AM_PopTip.cs, with the members the library calls.
using System;
using CoreGraphics;
using UIKit;

namespace Shared
{
	/// <summary>A tip bubble shown in a view, pointing at a frame; it removes itself after the duration.</summary>
	public partial class AMPopTip : UIView
	{
		readonly UILabel label = new UILabel { Lines = 0 };
		public static AMPopTip PopTip() => new AMPopTip();
		public UIColor PopoverColor { get; set; }
		/// <summary>direction is the library's AMPopTipDirection (Up, Down, Left, Right, None), which lives in the library.</summary>
		public void ShowText(string text, Enum direction, nfloat maxWidth, UIView view, CGRect frame, double interval)
		{
			label.Text = text;
			BackgroundColor = PopoverColor;
			var size = UIStringDrawing.StringSize(text, label.Font);
			nfloat width = maxWidth > 0 && size.Width > maxWidth ? maxWidth : size.Width;
			nfloat height = size.Height * (nfloat)Math.Ceiling((double)(size.Width / (width > 0 ? width : 1)));
			nfloat gap = 8;
			nfloat x = frame.GetMidX() - width / 2, y = frame.GetMidY() - height / 2;
			switch (Convert.ToInt32(direction))
			{
				case 0: y = frame.Y - height - gap; break;
				case 1: y = frame.Bottom + gap; break;
				case 2: x = frame.X - width - gap; break;
				case 3: x = frame.Right + gap; break;
			}
			Frame = new CGRect(x, y, width, height);
			label.Frame = new CGRect(0, 0, width, height);
			AddSubview(label);
			view.AddSubview(this);
			if (interval > 0) UIView.AnimateNotify(interval, () => { }, finished => Hide());
		}
		public void Hide() => RemoveFromSuperview();
	}
}
