/*
 * Shows child Views as horizontal pages inside a UIScrollView nested in a container UIView, with
 * the neighbouring pages peeking in at both edges. ReLocation places pages at a fixed step and
 * sets the content size. During scrolling, each page is shortened in proportion to its distance
 * from the visible center. When a drag ends, GetMovePageIndex steps PageIndex by at most one. The
 * PageIndex setter scrolls there with animation, and the animation's end raises PageChange and
 * EndScrollAction. Optional side images fill the strips beyond the first and last pages.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

namespace Shared
{
	/// <summary>
	/// 横向翻页控件
	/// </summary>
	public class HorizontalPages : ViewGroup
	{
		/// <summary>
		/// iOS端是View，Android端是ViewGroup
		/// </summary>
		private readonly MyHorizontalPages iosUIScrolView;

		public Action<HorizontalPages, int> PageChange;
		public Action StartScrollAction;
		public Action EndScrollAction;
		public Action NoMoreAction;

		/// <summary>
		/// Drags of 20 points or less snap back to the current page; the value is not scaled by
		/// Application.GetRealWidth.
		/// </summary>
		private int mTouchSlop = 20;//判断是否滚动的距离
		private nfloat transformAngle =  (nfloat) (25 * Math.PI / 180d);
		private ImageView LeftImageView;
		private ImageView RightImageView;
		private bool IsSetLeftAndRightImageView = false;
		/* 初始化为False，判断滑动方向 */
		private bool isNoMore;
		/* 动作开始 */
		private bool isStart;
		/* 当前的正在显示的View的位置参考*/
		private nfloat beforeXScrollX;

		/// <summary>
		/// Offset since the drag began, positive toward later pages: start 850, now 900 gives 50,
		/// past the slop, so the next page is chosen.
		/// </summary>
		private nfloat moveX;

		// pageIndex变化时，是否需要发送事件 
		private bool bSendPageChange = false; 
		public HorizontalPages ()
		{
			viewGroup = new UIView ();
			iosUIScrolView = new MyHorizontalPages (this);
			iosUIScrolView.Bounces = false;
			InitMyHorizontalPagesEvent ();
			realViewGroup = iosUIScrolView;
			iosUIScrolView.ShowsHorizontalScrollIndicator = false;
			viewGroup.AddSubview (iosUIScrolView);
			// rowPadding starts equal to mTCBJ + pagePadding, the sum the JMBJ and TCBJ setters
			// keep; mPageWidth stays 0 until Width, JMBJ or TCBJ is set.
			pagePadding = Application.GetRealWidth (50);
			rowPadding = Application.GetRealWidth (100);
			mTCBJ = Application.GetRealWidth (50);
		}

		/// <summary>
		/// If either image is null, nothing changes and any earlier images stay.
		/// </summary>
		public void SetLeftAndRightImageView(ImageView mLeftImageView, ImageView mRightImageView){
			if (mLeftImageView == null) {
				return;
			}
			if (mRightImageView == null) {
				return;
			}
			// Any earlier side images are taken out and the new ones inserted as Subviews 0 and 1,
			// which ReLocation reads by position; pages added before this call stay in place.
			LeftImageView?.RealView.RemoveFromSuperview ();
			RightImageView?.RealView.RemoveFromSuperview ();
			LeftImageView = mLeftImageView;
			iosUIScrolView.InsertSubview(LeftImageView.RealView, 0);//添加在滚动界面
			LeftImageView.Parent = this;
			LeftImageView.Refresh();
			RightImageView = mRightImageView;
			iosUIScrolView.InsertSubview(RightImageView.RealView, 1);//添加在滚动界面
			RightImageView.Parent = this;
			RightImageView.Refresh();
			IsSetLeftAndRightImageView = true;
			ReLocation ();
		}

        class MyHorizontalPages : UIScrollView
        {
			[Weak]
			private HorizontalPages horizontalPages;

			public MyHorizontalPages(HorizontalPages horizontalPages)
            {
				this.horizontalPages = horizontalPages;
            }

			/// <summary>
			/// Plain UIImageView instances are refused unless tagged int.MinValue, and so is any
			/// view whose description mentions the scroll indicator.
			/// </summary>
			public override void AddSubview(UIView view)
            {
				if(view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue)
				{
					//防止将自定义类的图片加载
					return;
                }
				if(view.ToString().Contains("UIScrollViewScrollIndicator"))
				{
					return;
				}
				base.AddSubview(view);
            }
        }
		private void InitMyHorizontalPagesEvent () {
			// Runs on every offset change. StartScrollAction is raised only when a page exists in
			// the drag direction. NoMoreAction is raised at most once per drag, when the first or
			// last page is pulled past its end and no page change is pending.
			iosUIScrolView.Scrolled += (s, e) => {//UIScrollView 视图滚动
				moveX = iosUIScrolView.ContentOffset.X - beforeXScrollX;
				RefreshPageView ();
				if (mTouchSlop < Math.Abs(moveX)) {
					if (!isStart) {//动作开始
						if((moveX > 0 && PageIndex < (this.ChildrenCount - 1)) || (moveX < 0 && PageIndex > 0)){
							isStart = true;
                            StartScrollAction?.Invoke();
						}
					}
					//1.当时Page Index 是最后的页面时 用户滑动到下一个页面触发NoMoreAction事件
					if (!isNoMore && !bSendPageChange) {//没有下一页了
						if ((moveX > 0 && PageIndex == (this.ChildrenCount - 1) && iosUIScrolView.ContentOffset.X > iosUIScrolView.ContentSize.Width - iosUIScrolView.Frame.Width)
							|| (moveX < 0 && PageIndex == 0 && iosUIScrolView.ContentOffset.X < 0)) {
							isNoMore = true;
                            NoMoreAction?.Invoke();
						}
					}
				}
			};
			// Each drag resets the per-gesture flags and records the offset moveX is measured
			// from.
			iosUIScrolView.DraggingStarted += (sender, e) => {//开始拖拽
				SetIsScrolling (true);
				beforeXScrollX = iosUIScrolView.ContentOffset.X;
				isStart = false;
				isNoMore = false;
			};
			// With momentum the page is chosen here; without it DraggingEnded chooses it, so each
			// drag picks a page once.
			iosUIScrolView.DecelerationStarted += delegate (object s, EventArgs e) {//滚动减速开始
				GetMovePageIndex ();
			};
			// At an end page, a step past the end is rejected by the PageIndex setter, which then
			// starts no animation and so no ScrollAnimationEnded; this sends the pending end event
			// instead.
			iosUIScrolView.DecelerationEnded += delegate (object s, EventArgs e) {
				if (bSendPageChange == false &&( PageIndex == ChildrenCount - 1 || PageIndex == 0)) {
					SendEndScrollAction();
				}
			};
			iosUIScrolView.DraggingEnded += delegate (object s, DraggingEventArgs e) {//拖拽结束
				//判断没有滑动的情况下
				if (!e.Decelerate) {
					GetMovePageIndex ();
				}
			};
			iosUIScrolView.ScrollAnimationEnded += delegate (object s, EventArgs e) {//停止自动滚动动画
				SendIfPageChange ();
				SetIsScrolling (false);
			};
		}

		/// <summary>
		/// Example: moveX -35 with slop 20 selects PageIndex - 1. Within the slop the index is
		/// reassigned to itself, which scrolls back to the current page and ends the scroll without
		/// PageChange.
		/// </summary>
		private void GetMovePageIndex () {
			if (mTouchSlop < Math.Abs (moveX)) {
				if (moveX < 0) {
					PageIndex = PageIndex - 1;
				} else if (moveX > 0) {
					PageIndex = PageIndex + 1;
				}
			} else {
				PageIndex = PageIndex;
			}
		}

		private int pagePadding;//pageView之间的宽度
		private int rowPadding;//滚动view的宽度 减去左右的bianju

		/// <summary>
		/// Pages padding
		/// </summary>
		/// <value>The jmbj.</value>
		public int JMBJ { 
			get { 
				return pagePadding; 
			} 
			set { 
				pagePadding = value;
				rowPadding = mTCBJ + pagePadding;
				RefreshScrollWidth();
				ReLocation ();
			} 
		}

		private int mTCBJ;
		/// <summary>
		/// Gets or sets the tcbj.
		/// </summary>
		/// <value>The tcbj.</value>
		public int TCBJ { 
			get { 
				return mTCBJ; 
			} 
			set { 
				// TCBJ is the width of the neighbour strip left visible at each edge, because
				// rowPadding = TCBJ + JMBJ.
				mTCBJ = value;
				rowPadding = mTCBJ + pagePadding;
				RefreshScrollWidth();
				ReLocation ();
			} 
		}
		int mScrollWidth;
		int mPageWidth;
		/// <summary>
		/// Example: frame width 1000, TCBJ 50, JMBJ 50 give rowPadding 100 and mPageWidth 800, so
		/// pages repeat every 850.
		/// </summary>
		private void RefreshScrollWidth () {
			mScrollWidth = (int)RealView.Frame.Width - (2 * rowPadding) + pagePadding;
			mPageWidth = (int)RealView.Frame.Width - (2 * rowPadding);
		}

		/// <summary>
		/// Refreshs the page view.
		/// </summary>
		private void RefreshPageView () {
			RefreshViewWithChangeHeightNew();
		}


		public int TransformAngle { 
			set { 
				this.transformAngle = (nfloat) (value * Math.PI / 180d); 
			} 
		}

		private double MaxDistance;//最大距离

		/// <summary>
		/// 滚动效果  改变高度
		/// </summary>
		private void RefreshViewWithChangeHeight () {
			if (ChildrenCount <= 0) {
				return;
			}
			if (PageIndex > ChildrenCount - 1) {
				PageIndex = ChildrenCount - 1;
			}
			MaxDistance = Width - (2 * TCBJ) - JMBJ;
			var scrollMidX = iosUIScrolView.ContentOffset.X + (iosUIScrolView.Frame.Width * 0.5f);//获取滚动视图中心点
			foreach (var view in iosUIScrolView.Subviews) {
				var actureDistance = Math.Abs (view.Center.X - scrollMidX);
				int inset = 0;
				if (actureDistance <= 0) {
					inset = 0;//当前视图的中心点等于滚动视图的中心点
				} else if (actureDistance >= MaxDistance) {
					inset = JMBJ;
				} else {
					inset = (int)((actureDistance / MaxDistance) * JMBJ);
				}
				CGRect viewFrame = view.Frame;
				viewFrame.Height = Height - inset * 2;
				viewFrame.Y = inset;
				view.Frame = viewFrame;
			}
		}
		//子控件也要改变高度
		private void RefreshSubviewHeight(View mView, nfloat height) {
			// In each child group of the page, the first ImageView tagged R takes the new height.
			// A child group tagged R takes it itself and ends the search. Exceptions are
			// swallowed.
			try
			{
				if(mView is ViewGroup)
                {
					var mViewGroup = (ViewGroup)mView;
					for (int i = 0; i < mViewGroup.ChildrenCount; i++)
					{
						if (mViewGroup.GetChildren(i) is ViewGroup)
						{
							var childGroup = (ViewGroup)mViewGroup.GetChildren(i);
							for (int j = 0; j < childGroup.ChildrenCount; j++)
							{
								if (childGroup.GetChildren(j) is ImageView && childGroup.GetChildren(j).Tag.ToString() == "R")
                                {
									childGroup.GetChildren(j).Height= (int)height;
									break;
                                }
							}
							if (childGroup.Tag.ToString() == "R")
							{
								childGroup.Height = (int)height;
								break;
							}
						}
					}
				}
			}
			catch
			{

			}
        }
		/// <summary>
		/// 滚动效果  改变高度
		/// </summary>
		private void RefreshViewWithChangeHeightNew () {
			if (ChildrenCount <= 0) {
				return;
			}
			if (PageIndex > ChildrenCount - 1) {
				PageIndex = ChildrenCount - 1;
			}
			// MaxDistance equals the page step, so a page one step from center is inset by JMBJ.
			// Example: step 850, JMBJ 50, Height 600; a page 425 away gets inset 25, so it is 550
			// high at Y 25.
			MaxDistance = Width - (2 * TCBJ) - JMBJ;
			var scrollMidX = iosUIScrolView.ContentOffset.X + (iosUIScrolView.Frame.Width * 0.5f);//获取滚动视图中心点
			for (int i = 0; i < ChildrenCount; i++)
			{
				var view = GetChildren(i).RealView;
				var child = GetChildren(i);
				var actureDistance = Math.Abs(view.Center.X - scrollMidX);
				int inset = 0;
				if (actureDistance <= 0)
				{
					inset = 0;//当前视图的中心点等于滚动视图的中心点
				}
				else if (actureDistance >= MaxDistance)
				{
					inset = JMBJ;
				}
				else
				{
					inset = (int)((actureDistance / MaxDistance) * JMBJ);
				}
				CGRect viewFrame = view.Frame;
				viewFrame.Height = Height - inset * 2;
				viewFrame.Y = inset;
				view.Frame = viewFrame;
				//子控件也要改变高度
				RefreshSubviewHeight(child, viewFrame.Height);
			}
		}
		private int pageIndex;//当前第几页Page
		private bool isScrolling;//是否在滚动停止滚动后为false
		/// <summary>
		/// 主要用用手停止滚动
		/// </summary>
		/// <value><c>true</c> if scroll enabled; otherwise, <c>false</c>.</value>
		public bool ScrollEnabled { 
			get { 
				return iosUIScrolView.ScrollEnabled; 
			} 
			set { 
				iosUIScrolView.ScrollEnabled = value; 
			} 
		}

		/// <summary>
		/// Gets or sets the index of the page.
		/// </summary>
		/// <value>The index of the page.</value>
		public int PageIndex { 
			get { 
				return pageIndex; 
			} 
			set { 
				// Out-of-range values, including any value when there are no children, are
				// ignored.
				if (value < 0 || ChildrenCount <= value) {
					return;
				}
				int beforeIndex = pageIndex;
				pageIndex = value;
				// Without IsCanRefresh the index is stored but nothing scrolls or fires.
				if (!IsCanRefresh) {
					return;
				}
				CGSize scrollSize = iosUIScrolView.Frame.Size;
				RefreshPageView ();//刷新视图
				// A page other than 0 is scrolled so its left edge sits rowPadding in; page 1 at X
				// 950 with rowPadding 100 gives offset 850.
				CGRect scrollRect = new CGRect (scrollSize.Width * pageIndex, 0, scrollSize.Width, scrollSize.Height);
				if (pageIndex != 0) {
					var pageView = GetChildren(pageIndex).RealView;
					var x = pageView.Frame.X - rowPadding;//滚动location:相当于父控件的左上角位置
					scrollRect = new CGRect(x, 0, scrollSize.Width, scrollSize.Height);
				}
				iosUIScrolView.ScrollRectToVisible (scrollRect, true);
				// A changed index leaves PageChange pending until the scroll animation ends; an
				// unchanged one ends the scroll at once.
				if (beforeIndex != pageIndex) {
					bSendPageChange = true;
					if (!isStart) {
						isStart = true;
						StartScrollAction?.Invoke ();
					}
				} else {
					SendEndScrollAction ();
				}

			}

		}

		/// <summary>
		/// isStart pairs each EndScrollAction with one StartScrollAction.
		/// </summary>
		private void SendEndScrollAction () {
			if (isStart == true) {
				isStart = false;
				EndScrollAction?.Invoke();
			}
		}

		private void SendIfPageChange() 
        {
			if (bSendPageChange == true) {
				bSendPageChange = false;
				PageChange?.Invoke (this, pageIndex);
			}
			SendEndScrollAction ();
		}

		/// <summary>
		/// Gets a value indicating whether the scrolling view is currently doing an automatic scroll or the user is dragginig but it is not set to false until the view has been physically scrolled by the user.
		/// </summary>
		/// <value><c>true</c> if isscrolling; otherwise, <c>false</c>.</value>
		public bool ISScrolling { 
			get { 
				return isScrolling; 
			} 
		}
		/// <summary>
		/// 用来判断是否滚动
		/// </summary>
		/// <param name="scrolling">滚动的标识.</param>
		private void SetIsScrolling(bool scrolling) {
			if (isScrolling == scrolling) {
				return;
			}
			RENVETOUtils.WriteLine (String.Format("HorizontalPages StartScroll: {0}", scrolling));
			isScrolling = scrolling;
		}

        /// <summary>
        /// 是否正在减速滚动
        /// </summary>
		public bool Decelerating { 
			get { 
				return iosUIScrolView.Decelerating; 
			} 
		}

		public override void AddChidren (View view) {
			base.AddChidren (view);
			ReLocation ();
		}

		public virtual  void ReLocation () {
			// Exceptions are swallowed, leaving frames as far as they were set.
			try {
				if (ChildrenCount == 0) {
					return;
				}
				// Page i sits at rowPadding + (mPageWidth + pagePadding) * i. The content ends
				// rowPadding past the last page: three pages of 800 at step 850 give 100 + 1700 +
				// 800 + 100 = 2700.
				CGRect viewOneRect = GetChildren (0).RealView.Frame;
                viewOneRect.X = rowPadding;
                viewOneRect.Y = 0;
                viewOneRect.Width = mPageWidth;
                viewOneRect.Height = iosUIScrolView.Frame.Height;
                GetChildren (0).RealView.Frame = viewOneRect;
                for (int i = 1; i < ChildrenCount; i++) {
                    CGRect pageRect = GetChildren (i).RealView.Frame;
                    pageRect.Width =mPageWidth;
                    pageRect.Height = iosUIScrolView.Frame.Height;
                    pageRect.Y = 0;
                    pageRect.X = rowPadding + (mPageWidth + pagePadding) * i;
                    GetChildren (i).RealView.Frame = pageRect;
                }
                iosUIScrolView.ContentSize = new CGSize (GetChildren (ChildrenCount - 1).RealView.Frame.Right + rowPadding, iosUIScrolView.Frame.Height);
                if (IsSetLeftAndRightImageView == true)
                {
                    // The two side images are Subviews 0 and 1, where SetLeftAndRightImageView
                    // inserts them.
                    var leftImageRect = iosUIScrolView.Subviews[0].Frame;
                    // The left image ends TCBJ from the content's start, and the right image takes
                    // the next page's slot. At the first and last page they fill the strip where a
                    // neighbour would show, and they are shrunk like a page one step away.
                    leftImageRect.X = TCBJ - mPageWidth;
                    leftImageRect.Y = JMBJ;
                    leftImageRect.Width = mPageWidth;
                    leftImageRect.Height = Height - JMBJ * 2;
                    iosUIScrolView.Subviews[0].Frame = leftImageRect;
                    var rightImageRect = iosUIScrolView.Subviews[1].Frame;
                    rightImageRect.X = rowPadding + (mPageWidth + pagePadding) * ChildrenCount;
                    rightImageRect.Y = JMBJ;
                    rightImageRect.Width = mPageWidth;
                    rightImageRect.Height = Height - JMBJ * 2;
                    iosUIScrolView.Subviews[1].Frame = rightImageRect;
                }
                RefreshPageView ();
			} catch {
                
            }
            
        }

		public override int Width { 
			get { 
				return base.Width; 
			} 
			set { 
				base.Width = value;
				// Without IsCanRefresh only the size is stored, and layout waits.
				if (!IsCanRefresh) {
					return;
				}
				RefreshScrollWidth ();
				ReLocation ();
			} 
		}
		public override int Height { 
			get { 
				return base.Height; 
			} 
			set { 
				base.Height = value;
				if (!IsCanRefresh) {
					return;
				}
				ReLocation ();
			} 
		}

		public bool Bounces { 
			get { 
				return iosUIScrolView.Bounces; 
			} 
			set { 
				iosUIScrolView.Bounces = value; 
			} 
		}

		internal override void Remove (View view) {
			base.Remove (view);
			ReLocation ();
			// With no children left, ChildrenCount - 1 is -1 and the setter ignores it.
			if (PageIndex > ChildrenCount - 1) {
				PageIndex = ChildrenCount - 1;
			}
		}

		public override void RemoveAll () {
			base.RemoveAll ();
			ReLocation ();
			PageIndex = 0;
		}

		public override void RemoveAt (int index) {
			// Indices outside viewList are ignored; valid ones go through Remove, so relayout and
			// clamping apply.
			if ((viewList.Count - 1) < index || index < 0) {
			} else {
				this.Remove (viewList [index]);
			}
		}
	}

}
