using System;
using System.Threading;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	public class LayoutTests
	{
		/// <summary>Launches before each test, so that layouts are built, as in an app, after launch.</summary>
		public LayoutTests() { TestApp.Start(); }
		static T Add<T>(T layout) where T : View { Application.MainPage.AddChidren(layout); return layout; }
		static FrameLayout Box(int w, int h, int x = 0, int y = 0) => new FrameLayout { Width = w, Height = h, X = x, Y = y };
		static UIScrollView Scroller(View v) => (UIScrollView)v.RealView;
		/// <summary>A finger moving the content by (dx, dy), released with or without a fling.</summary>
		static void Swipe(UIScrollView s, double dx, double dy, bool fling = true)
		{
			var o = s.ContentOffset;
			// The finger passes the midpoint and ends at the target offset. A positive dx or dy
			// moves the offset forward.
			s.Drag(new[] { new CGPoint(o.X + dx / 2, o.Y + dy / 2), new CGPoint(o.X + dx, o.Y + dy) }, fling);
		}
		/// <summary>
		/// Polls at most 60 times, 50 ms apart, about 3 seconds, then asserts once more so a
		/// timeout fails.
		/// </summary>
		static void WaitFor(Func<bool> done) { for (int i = 0; i < 60 && !done(); i++) Thread.Sleep(50); Assert.True(done()); }

		// The jobs, driven as an app and a finger would.

		[Fact]
		public void VerticalScrollStacksChildrenScrollsAndReports()
		{
			var layout = Add(new VerticalScrolViewLayout { Width = 375, Height = 300 });
			var boxes = new[] { Box(375, 100), Box(375, 150), Box(375, 200) };
			foreach (var b in boxes) layout.AddChidren(b);
			// Children stack from the top: 0, 100, 250. The content height is 100 + 150 + 200 =
			// 450.
			Assert.Equal(new[] { 0, 100, 250 }, Array.ConvertAll(boxes, b => b.Y));
			Assert.Equal(450, (int)Scroller(layout).ContentSize.Height);
			float reported = -1;
			layout.ScrolledEventHandler += (s, e) => reported = e.Y;
			layout.ScrollToViewIndex(1);
			Assert.Equal(100, (int)Scroller(layout).ContentOffset.Y);
			Swipe(Scroller(layout), 0, 40);
			// 100 from ScrollToViewIndex plus the 40-point swipe.
			Assert.Equal(140, reported);
			layout.ScrollEnabled = false;
			// With scrolling off, a swipe must report nothing.
			Swipe(Scroller(layout), 0, 20);
			Assert.Equal(140, reported);
			layout.VerticalScrollBarEnabled = false;
			Assert.False(Scroller(layout).ShowsVerticalScrollIndicator);
		}

		[Fact]
		public void HorizontalScrollStacksChildrenAndScrolls()
		{
			var layout = Add(new HorizontalScrolViewLayout { Width = 375, Height = 100 });
			var boxes = new[] { Box(300, 100), Box(200, 100), Box(250, 100) };
			foreach (var b in boxes) layout.AddChidren(b);
			// 0, 300, 500. The content width is 300 + 200 + 250 = 750.
			Assert.Equal(new[] { 0, 300, 500 }, Array.ConvertAll(boxes, b => b.X));
			Assert.Equal(750, (int)Scroller(layout).ContentSize.Width);
			Assert.False(Scroller(layout).ShowsHorizontalScrollIndicator);
			layout.ScrollToViewIndex(1);
			Assert.Equal(300, (int)Scroller(layout).ContentOffset.X);
			layout.ScrollEnabled = false;
			Swipe(Scroller(layout), 50, 0);
			Assert.Equal(300, (int)Scroller(layout).ContentOffset.X);
		}

		[Fact]
		public void RefreshLayoutStacksAndRefreshesOnPullAndOnCall()
		{
			var layout = Add(new VerticalRefreshLayout { Width = 375, Height = 300 });
			var boxes = new[] { Box(375, 100), Box(375, 50) };
			foreach (var b in boxes) layout.AddChidren(b);
			Assert.Equal(100, boxes[1].Y);
			int refreshes = 0;
			layout.BeginHeaderRefreshingAction = () => refreshes++;
			// An 80-point pull past the top must refresh. In ShortPullDoesNotRefresh, 40 points
			// must not.
			Swipe(Scroller(layout), 0, -80);
			Assert.Equal(1, refreshes);
			// A call while already refreshing must not start another refresh.
			layout.BeginHeaderRefreshing();
			Assert.Equal(1, refreshes);
			layout.EndHeaderRefreshing();
			Assert.Equal(0, (int)Scroller(layout).ContentOffset.Y);
			layout.BeginHeaderRefreshing();
			Assert.Equal(2, refreshes);
		}

		[Fact]
		public void LongPressMoveSwapsTilesAndReportsIt()
		{
			var layout = Add(new LongPressMoveVerticalScrolViewLayout { Width = 375, Height = 400 });
			FrameLayout a = Box(100, 100), b = Box(100, 100, 0, 100);
			layout.AddChidren(a);
			layout.AddChidren(b);
			View moved = null, target = null;
			layout.ReplaceChanged = (m, t) => { moved = m; target = t; };
			var press = layout.RealView.GestureRecognizers[0];
			// The press starts on a, at (0, 0), and ends over b, at (0, 100).
			press.Recognize(UIGestureRecognizerState.Began, new CGPoint(50, 50));
			press.Recognize(UIGestureRecognizerState.Changed, new CGPoint(50, 150));
			press.Recognize(UIGestureRecognizerState.Ended, new CGPoint(50, 150));
			Assert.Equal(new CGRect(0, 100, 100, 100), a.RealView.Frame);
			Assert.Equal(new CGRect(0, 0, 100, 100), b.RealView.Frame);
			// ReplaceChanged comes later than the gesture end, so the test waits for it.
			WaitFor(() => moved != null);
			Assert.Same(a, moved);
			Assert.Same(b, target);
		}

		[Fact]
		public void MusicLayoutReportsSwapOverTileAndLongPressElsewhere()
		{
			var layout = Add(new MusicVerticalScrolViewLayout { Width = 375, Height = 400 });
			FrameLayout a = Box(100, 100), b = Box(100, 100, 0, 100);
			layout.AddChidren(a);
			layout.AddChidren(b);
			View over = null, dragged = null, pressed = null;
			// Here the order is (tile under the finger, dragged tile), the reverse of
			// LongPressMove's (moved, target).
			layout.ReplaceChanged = (t, d) => { over = t; dragged = d; };
			layout.LongPressAction = v => pressed = v;
			var press = layout.RealView.GestureRecognizers[0];
			foreach (var (state, y) in new[] { (UIGestureRecognizerState.Began, 50), (UIGestureRecognizerState.Changed, 150), (UIGestureRecognizerState.Ended, 150) })
				press.Recognize(state, new CGPoint(50, y));
			Assert.Same(b, over);
			Assert.Same(a, dragged);
			// a must end back where it started; no frames are swapped.
			Assert.Equal(new CGRect(0, 0, 100, 100), a.RealView.Frame);
			// x 300 is past both tiles, so this must end as a long press on a.
			foreach (var (state, x) in new[] { (UIGestureRecognizerState.Began, 50), (UIGestureRecognizerState.Changed, 300), (UIGestureRecognizerState.Ended, 300) })
				press.Recognize(state, new CGPoint(x, 50));
			Assert.Same(a, pressed);
		}

		static RowLayout Row(ViewGroup parent)
		{
			var row = new RowLayout { Width = 375, Height = 60 };
			parent.AddChidren(row);
			row.AddLeftView(new Button());
			row.AddRightView(new Button());
			row.AddRightView(new Button());
			return row;
		}

		[Fact]
		public void RowSwipesOpenMenusAndHides()
		{
			var row = Row(Application.MainPage);
			int opened = 0;
			row.OpenMenuAction = () => opened++;
			var scroller = Scroller(row);
			// The offset rests at 70, the width of the one left button, with both menus hidden.
			Assert.Equal(70, (int)scroller.ContentOffset.X);
			Swipe(scroller, 50, 0, false);
			Assert.True(row.IsShowRight);
			// 70 + 140 for the two right buttons. A 50-point drag with no fling must still open
			// the menu.
			Assert.Equal(210, (int)scroller.ContentOffset.X);
			Swipe(scroller, -60, 0);
			Assert.False(row.IsShowRight);
			Assert.Equal(70, (int)scroller.ContentOffset.X);
			Swipe(scroller, -50, 0);
			Assert.True(row.IsShowLeft);
			Assert.Equal(0, (int)scroller.ContentOffset.X);
			// Two opens, right then left. The close does not count.
			Assert.Equal(2, opened);
			row.HideMenu();
			Assert.False(row.IsShowLeft);
			Assert.Equal(70, (int)scroller.ContentOffset.X);
			row.OpenLeftMenu();
			Assert.Equal(0, (int)scroller.ContentOffset.X);
		}

		[Fact]
		public void PageLayoutPagesDotsAndSwipes()
		{
			var layout = Add(new PageLayout { Width = 375, Height = 200 });
			var pages = new[] { Box(375, 200), Box(375, 200), Box(375, 200) };
			foreach (var p in pages) layout.AddChidren(p);
			Assert.Equal(new[] { 0, 375, 750 }, Array.ConvertAll(pages, p => (int)p.RealView.Frame.X));
			// Subview 1 is the scroller and subview 2 the page dots.
			var dots = (UIPageControl)layout.RealView.Subviews[2];
			Assert.Equal(3, (int)dots.Pages);
			var changes = "";
			layout.PageChange = (l, i) => changes += i;
			layout.PageIndex = 2;
			var scroller = (UIScrollView)layout.RealView.Subviews[1];
			Assert.Equal(750, (int)scroller.ContentOffset.X);
			Swipe(scroller, -250, 0);
			Assert.Equal(375, (int)scroller.ContentOffset.X);
			// Setting PageIndex raises "2". The 250-point swipe back snaps to page 1 and raises
			// "1".
			Assert.Equal("21", changes);
			Assert.Equal(1, (int)dots.CurrentPage);
			layout.RemoveAt(0);
			Assert.Equal(new[] { 0, 375 }, new[] { (int)pages[1].RealView.Frame.X, (int)pages[2].RealView.Frame.X });
			// Two pages left: 2 × 375.
			Assert.Equal(750, (int)scroller.ContentSize.Width);
			layout.RemoveAll();
			Assert.Equal(0, layout.PageIndex);
			var small = new PageLayout { Width = 10, Height = 10 };
			Add(new HorizontalPages { Y = 300, Width = 375, Height = 200 }).AddChidren(small);
			// The 10 by 10 page must be stretched to fill its page, or the tap at its centre would
			// miss it.
			Assert.Same(small.RealView, TestApp.Tap(187, 400));
		}

		[Fact]
		public void HorizontalPagesScrollToPageAndSwipe()
		{
			var pages = Add(new HorizontalPages { Width = 375, Height = 200 });
			var boxes = new[] { Box(10, 10), Box(10, 10), Box(10, 10) };
			foreach (var b in boxes) pages.AddChidren(b);
			Assert.Equal(375 - 2 * Application.GetRealWidth(100), (int)boxes[0].RealView.Frame.Width);
			pages.TCBJ = 20;
			pages.JMBJ = 30;
			// The side margin is 20 + 30 = 50, leaving a page width of 375 − 100 = 275. Each step
			// is 275 + 30 = 305.
			Assert.Equal(new[] { 50, 355, 660 }, Array.ConvertAll(boxes, b => (int)b.RealView.Frame.X));
			Assert.Equal(275, (int)boxes[1].RealView.Frame.Width);
			var log = "";
			pages.PageChange = (p, i) => log += "page" + i + " ";
			pages.StartScrollAction = () => log += "start ";
			pages.EndScrollAction = () => log += "end ";
			pages.PageIndex = 1;
			var scroller = (UIScrollView)pages.RealView.Subviews[1];
			Assert.Equal(305, (int)scroller.ContentOffset.X);
			WaitFor(() => log.EndsWith("end "));
			Swipe(scroller, 75, 0);
			Assert.Equal(610, (int)scroller.ContentOffset.X);
			// Six words and the empty tail after the last space make 7 parts.
			WaitFor(() => log.Split(' ').Length == 7);
			Assert.Equal("start page1 end start page2 end ", log);
			pages.SetLeftAndRightImageView(new ImageView(), new ImageView());
			Assert.Equal(5, scroller.Subviews.Length);
			// The first of the five subviews, 3 pages and 2 images, sits one page width left of
			// 20.
			Assert.Equal(20 - 275, (int)scroller.Subviews[0].Frame.X);
			pages.Height = 100;
			Assert.Equal(100, (int)boxes[2].RealView.Frame.Height);
		}

		[Fact]
		public void CoverFlowScrollsToPage()
		{
			var flow = Add(new CoverFlowLayout { Width = 375, Height = 200 });
			flow.RowPadding = 20;
			flow.PagePadding = 10;
			var boxes = new[] { Box(335, 200), Box(335, 200), Box(335, 200) };
			foreach (var b in boxes) flow.AddChidren(b);
			// The first page is at RowPadding 20. Each step is 335 + 10 = 345.
			Assert.Equal(new[] { 20, 365, 710 }, Array.ConvertAll(boxes, b => (int)b.RealView.Frame.X));
			var changes = "";
			flow.PageChange = (l, i) => changes += i;
			flow.PageIndex = 2;
			var scroller = (UIScrollView)flow.RealView.Subviews[1];
			// 2 × 345.
			Assert.Equal(690, (int)scroller.ContentOffset.X);
			Assert.Equal("2", changes);
			Assert.Equal(2, (int)((UIPageControl)flow.RealView.Subviews[2]).CurrentPage);
		}

		[Fact]
		public void DrawerOpensClosesAndFollowsAnEdgeDrag()
		{
			var drawer = Add(new UIDrawerLayout());
			var menu = Box(100, 100);
			var button = Box(200, 44);
			menu.AddChidren(button);
			menu.BackgroundColor = 0xFF336699;
			drawer.AddLeftView(menu);
			Assert.Equal(UIColor.FromRGBA(0x33, 0x66, 0x99, 0xFF), menu.RealView.BackgroundColor);
			// The menu is stretched to the 375-point screen width and hidden at −375.
			Assert.Equal(375, (int)menu.RealView.Frame.Width);
			Func<int> menuX = () => (int)menu.RealView.Superview.Frame.X;
			Assert.Equal(-375, menuX());
			drawer.OpenLeftMenu();
			Assert.Equal(0, menuX());
			drawer.CloseLeftMenu();
			Assert.Equal(-375, menuX());
			drawer.MoveLeftView(100);
			Assert.Equal(-275, menuX());
			TestApp.Drag((5, 300), (100, 300));
			// Dragging to x 100 is too short and must snap the drawer shut. Dragging to 250 must
			// open it.
			Assert.Equal(-375, menuX());
			TestApp.Drag((5, 300), (100, 300), (250, 300));
			Assert.Equal(0, menuX());
			// The button must take the tap while the drawer is open.
			Assert.Same(button.RealView, TestApp.Tap(150, 22));
			drawer.CloseLeftMenu();
			TestApp.Tap(5, 300);
			Assert.Equal(-375, menuX());
			drawer.OpenLeftMenu();
			TestApp.Drag((370, 300), (100, 300));
			Assert.Equal(-375, menuX());
			// In lock mode an edge drag must not open the drawer.
			drawer.IsDrawerLockMode = true;
			TestApp.Drag((5, 300), (300, 300));
			Assert.Equal(-375, menuX());
		}

		[Fact]
		public void GradientMaskColoursAndShowReachTheNativeView()
		{
			var mask = Add(new GradientMaskView { Width = 100, Height = 100 });
			mask.GradientColors = new uint[] { 0xffff0000, 0x800000ff };
			mask.IsShow = false;
			var native = (GradientMaskView.GradientButton)mask.RealView;
			// 0xffff0000 is ARGB, so it comes out as red 1, green 0, blue 0, alpha 1.
			Assert.Equal(new nfloat[] { 1, 0, 0, 1 }, native.GradientColors[0].Components);
			Assert.Equal(0, (int)native.GradientColors[1].Components[0]);
			Assert.False(native.IsShow);
		}

		// The rules the jobs rest on.

		[Fact]
		public void ChildSizeChangeRestacks()
		{
			var vertical = Add(new VerticalScrolViewLayout { Width = 375, Height = 300 });
			FrameLayout top = Box(375, 100), below = Box(375, 100);
			vertical.AddChidren(top);
			vertical.AddChidren(below);
			top.Height = 40;
			Assert.Equal(40, below.Y);
			var horizontal = new HorizontalScrolViewLayout { Width = 375, Height = 100 };
			Application.MainPage.AddChidren(horizontal);
			FrameLayout left = Box(100, 100), right = Box(100, 100);
			horizontal.AddChidren(left);
			horizontal.AddChidren(right);
			left.Width = 60;
			Assert.Equal(60, right.X);
		}

		[Fact]
		public void ScrollToIsClampedToTheContent()
		{
			var vertical = Add(new VerticalScrolViewLayout { Width = 375, Height = 300 });
			vertical.AddChidren(Box(375, 500));
			vertical.ScrollToY(900);
			// The offset is held to 500 − 300 = 200, and to 0 below. Horizontally the limit is 500
			// − 375 = 125.
			Assert.Equal(200, (int)Scroller(vertical).ContentOffset.Y);
			vertical.ScrollToY(-5);
			Assert.Equal(0, (int)Scroller(vertical).ContentOffset.Y);
			var horizontal = new HorizontalScrolViewLayout { Width = 375, Height = 100 };
			Application.MainPage.AddChidren(horizontal);
			horizontal.AddChidren(Box(500, 100));
			horizontal.ScrollToX(900);
			Assert.Equal(125, (int)Scroller(horizontal).ContentOffset.X);
		}

		[Fact]
		public void RemovingChildrenRestacks()
		{
			var layout = Add(new VerticalScrolViewLayout { Width = 375, Height = 300 });
			FrameLayout first = Box(375, 100), second = Box(375, 100);
			layout.AddChidren(first);
			layout.AddChidren(second);
			layout.RemoveAt(0);
			Assert.Equal(0, second.Y);
			Assert.Null(first.RealView.Superview);
			layout.RemoveAll();
			var again = Box(375, 50);
			layout.AddChidren(again);
			Assert.Equal(0, again.Y);
			// Short content still leaves the content height one point above the 300-point view.
			Assert.Equal(301, (int)Scroller(layout).ContentSize.Height);
		}

		[Fact]
		public void ShortPullDoesNotRefresh()
		{
			var layout = Add(new VerticalRefreshLayout { Width = 375, Height = 300 });
			int refreshes = 0;
			layout.BeginHeaderRefreshingAction = () => refreshes++;
			Swipe(Scroller(layout), 0, -40);
			Assert.Equal(0, refreshes);
		}

		[Fact]
		public void OpeningOneRowClosesTheOthers()
		{
			var first = Row(Application.MainPage);
			var second = Row(Application.MainPage);
			first.OpenRightMenu();
			Swipe(Scroller(second), 50, 0, false);
			Assert.True(second.IsShowRight);
			Assert.False(first.IsShowRight);
			// Opening one row's menu must return any other open row to its rest offset of 70.
			Assert.Equal(70, (int)Scroller(first).ContentOffset.X);
		}

		[Fact]
		public void CoverFlowSwipeRaisesPageChangeOnce()
		{
			var flow = Add(new CoverFlowLayout { Width = 375, Height = 200 });
			flow.RowPadding = 20;
			flow.PagePadding = 10;
			foreach (var b in new[] { Box(335, 200), Box(335, 200) }) flow.AddChidren(b);
			var changes = "";
			flow.PageChange = (l, i) => changes += i;
			// 345 is one page step, so exactly one change must be raised, for page 1.
			Swipe((UIScrollView)flow.RealView.Subviews[1], 345, 0);
			Assert.Equal("1", changes);
			Assert.Equal(1, flow.PageIndex);
		}
	}
}
