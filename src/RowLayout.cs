/*
 * Builds a row whose content can be slid sideways to reveal buttons on the left or right. A
 * UIScrollView holds the left buttons, the content view and the right buttons side by side, and a
 * content offset equal to the content's X shows the row closed. Drag callbacks record how far the
 * scroll moved; when the drag settles, the row opens a menu, closes one, or snaps back to its
 * current state. Opening a menu closes any open menus of sibling RowLayouts in the same parent. A
 * one-point line along the bottom edge is kept sized with the row.
 */
using System;
using UIKit;
using Foundation;
using CoreGraphics;
using System.Collections.Generic;
using Shared;

namespace Shared
{
	/// <summary>
	/// 行布局
	/// </summary>
	public class RowLayout : ViewGroup
	{
		/// <summary>
		/// 打开菜单触发的方法
		/// </summary>
		public Action OpenMenuAction;
		/// <summary>
		/// 是否打开着左边菜单
		/// </summary>
		public bool IsShowLeft = false;
		/// <summary>
		/// 是否打开着右边菜单
		/// </summary>
		public bool IsShowRight = false;

		//UIScrollView滚动的位置x
		nfloat beforeXScrollX;
		//滚动的距离移动方向
		nfloat moveX;

		/// <summary>
		/// Menu buttons are placed directly in the scroll view, not in viewList, so this class
		/// alone lays them out and clears them.
		/// </summary>
		internal List<Button> leftView = new List<Button>();
		internal List<Button> rigthView = new List<Button>();
		UIView lineUIView = new UIView();

		/// <summary>
		/// 左右滑动后剩下的宽度
		/// </summary>
		public int SubViewWidth = 70;
		/// <summary>
		/// Packed as 0xAARRGGBB; until Refresh applies it, the line keeps the color set in the
		/// constructor.
		/// </summary>
		uint lineColor = 0x80818181;
		bool isUseSameSubViewWidth = true;

		/// <summary>
		/// 构造行布局
		/// </summary>
		public RowLayout()
		{
			// realViewGroup, where children are added, sits inside the scroll view; its X grows to
			// the total width of the left buttons.
			viewGroup = new UIScrollView() { Bounces = false };
			realViewGroup = new MyRowLayout(this);
			viewGroup.AddSubview(realViewGroup);
			viewGroup.Layer.MasksToBounds = true;
			lineUIView.BackgroundColor = new UIColor(0.5058824f, 0.5058824f, 0.5058824f, 0.8f);
			var lineFrame = lineUIView.Frame;
			lineFrame.Height = 1;
			lineUIView.Frame = lineFrame;
			viewGroup.AddSubview(lineUIView);
			(viewGroup as UIScrollView).ShowsHorizontalScrollIndicator = false;
			(viewGroup as UIScrollView).Scrolled += (sender, e) =>
			{
				// Signed distance since the drag began: negative when the row is pulled right to
				// uncover the left buttons, positive when it is pulled toward the right buttons.
				moveX = (viewGroup as UIScrollView).ContentOffset.X - beforeXScrollX;
			};
			(viewGroup as UIScrollView).DraggingStarted += (sender, e) =>
			{
				beforeXScrollX = (viewGroup as UIScrollView).ContentOffset.X;
			};
			(viewGroup as UIScrollView).DecelerationStarted += (sender, e) =>
			{
				// This handler and the drag-end handler both settle the row; a drag that ends with
				// momentum settles here, when deceleration starts.
				OpenOrResetMenu();
			};
			(viewGroup as UIScrollView).DraggingEnded += (sender, e) =>
			{
				if (!e.Decelerate)
				{
					OpenOrResetMenu();
				}
			};
		}

		/// <summary>
		/// 刷新布局
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			// Reapplies the line color through the setter, which acts only when IsCanRefresh
			// allows.
			LineColor = lineColor;
		}

		/// <summary>
		/// 组件控件的宽度
		/// </summary>
		public override int Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
				if (!IsCanRefresh) return;
				CGRect frame = lineUIView.Frame;
				frame.Width = Width;
				lineUIView.Frame = frame;
			}
		}

		/// <summary>
		/// 控件的高为或高度
		/// </summary>
        	public override int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
				if (!IsCanRefresh) return;
				CGRect lineFrame = lineUIView.Frame;
				// The content view and the bottom line follow the row height; menu buttons keep
				// the height they were given when they were added.
				realViewGroup.Frame = new CGRect(realViewGroup.Frame.X, realViewGroup.Frame.Y, realViewGroup.Frame.Width, Height);
				lineFrame.Y = Height - lineFrame.Height;
				lineUIView.Frame = lineFrame;
			}
		}

		/// <summary>
		/// 下划线颜色
		/// </summary>
		/// <value>The color of the line.</value>
		public virtual uint LineColor
		{
			get { return lineColor; }
			set
			{
				lineColor = value;
				if (!IsCanRefresh) return;
				// Example: 0xFF336699 gives alpha 255, red 0x33 = 51, green 0x66 = 102 and blue
				// 0x99 = 153.
				byte red = (byte)(lineColor / 256 / 256 % 256);
				byte green = (byte)(lineColor / 256 % 256);
				byte blue = (byte)(lineColor % 256);
				byte alpha = (byte)(lineColor / 256 / 256 / 256 % 256);
				lineUIView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
			}
		}

		/// <summary>
		/// 点击别的面板后关闭自己
		/// </summary>
		void HideOtherRowLayout()
		{
			// Errors while walking the parent's list are swallowed, so they cannot stop this row's
			// menu from opening.
			try
			{
				if (Parent == null) return;
				foreach (View sibling in Parent.viewList)
				{
					if (sibling is RowLayout && sibling != this)
					{
						if ((sibling as RowLayout).IsShowRight || (sibling as RowLayout).IsShowLeft)
						{
							(sibling as RowLayout).HideMenu();
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// 隐藏菜单栏
		/// </summary>
		public void HideMenu()
		{
			if (IsShowLeft)
			{
				HideLeftMenu();
			}
			if (IsShowRight)
			{
				HideRightMenu();
			}
		}


		/// <summary>
		/// 打开左边菜单
		/// </summary>
		public void OpenLeftMenu()
		{
			HideOtherRowLayout();
			// With the right menu open, a left request only closes it; a second request is needed
			// to show the left buttons.
			if (IsShowRight)
			{
				//如果右边打开了菜单//先关闭右边
				HideRightMenu();
			}
			else
			{
				//没有右边按键
				if (leftView.Count == 0)
				{
					return;
				}
				// Left buttons start at X 0, so scrolling to the first button's X shows all of
				// them.
				IsShowLeft = true;
				(viewGroup as UIScrollView).SetContentOffset(new CGPoint(leftView[0].RealView.Frame.X, 0), true);
				OpenMenuAction?.Invoke();
			}
		}

		public void HideLeftMenu()
		{
			IsShowLeft = false;
			HideAllMenuView();
		}

		public void OpenRightMenu()
		{
			HideOtherRowLayout();
			if (IsShowLeft)
			{
				//如果左边打开了菜单//先关闭左边
				HideLeftMenu();
			}
			else
			{
				//没有右边按键
				if (rigthView.Count == 0)
				{
					return;
				}

				IsShowRight = true;
				// Scrolls past the content by the right buttons' total width; with the content at
				// X 140 and two 70-wide right buttons, the offset is 280.
				var offsetX = realViewGroup.Frame.X + GetAllRightViewWidth();
				(viewGroup as UIScrollView).SetContentOffset(new CGPoint(offsetX, 0), true);
				OpenMenuAction?.Invoke();
			}
		}

		public void HideRightMenu()
		{
			IsShowRight = false;
			HideAllMenuView();
		}

		/// <summary>
		/// 反弹回去
		/// </summary>
		void ResetMenuView()
		{
			//反弹回去
			if (IsShowRight)
			{
				// Reopening reruns the open path, so OpenMenuAction fires again and sibling rows
				// are checked again.
				OpenRightMenu();
			}
			else if (IsShowLeft)
			{
				OpenLeftMenu();
			}
			else
			{
				HideAllMenuView();
			}
		}

		/// <summary>
		/// 隐藏所有的菜单按键
		/// </summary>
		void HideAllMenuView()
		{
			(viewGroup as UIScrollView).SetContentOffset(new CGPoint(realViewGroup.Frame.X, 0), true);
		}

		/// <summary>
		/// 根据滑动的距离打开菜单或反弹回去
		/// </summary>
		void OpenOrResetMenu()
		{
			// A move of 20 points or less snaps back. Example: starting at offset 70 and ending at
			// 40 gives moveX -30, which opens the left menu; ending at 60 gives -10 and restores
			// the previous state.
			if (20 < Math.Abs(moveX))
			{
				if (moveX < 0)
				{
					OpenLeftMenu();
				}
				else if (moveX > 0)
				{
					OpenRightMenu();
				}
			}
			else
			{
				ResetMenuView();
			}
		}

		/// <summary>
		/// 每个菜单按键都使用相同的宽度
		/// </summary>
		public bool IsUseSameSubViewWidth
		{
			get { return isUseSameSubViewWidth; }
			set { isUseSameSubViewWidth = value; }
		}

		int GetAllLeftViewWidth()
		{
			int width = 0;
			foreach (var item in leftView)
			{
				width += item.Width;
			}
			return width;
		}

		int GetAllRightViewWidth()
		{
			int width = 0;
			foreach (var item in rigthView)
			{
				width += item.Width;
			}
			return width;
		}

		/// <summary>
		/// 在左边添加视图
		/// </summary>
		public void AddLeftView(Button view)
		{
			if (view == null) return;
			// With the shared width on, the button's own Width is ignored.
			int width = isUseSameSubViewWidth ? SubViewWidth : view.Width;
			// Placed after the existing left buttons; then the content and every right button
			// shift right by its width. Example: with width 70, the first left button goes at 0
			// and the content moves to 70; a second button goes at 70 and the content moves to
			// 140.
			view.X = GetAllLeftViewWidth();
			view.Y = 0;
			view.Width = width;
			view.Height = Height;
			viewGroup.AddSubview(view.RealView);
			view.Parent = this;
			view.Refresh();

			leftView.Add(view);

			var frame = realViewGroup.Frame;
			frame.X += width;
			realViewGroup.Frame = frame;

			foreach (var item in rigthView)
			{
				item.X = item.X + width;
			}
			RefreshContentSize();
		}

		/// <summary>
		/// 刷新所有控件的大小
		/// </summary>
		void RefreshContentSize()
		{
			// A content height of 0 leaves nothing to scroll vertically, and the unanimated offset
			// shows the row closed after every add.
			int width = GetAllLeftViewWidth() + GetAllRightViewWidth();
			(viewGroup as UIScrollView).ContentSize = new CGSize(width + realViewGroup.Frame.Width, 0);
			(viewGroup as UIScrollView).SetContentOffset(new CGPoint(realViewGroup.Frame.X, 0), false);
		}

		//移除控件
		internal override void removeChildParent()
		{
			// Menu buttons are outside viewList, so the base call would leave their Parent set.
			foreach (var item in leftView)
			{
				item.Parent = null;
			}
			foreach (var item in rigthView)
			{
				item.Parent = null;
			}
			base.removeChildParent();
		}

		/// <summary>
		/// 在右边添加视图
		/// </summary>
		public void AddRightView(Button view)
		{
			if (view == null) return;
			int width = isUseSameSubViewWidth ? SubViewWidth : view.Width;
			// Right buttons start at the content's right edge plus the widths already placed on
			// the right.
			view.X = (int)realViewGroup.Frame.Right + GetAllRightViewWidth(); //所有右边宽度宽
			view.Y = 0;
			view.Width = width;
			view.Height = Height;
			viewGroup.AddSubview(view.RealView);
			view.Parent = this;
			view.Refresh();

			rigthView.Add(view);
			RefreshContentSize();
		}

		private class MyRowLayout : UIView
		{
			[Weak]
			internal RowLayout rowLayout;

			public MyRowLayout(RowLayout rowLayout)
			{
				this.rowLayout = rowLayout;
			}

			public override void TouchesBegan(NSSet touches, UIEvent evt)
			{
				rowLayout?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
			}

			public override void TouchesMoved(NSSet touches, UIEvent evt)
			{
				rowLayout?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
			}

			public override void TouchesEnded(NSSet touches, UIEvent evt)
			{
				rowLayout?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
			}

			public override void TouchesCancelled(NSSet touches, UIEvent evt)
			{
				rowLayout?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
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
		}
	}
}
