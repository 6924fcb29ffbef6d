/*
 * Base class for layouts. It owns an outer native view (viewGroup), an inner one (realViewGroup)
 * that holds the children's native views, and a background image view placed in the outer view.
 * viewList tracks the child Views; each child's Parent points back here, and removal clears that
 * link. Size changes and the background image take effect only when IsCanRefresh allows, and
 * Refresh reapplies the stored image path.
 */
using System;
using System.Collections.Generic;
using UIKit;
using Foundation;
using CoreGraphics;
using Shared.IO;

namespace Shared
{
	/// <summary>
	/// 布局用的父类
	/// </summary>
	public class ViewGroup : View
	{
		/// <summary>
		/// The subclass must set this before Width or Height is set with refresh allowed, since
		/// both setters resize it.
		/// </summary>
		internal UIView realViewGroup;

		internal UIView viewGroup
		{
			get { return uiView; }
			set
			{
				uiView = value;
				// Added first, the background image sits behind any views added to the same view
				// later.
				uiView.AddSubview(backgroundImage);
			}
		}

		/// <summary>
		/// The int.MinValue tag is what lets this image past the AddSubview filters of the inner
		/// views.
		/// </summary>
		UIImageView backgroundImage = new UIImageView() { Tag = int.MinValue };
		string backgroundImagePath;

		/// <summary>
		/// 控件集合
		/// </summary>
		internal List<View> viewList = new List<View>();

		/// <summary>
		/// 获取或设置此对象的宽度
		/// </summary>
		/// <value>The width.</value>
		public override int Width
		{
			get { return base.Width; }
			set
			{
				base.Width = value;
				if (!IsCanRefresh) return;
				backgroundImage.Frame = new CGRect(backgroundImage.Frame.X, backgroundImage.Frame.Y, Width, backgroundImage.Frame.Height);
				realViewGroup.Frame = new CGRect(realViewGroup.Frame.X, realViewGroup.Frame.Y, Width, realViewGroup.Frame.Height);
			}
		}

		/// <summary>
		/// 获取或设置此对象的高度
		/// </summary>
		/// <value>Height.</value>
		public override int Height
		{
			get { return base.Height; }
			set
			{
				base.Height = value;
				if (!IsCanRefresh) return;
				backgroundImage.Frame = new CGRect(backgroundImage.Frame.X, backgroundImage.Frame.Y, backgroundImage.Frame.Width, Height);
				realViewGroup.Frame = new CGRect(realViewGroup.Frame.X, realViewGroup.Frame.Y, realViewGroup.Frame.Width, Height);
			}
		}


		/// <summary>
		/// 添加子控件
		/// </summary>
		public virtual void AddChidren(View view)
		{
			view.Parent = this;
			viewList.Add(view);
			realViewGroup.AddSubview(view.RealView);
			if (!IsCanRefresh) return;
			// A child added while refresh is blocked is stored and attached but not refreshed.
			refreshAddedView(view);
		}

		/// <summary>
		/// Refreshes an added view, links its subviews to their parents and refreshes its children.
		/// </summary>
		internal void refreshAddedView(View view)
		{
			view.Refresh();
			// Re-links Parent throughout the added subtree, then refreshes only a group's direct
			// children.
			addParentToAllSubViews(view);
			if (view is ViewGroup)
			{
				var group = view as ViewGroup;
				for (int i = 0; i < group.ChildrenCount; i++)
				{
					group.GetChildren(i).Refresh();
				}
			}
		}

		internal void addParentToAllSubViews(View view)
		{
			if (view is ViewGroup)
			{
				var group = view as ViewGroup;
				for (int i = 0; i < group.viewList.Count; i++)
				{
					var item = group.viewList[i];
					if (item == null)
					{
						continue;
					}
					item.Parent = group;
					addParentToAllSubViews(item);
				}
			}
		}

		/// <summary>
		/// 子项的个数
		/// </summary>
		public virtual int ChildrenCount => viewList.Count;


		/// <summary>
		/// 背景图片
		/// </summary>
		public virtual string BackgroundImagePath
		{
			get { return backgroundImagePath; }
			set
			{
				backgroundImagePath = value;
				// With a nonzero Radius, the path is stored but no image is loaded here.
				if (!IsCanRefresh || Radius != 0) return;
				backgroundImage.Image = UIImage.FromFile(FileUtils.GetImageFilePath(backgroundImagePath));
			}
		}


		/// <summary>
		/// 刷新
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			BackgroundImagePath = backgroundImagePath;
		}


		/// <summary>
		/// 移出某视图
		/// </summary>
		internal virtual void Remove(View view)
		{
			if (view == null) return;
			viewList.Remove(view);
			//已经显示在界面上
			if (view.RealView.Superview != null)
			{
				view.RealView.RemoveFromSuperview();
			}
			view.Parent = null;
		}

		//将所有子控件的Parent设定为null
		internal virtual void removeChildParent()
		{
			for (int i = 0; i < viewList.Count; i++)
			{
				var item = viewList[i];
				if (item == null) continue;
				if (item is ViewGroup)
				{
					(item as ViewGroup).removeChildParent();
				}
				item.Parent = null;
			}
		}

		/// <summary>
		/// 移出自己
		/// </summary>
		public override void RemoveFromParent()
		{
			removeChildParent();//移除控件
			base.RemoveFromParent();
		}

		/// <summary>
		/// 清空所有子控件
		/// </summary>
		public virtual void RemoveAll()
		{
			// Remove takes the child out of viewList, even when this group's own removal has
			// cleared the child's Parent; the loop ends only when the list empties.
			while (0 < viewList.Count)
			{
				Remove(GetChildren(0));
			}
		}

		public virtual void RemoveAt(int index)
		{
			// Uses the child's own RemoveFromParent; an out-of-range index gives null, and nothing
			// happens.
			GetChildren(index)?.RemoveFromParent();
		}

		public View GetChildren(int index)
		{
			// Out-of-range indexes, including any index on an empty list, give null instead of
			// throwing.
			if (index < 0 || viewList.Count - 1 < index)
			{
				return null;
			}
			return viewList[index];
		}

		public void RemoveViewByType(Type type)
		{
			for (int i = 0; i < viewList.Count; i++)
			{
				// Matches the exact type only; instances of subclasses stay in the list.
				if (viewList[i].GetType() == type)
				{
					Remove(viewList[i]);
					// Steps back because Remove shifts later items down. Example: for [A, B, C]
					// with A and B matching, A is removed at i 0, i returns to 0, and B is then
					// removed at 0.
					i--;
				}
			}
		}

		public void RemoveViewByTag(object tag)
		{
			for (int i = 0; i < viewList.Count; i++)
			{
				// The static object.Equals also treats two null tags as a match.
				if (Equals(viewList[i].Tag, tag))
				{
					Remove(viewList[i]);
					i--;
				}
			}
		}
	}
}
