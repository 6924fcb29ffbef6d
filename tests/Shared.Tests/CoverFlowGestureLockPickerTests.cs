/*
 * Drives the cover-flow, gesture-lock and picker controls with drags, taps and native row choices,
 * then checks what their callbacks report and what the native views show. CoverFlow builds a
 * 300x200 flow at y 100 holding three text views. Shown lists the texts of a picker's visible
 * labels, so the shown row of each column can be compared.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.IOS.TBL;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	public class CoverFlowGestureLockPickerTests
	{
		static (UICoverFlowView flow, View[] items) CoverFlow()
		{
			TestApp.Start();
			var flow = new UICoverFlowView { Y = 100, Width = 300, Height = 200 };
			Application.MainPage.AddChidren(flow);
			var items = new View[] { new TextView(), new TextView(), new TextView() };
			foreach (var item in items) flow.AddChidren(item);
			return (flow, items);
		}

		[Fact]
		public void CoverFlowShowsViewsInOrderAndASwipeSelectsTheNext()
		{
			var (flow, items) = CoverFlow();
			var selected = new List<int>();
			flow.OnSelectChangeEvent = selected.Add;
			var clicked = new List<int>();
			flow.OnCoverFlowViewClickEvent = clicked.Add;
			Assert.Equal(items.Select(v => v.RealView), flow.RealView.Subviews);
			flow.PageIndex = 1;
			Assert.Equal(75, (int)items[1].RealView.Frame.X);
			Assert.Equal(225, (int)items[2].RealView.Frame.X);
			// The drag moves 100 points left across the flow, which spans y 100 to 300 on screen.
			// It selects item 2 once and moves it to the centre slot at x 75.
			TestApp.Drag((250, 200), (200, 200), (150, 200));
			Assert.Equal(new[] { 2 }, selected);
			Assert.Equal(75, (int)items[2].RealView.Frame.X);
			Assert.Equal(2, flow.PageIndex);
			// A tap at x 150 hits the centred item 2. A tap at x 50 hits item 1, which now starts
			// at 75 - 150 = -75. It is reported as a click but leaves the selection unchanged.
			TestApp.Tap(150, 200);
			TestApp.Tap(50, 200);
			Assert.Equal(new[] { 2, 1 }, clicked);
			Assert.Equal(new[] { 2 }, selected);
		}

		[Fact]
		public void CoverFlowIgnoresPageIndexCountAndRemoveUpdatesTheNativeList()
		{
			var (flow, items) = CoverFlow();
			flow.PageIndex = 1;
			// With three items the pages run from 0 to 2, so 3 is ignored and the index stays 1.
			flow.PageIndex = 3;
			Assert.Equal(1, flow.PageIndex);
			flow.Remove(items[0]);
			Assert.Equal(new[] { items[1].RealView, items[2].RealView }, flow.RealView.Subviews);
			flow.RemoveAt(1);
			Assert.Equal(0, flow.PageIndex);
		}

		[Fact]
		public void GestureLockReportsTheDotsTheFingerDrew()
		{
			TestApp.Start();
			var lockView = new GestureLockView { Y = 100, Width = 300, Height = 300 };
			Application.MainPage.AddChidren(lockView);
			string drawn = null;
			int count = 0;
			lockView.OnLockVerifyEvent = (s, n) => { drawn = s; count = n; };
			// The 300x300 lock sits at y 100, so screen y 150, 250 and 350 are local rows 50, 150
			// and 250. With dots numbered 1 to 9 row by row on centres 50, 150 and 250, the path
			// crosses 1, 2, 3, 6 and 9, giving "12369" and a count of 5.
			TestApp.Drag((50, 150), (150, 150), (250, 150), (250, 250), (250, 350));
			Assert.Equal("12369", drawn);
			Assert.Equal(5, count);
		}

		static UIPickerView Picker()
		{
			TestApp.Start();
			var picker = new UIPickerView { Width = 300, Height = 200 };
			Application.MainPage.AddChidren(picker);
			return picker;
		}

		static string[] Shown(UIPickerView picker) => picker.RealView.Subviews.OfType<UILabel>().Where(l => !l.Hidden).Select(l => l.Text).ToArray();

		[Fact]
		public void PickerColumnsReportTheUsersSelection()
		{
			var picker = Picker();
			int[] got = null;
			picker.OnSelectChangeEvent = (a, b, c) => got = new[] { a, b, c };
			picker.setNPicker(new List<string> { "a", "b" }, new List<string> { "x", "y", "z" }, null);
			((RENVETOPickerView)picker.RealView).Choose(2, 1);
			// Choose(2, 1) reports index 2 in the second column and shows "z", so its first
			// argument is the row and its second the column. The null third list leaves the third
			// index at 0.
			Assert.Equal(new[] { 0, 2, 0 }, got);
			Assert.Equal(new[] { "a", "z" }, Shown(picker));
		}

		[Fact]
		public void PickerLinkedColumnFollowsTheFirstAndANullSecondListSendsNothing()
		{
			var picker = Picker();
			int[] got = null;
			picker.OnSelectChangeEvent = (a, b, c) => got = new[] { a, b, c };
			picker.setPicker(new List<string> { "A", "B" }, new List<List<string>> { new List<string> { "a1", "a2" }, new List<string> { "b1" } });
			picker.setCurrentItems(0, 1, 0);
			Assert.Equal(new[] { "A", "a2" }, Shown(picker));
			Assert.Null(got);
			((RENVETOPickerView)picker.RealView).Choose(1, 0);
			Assert.Equal(new[] { 1, 0, 0 }, got);
			Assert.Equal(new[] { "B", "b1" }, Shown(picker));
			picker.setPicker(new List<string> { "C" }, null);
			Assert.Equal(new[] { "B", "b1" }, Shown(picker));
		}
	}
}
