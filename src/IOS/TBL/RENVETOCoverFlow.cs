using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>Told the new index when the user swipes the cover flow to another item, and the index of an item the user taps.</summary>
	public class SelectItemDelegate : NSObject
	{
		public virtual void OnSelectItem(nint mSelectIndex)
		{
		}

		public virtual void OnClickItem(nint mClickIndex)
		{
		}
	}

	/// <summary>
	/// The given views side by side in order, each half the width and the full height, the selected one
	/// centred with its neighbours half shown. A finger's horizontal drag past Threshold moves one item
	/// (left to the next, right to the previous) and tells the delegate; selecting from code tells nobody.
	/// A touch that moves no further than Threshold is a tap, told to the delegate with the item it lands on.
	/// </summary>
	public class RENVETOCoverFlow : UIView
	{
		const double Threshold = 30;
		UIView[] items = new UIView[0];
		int selectIndex;
		double startX;

		public SelectItemDelegate Delegate { get; set; }

		public RENVETOCoverFlow()
		{
			ClipsToBounds = true;
		}

		public void InitWithFrameArc(CGRect frame)
		{
			Frame = frame;
			Relayout();
		}

		public void AddCoverFlowViewDatas(UIView[] views)
		{
			foreach (var item in items)
			{
				if (item.Superview == this)
				{
					item.RemoveFromSuperview();
				}
			}
			items = views ?? new UIView[0];
			foreach (var item in items)
			{
				AddSubview(item);
			}
			selectIndex = Math.Max(0, Math.Min(selectIndex, items.Length - 1));
			Relayout();
		}

		public void SetCoverFlowSelectIndex(nint index)
		{
			if (index < 0 || index >= items.Length)
			{
				return;
			}
			selectIndex = (int)index;
			Relayout();
		}

		void Relayout()
		{
			double itemWidth = Bounds.Width / 2;
			for (int i = 0; i < items.Length; i++)
			{
				items[i].Frame = new CGRect(itemWidth / 2 + (i - selectIndex) * itemWidth, 0, itemWidth, Bounds.Height);
			}
		}

		/// <summary>The cover flow takes every touch inside it, as its pan gesture does on iOS.</summary>
		public override UIView HitTest(CGPoint point, UIEvent uievent)
		{
			return base.HitTest(point, uievent) == null ? null : this;
		}

		public override void TouchesBegan(NSSet touches, UIEvent evt)
		{
			startX = ((UITouch)touches.AnyObject).LocationInView(this).X;
		}

		public override void TouchesEnded(NSSet touches, UIEvent evt)
		{
			CGPoint point = ((UITouch)touches.AnyObject).LocationInView(this);
			double distanceX = point.X - startX;
			if (Math.Abs(distanceX) <= Threshold)
			{
				for (int i = 0; i < items.Length; i++)
				{
					if (items[i].Frame.Contains(point))
					{
						Delegate?.OnClickItem(i);
					}
				}
			}
			int next = selectIndex + (distanceX < -Threshold ? 1 : distanceX > Threshold ? -1 : 0);
			if (next == selectIndex || next < 0 || next >= items.Length)
			{
				return;
			}
			selectIndex = next;
			Animate(0.25, Relayout);
			Delegate?.OnSelectItem(next);
		}
	}
}
