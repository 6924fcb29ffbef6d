using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>Told, when the finger lifts, the numbers drawn (as "1235") and how many.</summary>
	public class SSGestureLockViewDelegate : NSObject
	{
		public virtual void onDidSelectedGestureLockView(string selectNumStr, int selectCount) { }
	}

	/// <summary>
	/// Nine dots numbered 1 to 9 row by row on a 3x3 grid centred in the frame. A finger drawn across them
	/// selects each dot it enters once, in order; a new touch starts afresh. Selected dots take
	/// SelectedLineColor, or ErrorLineColor while ShowErrorStatus; the solid type fills the dots.
	/// </summary>
	public class RENVETOGestureLockView : UIView
	{
		readonly UIView[] dots = new UIView[9];
		readonly List<int> selected = new List<int>();
		UIColor normalColor = UIColor.LightGray, selectedColor = UIColor.Blue, errorColor = UIColor.Red;
		bool showError, solid;

		public SSGestureLockViewDelegate Delegate { get; set; }
		public UIColor NormalColor
		{
			get => normalColor;
			set
			{
				normalColor = value;
				Paint();
			}
		}

		public UIColor SelectedLineColor
		{
			get => selectedColor;
			set
			{
				selectedColor = value;
				Paint();
			}
		}

		public UIColor ErrorLineColor
		{
			get => errorColor;
			set
			{
				errorColor = value;
				Paint();
			}
		}

		public bool ShowErrorStatus
		{
			get => showError;
			set
			{
				showError = value;
				Paint();
			}
		}

		public RENVETOGestureLockView()
		{
			for (int i = 0; i < 9; i++)
			{
				dots[i] = new UIView { Tag = i + 1, UserInteractionEnabled = false };
				AddSubview(dots[i]);
			}
			Paint();
		}

		public void SetSolidType(bool isSolid)
		{
			solid = isSolid;
			Paint();
		}

		public void InitWithFrameLockView(CGRect frame)
		{
			Frame = frame;
			double width = frame.Width;
			double height = frame.Height;
			double cell = Math.Min(width, height) / 3;
			double dotSize = cell * 0.6;
			for (int i = 0; i < 9; i++)
			{
				double left = (width - cell) / 2 + (i % 3 - 1) * cell + (cell - dotSize) / 2;
				double top = (height - cell) / 2 + (i / 3 - 1) * cell + (cell - dotSize) / 2;
				dots[i].Frame = new CGRect(left, top, dotSize, dotSize);
				dots[i].Layer.CornerRadius = dotSize / 2;
			}
		}

		void Paint()
		{
			for (int i = 0; i < 9; i++)
			{
				bool on = selected.Contains(i + 1);
				var colour = !on ? normalColor : showError ? errorColor : selectedColor;
				dots[i].Layer.BorderWidth = 1;
				dots[i].Layer.BorderColor = colour.CGColor;
				dots[i].BackgroundColor = solid ? colour : UIColor.Clear;
			}
		}

		void Track(NSSet touches)
		{
			var point = ((UITouch)touches.AnyObject).LocationInView(this);
			for (int i = 0; i < 9; i++)
			{
				if (dots[i].Frame.Contains(point) && !selected.Contains(i + 1))
				{
					selected.Add(i + 1);
					Paint();
				}
			}
		}

		public override void TouchesBegan(NSSet touches, UIEvent evt)
		{
			selected.Clear();
			Paint();
			Track(touches);
		}

		public override void TouchesMoved(NSSet touches, UIEvent evt)
		{
			Track(touches);
		}

		public override void TouchesEnded(NSSet touches, UIEvent evt)
		{
			Track(touches);
			if (selected.Count > 0)
			{
				Delegate?.onDidSelectedGestureLockView(string.Concat(selected), selected.Count);
			}
		}
	}
}
