/*
 * Drives each seek bar through simulated touches on a fresh TestApp window and checks the progress
 * it ends on and the events it raises. Add places a bar on Application.MainPage, and the
 * reflective helpers Make, Record and Progress let one theory run over bar types chosen by name in
 * the Bars table. The finger paths and the expected event strings in Bars belong together: each
 * path visits 17, 50 and 83 percent of the default bar, and each string lists what that bar type
 * passes on. Every test calls TestApp.Start first, so no bar carries over from an earlier test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	public class SeekBarTests
	{
		// A finger at 1/6, 1/2 and 5/6 of a 200x200 bar at (50,100): along x, up along y, or round the dial.
		static readonly (double, double)[] AlongX = { (84, 200), (150, 200), (216, 200) };
		/// <summary>
		/// Finger y is measured up from the bar's bottom edge at 300: 300 - 266 = 34 points, and 34
		/// of 200 is 17 percent.
		/// </summary>
		static readonly (double, double)[] UpY = { (150, 266), (150, 200), (150, 134) };
		/// <summary>
		/// These are the left edge, the top and the right edge of the circle around the centre
		/// (150, 200) with radius 100.
		/// </summary>
		static readonly (double, double)[] Round = { (51, 200), (150, 100), (249, 200) };

		/// <summary>
		/// The defaults give the 200x200 bar at (50,100) that AlongX, UpY and Round are computed
		/// for, and the bar comes back with its own type so tests can still reach its properties.
		/// </summary>
		static T Add<T>(T bar, int x = 50, int y = 100, int width = 200, int height = 200) where T : View
		{
			bar.X = x; bar.Y = y; bar.Width = width; bar.Height = height;
			Application.MainPage.AddChidren(bar);
			return bar;
		}

		/// <summary>Records the wrapper's events as "start", the progress, and "stopN".</summary>
		static List<string> Record(View bar)
		{
			var log = new List<string>();
			var t = bar.GetType();
			// The handlers are public fields looked up by name, so one recorder serves every type
			// Make builds. A bar without such a field makes GetField return null, and SetValue
			// then throws NullReferenceException.
			t.GetField("OnStartTrackingTouchEvent").SetValue(bar, (EventHandler<bool>)((s, e) => log.Add("start")));
			t.GetField("OnProgressChangedEvent").SetValue(bar, (EventHandler<int>)((s, p) => log.Add("" + p)));
			t.GetField("OnStopTrackingTouchEvent").SetValue(bar, (EventHandler<int>)((s, p) => log.Add("stop" + p)));
			return log;
		}

		/// <summary>
		/// Looks the name up in the assembly that defines View, so "ArcSeekBar" becomes
		/// Shared.ArcSeekBar; the type needs a public parameterless constructor.
		/// </summary>
		static View Make(string name) => (View)Activator.CreateInstance(typeof(View).Assembly.GetType("Shared." + name));
		static int Progress(View bar) => (int)bar.GetType().GetProperty("Progress").GetValue(bar);

		/// <summary>
		/// Each row holds a type name, a finger path and the expected log. Rows without 50 drop the
		/// middle move, and rows with a repeated 83 report that value twice before the stop.
		/// </summary>
		public static readonly TheoryData<string, (double, double)[], string> Bars = new TheoryData<string, (double, double)[], string>
		{
			{ "ArcSeekBar", Round, "start 17 50 83 stop83" },
			{ "DiyArcSeekBar", Round, "start 17 50 83 stop83" },
			{ "ArcScaleSeekBar", Round, "start 17 83 stop83" },
			{ "DiyImageSeekBar", AlongX, "start 17 83 stop83" },
			{ "DiyImageVerticalSeekBar", UpY, "start 17 83 stop83" },
			{ "WaveSeekBar", UpY, "start 17 50 83 83 stop83" },
			{ "WaveSeekBarOn", UpY, "start 17 50 83 83 stop83" },
			{ "CurtainSeekBar", AlongX, "start 17 50 83 83 stop83" },
			{ "CurtainSeekBarOn", AlongX, "start 17 50 83 83 stop83" },
			{ "CurtainSingleSeekBar", AlongX, "start 17 50 83 83 stop83" },
			{ "CurtainRollSeekBar", UpY, "start 17 50 83 83 stop83" },
			{ "CurtainRollSeekBarOn", UpY, "start 17 50 83 83 stop83" },
		};

		/// <summary>
		/// Whatever a bar drops along the way, each type must end at 83, the last point of its
		/// path.
		/// </summary>
		[Theory, MemberData(nameof(Bars))]
		public void DragReportsTheProgressUnderTheFinger(string name, (double, double)[] drag, string events)
		{
			TestApp.Start();
			var bar = Add(Make(name));
			var log = Record(bar);
			TestApp.Drag(drag);
			Assert.Equal(events, string.Join(" ", log));
			Assert.Equal(83, Progress(bar));
		}

		[Fact]
		public void HorizontalSeekBarFollowsTheFingerUpToMax()
		{
			TestApp.Start();
			// The expected changes 10 and 100 equal the finger's offsets from the bar's left edge:
			// 60 - 50 and 150 - 50.
			var bar = Add(new HorizontalSeekBar { Max = 200, DelayTime = 0 }, width: 209, height: 30);
			var changes = new List<int>();
			bar.ProgressChanged = (v, p) => changes.Add(p);
			TestApp.Drag((60, 115), (150, 115));
			Assert.Equal(new[] { 10, 100 }, changes);
			bar.Refresh();
			Assert.Equal(100, bar.Progress);
		}

		[Fact]
		public void VerticalSeekBarPutsMaxAtTheTop()
		{
			TestApp.Start();
			// The bar spans y 100 to 324. The expected 150 is Max 200 less the finger's 50 points
			// below the top edge (150 - 100), so larger values lie higher up.
			var bar = Add(new VerticalSeekBar { Max = 200, DelayTime = 0 }, width: 40, height: 224);
			var changes = new List<int>();
			bar.ProgressChanged = (v, p) => changes.Add(p);
			TestApp.Drag((70, 300), (70, 150));
			Assert.Equal(new[] { 150 }, changes);
			bar.Refresh();
			Assert.Equal(150, bar.Progress);
			bar.Progress = 30;
			Assert.Equal(30, bar.Progress);
		}

		/// <summary>
		/// Reduces each Bars row to its name so that tests needing only the type run over the same
		/// list.
		/// </summary>
		public static IEnumerable<object[]> Names => Bars.Select(row => new[] { row[0] });

		[Theory, MemberData(nameof(Names))]
		public void ProgressFromCodeStaysInRangeAndRaisesNothing(string name)
		{
			TestApp.Start();
			var bar = Add(Make(name));
			var log = Record(bar);
			var t = bar.GetType();
			// With the range set to 10..50, 80 reads back as 50 and -5 as 10, and the empty log
			// shows that neither set raises an event.
			t.GetProperty("MinValue").SetValue(bar, 10);
			t.GetProperty("MaxValue").SetValue(bar, 50);
			t.GetProperty("Progress").SetValue(bar, 80);
			Assert.Equal(50, Progress(bar));
			t.GetProperty("Progress").SetValue(bar, -5);
			Assert.Equal(10, Progress(bar));
			Assert.Empty(log);
		}

		[Fact]
		public void ThrottledBarPassesAChangeAgainAfter300Ms()
		{
			TestApp.Start();
			var log = Record(Add(new DiyImageSeekBar()));
			// Touches are sent one by one, not through Drag, so that a pause can sit between
			// moves. Without a pause this bar drops 50 (see Bars). Here 50 is still dropped, but
			// after the 350 ms wait the move to 216 reports 83, and 83 comes once more before the
			// stop.
			TestApp.Window.SendTouch(UITouchPhase.Began, new CGPoint(84, 200));
			TestApp.Window.SendTouch(UITouchPhase.Moved, new CGPoint(150, 200));
			Thread.Sleep(350);
			TestApp.Window.SendTouch(UITouchPhase.Moved, new CGPoint(216, 200));
			TestApp.Window.SendTouch(UITouchPhase.Ended, new CGPoint(216, 200));
			Assert.Equal("start 17 83 83 stop83", string.Join(" ", log));
		}

		[Fact]
		public void TouchesAreIgnoredWhenTurnedOff()
		{
			TestApp.Start();
			var arc = Add(new ArcSeekBar { IsClickable = false });
			var log = Record(arc);
			// The bars sit apart: h spans y 320-350, and v spans x 300-340 and y 100-324. Each
			// drag below lands on only one of the three bars.
			var h = Add(new HorizontalSeekBar { IsCanScrolled = false }, y: 320, height: 30);
			var v = Add(new VerticalSeekBar { IsCanScrolled = false }, x: 300, width: 40, height: 224);
			var changes = new List<int>();
			h.ProgressChanged = v.ProgressChanged = (s, p) => changes.Add(p);
			TestApp.Drag(Round);
			TestApp.Drag((60, 335), (150, 335));
			TestApp.Drag((320, 300), (320, 150));
			Assert.Empty(log);
			Assert.Empty(changes);
			Assert.Equal(0, arc.Progress);
			Assert.Equal(0, h.Progress);
		}

		[Fact]
		public void ArcFollowsItsOpenAngleAndClampsInTheGap()
		{
			TestApp.Start();
			// Open 180: the arc runs from the left over the top to the right.
			var log = Record(Add(new ArcSeekBar { OpenAngle = 180 }));
			// Relative to the centre (150,200), the point (50,100) lies up and to the left,
			// halfway from the left end to the top, which gives 25. The first and last points lie
			// just left and right of straight down, in the gap: the first adds no value to the
			// log, and the last clamps to 100.
			TestApp.Drag((140, 290), (50, 100), (160, 290));
			Assert.Equal("start 25 100 stop100", string.Join(" ", log));
		}

		[Fact]
		public void InvertedBarsCountFromTheOtherEnd()
		{
			TestApp.Start();
			var h = Add(new CurtainSeekBarOn { IsInvertedProgress = true }, height: 50);
			var v = Add(new CurtainRollSeekBarOn { IsInvertedProgress = true }, y: 300, width: 50);
			// Bar h spans x 50-250, so 84 is 34 points in, or 17 percent. Inverted, that gives 83,
			// while NowProgressX keeps the raw 34.
			TestApp.Drag((84, 120));
			// Bar v spans y 300-500, so 334 is 34 points below the top, or 83 percent counted
			// upward. Inverted, that gives 17, while NowProgressY keeps 34.
			TestApp.Drag((70, 334));
			Assert.Equal(83, h.Progress);
			Assert.Equal(34, h.NowProgressX);
			Assert.Equal(17, v.Progress);
			Assert.Equal(34, v.NowProgressY);
		}

		[Fact]
		public void HorizontalAndVerticalSeekBarsShowTheirColours()
		{
			TestApp.Start();
			var h = Add(new HorizontalSeekBar { ProgressColor = 0xFF336699, BackgroundColor = 0x80102030 }, height: 30);
			var v = Add(new VerticalSeekBar { ProgressColor = 0xFF336699, BackgroundColor = 0x80102030 }, y: 300, width: 40);
			var slider = (UISlider)h.RealView;
			var views = v.RealView.Subviews; // track, progress, thumb
			// ARGB 0xFF336699 gives 51,102,153 fully opaque, and 0x80102030 gives 16,32,48 at
			// alpha 128. The progress colour goes to the minimum track or the middle subview, and
			// the background colour to the maximum track or the first subview.
			var colours = "UIColor(51,102,153,255) UIColor(16,32,48,128)";
			Assert.Equal(colours, $"{slider.MinimumTrackTintColor} {slider.MaximumTrackTintColor}");
			Assert.Equal(colours, $"{views[1].BackgroundColor} {views[0].BackgroundColor}");
		}
	}
}
