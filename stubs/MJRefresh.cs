// Small working replacement of MJRefresh (a third-party iOS library): a pull-down refresh header for a
// scroll view. It sits above the content; a drag that pulls the content down past the header's height
// and is released begins refreshing, which runs the refreshing block; EndRefreshing goes back to idle.
using System;
using System.Runtime.CompilerServices;
using CoreGraphics;
using UIKit;

namespace MJRefresh
{
	public enum MJRefreshState { Idle = 1, Pulling, Refreshing }

	public partial class MJRefreshNormalHeader : UIView
	{
		public const float HeaderHeight = 54;
		public MJRefreshNormalHeader() : base(new CGRect(0, -HeaderHeight, 0, HeaderHeight)) { AddSubview(LastUpdatedTimeLabel); }
		public UILabel LastUpdatedTimeLabel { get; } = new UILabel();
		public Action RefreshingBlock { get; set; }
		public MJRefreshState State { get; private set; } = MJRefreshState.Idle;
		public bool Refreshing => State == MJRefreshState.Refreshing;
		UIScrollView scrollView;

		internal void Attach(UIScrollView view)
		{
			scrollView = view;
			Frame = new CGRect(0, -HeaderHeight, view.Frame.Width, HeaderHeight);
			view.Scrolled += (s, e) =>
			{
				if (State != MJRefreshState.Refreshing && view.Dragging)
					State = view.ContentOffset.Y <= -HeaderHeight ? MJRefreshState.Pulling : MJRefreshState.Idle;
			};
			view.DraggingEnded += (s, e) => { if (State == MJRefreshState.Pulling) BeginRefreshing(); };
		}
		public void BeginRefreshing()
		{
			if (Refreshing) return;
			State = MJRefreshState.Refreshing;
			if (scrollView != null) scrollView.ContentInset = new UIEdgeInsets(HeaderHeight, 0, 0, 0);
			RefreshingBlock?.Invoke();
		}
		public void EndRefreshing()
		{
			State = MJRefreshState.Idle;
			if (scrollView != null) { scrollView.ContentInset = UIEdgeInsets.Zero; scrollView.ContentOffset = new CGPoint(scrollView.ContentOffset.X, 0); }
		}
	}

	public static class UIScrollView_MJRefresh
	{
		static readonly ConditionalWeakTable<UIScrollView, MJRefreshNormalHeader> headers = new ConditionalWeakTable<UIScrollView, MJRefreshNormalHeader>();
		public static void SetMj_header(this UIScrollView scrollView, MJRefreshNormalHeader header)
		{
			headers.Remove(scrollView);
			headers.Add(scrollView, header);
			scrollView.InsertSubview(header, 0);
			header.Attach(scrollView);
		}
		public static MJRefreshNormalHeader Mj_header(this UIScrollView scrollView) => headers.TryGetValue(scrollView, out var h) ? h : null;
	}
}
