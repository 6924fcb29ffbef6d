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
		public static AMPopTip PopTip() => new AMPopTip();
		public UIColor PopoverColor { get; set; }
		public UILabel Label { get; } = new UILabel();
		public CGRect FromFrame { get; private set; }
		/// <summary>The library's AMPopTipDirection (Up, Down, Left, Right, None); that enum lives in the library.</summary>
		public int Direction { get; private set; }
		/// <summary>direction is the library's AMPopTipDirection, passed by value since that enum lives in the library.</summary>
		public void ShowText<TDirection>(string text, TDirection direction, nfloat maxWidth, UIView view, CGRect frame, double interval) where TDirection : struct, IConvertible
		{
			Direction = direction.ToInt32(null);
			FromFrame = frame;
			Label.Text = text;
			Label.Lines = 0;
			BackgroundColor = PopoverColor;
			var size = UIStringDrawing.StringSize(text, Label.Font);
			nfloat width = maxWidth > 0 && size.Width > maxWidth ? maxWidth : size.Width;
			nfloat height = size.Height * (nfloat)Math.Ceiling((double)(size.Width / (width > 0 ? width : 1)));
			nfloat gap = 8;
			nfloat x = frame.GetMidX() - width / 2, y = frame.GetMidY() - height / 2;
			switch (Direction)
			{
				case 0: y = frame.Y - height - gap; break;
				case 1: y = frame.Bottom + gap; break;
				case 2: x = frame.X - width - gap; break;
				case 3: x = frame.Right + gap; break;
			}
			Frame = new CGRect(x, y, width, height);
			Label.Frame = new CGRect(0, 0, width, height);
			AddSubview(Label);
			view.AddSubview(this);
			if (interval > 0) UIView.AnimateNotify(interval, () => { }, finished => Hide());
		}
		public void Hide() => RemoveFromSuperview();
	}
}
