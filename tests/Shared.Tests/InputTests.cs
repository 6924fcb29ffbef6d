using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CoreGraphics;
using Foundation;
using Shared.IO;
using UIKit;
using Xunit;

namespace Shared.Tests
{
	using Color = System.Drawing.Color;

	public class InputTests
	{
		/// <summary>A PNG of w by h pixels: the left half one colour, the right half another.</summary>
		static string Png(int w, int h, Color left, Color right)
		{
			// Same size and colours give the same name, so repeat calls overwrite one file rather
			// than piling up new ones.
			var path = Path.Combine(Path.GetTempPath(), $"input-{w}x{h}-{left.Name}-{right.Name}.png");
			File.WriteAllBytes(path, TestApp.Png(w, h, (g, bitmap) =>
			{
				// Columns with x < w / 2 take the left colour: at w = 4 that is columns 0 and 1.
				// At w = 1, w / 2 is 0, so every pixel takes the right colour.
				for (int x = 0; x < w; x++)
					for (int y = 0; y < h; y++)
						bitmap.SetPixel(x, y, x < w / 2 ? left : right);
			}));
			return path;
		}

		static T Add<T>(T view) where T : View
		{
			Application.MainPage.AddChidren(view);
			return view;
		}

		/// <summary>
		/// Each PNG here has its own width (1 to 4 pixels), so the width tells which image is
		/// showing.
		/// </summary>
		static double Width(UIImage image) => image.Size.Width;

		[Fact]
		public void ButtonShowsItsStateAndATapRaisesMouseUp()
		{
			TestApp.Start();
			var b = Add(new Button { X = 10, Y = 20, Width = 100, Height = 40, Text = "Hello", TextColor = 0xFFFF0000, SelectedTextColor = 0xFF00FF00, BackgroundColor = 0xFF0000FF, SelectedBackgroundColor = 0xFFFFFF00 });
			var native = (UIButton)b.RealView;
			int ups = 0;
			b.MouseUpEventHandler += (s, e) => ups++;
			// (60, 40) is the centre of the button, which spans x 10 to 110 and y 20 to 60.
			TestApp.Tap(60, 40);
			Assert.Equal(1, ups);
			// Colours are ARGB with alpha in the top byte, so 0xFFFF0000 must come out as plain
			// red.
			Assert.Equal(("Hello", UIColor.Red, UIColor.Blue), (native.CurrentTitle, native.CurrentTitleColor, native.BackgroundColor));
			b.UnSelectedImagePath = Png(2, 2, Color.Red, Color.Red);
			Assert.Equal(2, Width(native.CurrentBackgroundImage));
			b.IsSelected = true;
			// Only the unselected image has been set, so the selected state must show none.
			Assert.Equal((UIColor.Green, new UIColor(1, 1, 0, 1), null), (native.CurrentTitleColor, native.BackgroundColor, native.CurrentBackgroundImage));
			b.SelectedImagePath = Png(1, 1, Color.Red, Color.Red);
			b.UnSelectedImagePath = null;
			Assert.Equal(1, Width(native.CurrentBackgroundImage));
			b.IsSelected = false;
			Assert.Equal((null, UIColor.Blue, UIColor.Red), (native.CurrentBackgroundImage, native.BackgroundColor, native.CurrentTitleColor));
			// The toggle checks that image bytes survive a change of state and show again once
			// unselected.
			b.ImageBytes = File.ReadAllBytes(Png(3, 3, Color.Red, Color.Red));
			b.IsSelected = true;
			b.IsSelected = false;
			Assert.Equal((3, UIColor.Red), (Width(native.CurrentBackgroundImage), native.CurrentTitleColor));
			b.TextSize = 20;
			b.IsBold = true;
			Assert.Equal((b.FontNameBold, 20.0), (native.Font.Name, (double)native.Font.PointSize));
			Assert.Equal(60, b.GetTextWidth());
			b.FontName = "Helvetica";
			b.IsMoreLines = true;
			b.TextAlignment = TextAlignment.CenterLeft;
			b.Padding = new Padding(1, 2, 3, 4);
			b.Enable = false;
			// IsMoreLines must give Lines = 0, meaning no line limit. With this Padding the left
			// inset must be 2, its second value.
			Assert.Equal(("Helvetica", 0L, UITextAlignment.Left, UIControlContentHorizontalAlignment.Left, 2.0, false),
				(native.Font.Name, (long)native.TitleLabel.Lines, native.TitleLabel.TextAlignment, native.HorizontalAlignment, (double)native.ContentEdgeInsets.Left, native.Enabled));
		}

		[Fact]
		public void TextViewShowsItsTextAndImageViewPrefersBytes()
		{
			TestApp.Start();
			var t = Add(new TextView { Width = 100, Height = 30, Text = "Hi", TextColor = 0x80102030, TextSize = 15, IsMoreLines = true });
			var label = (UILabel)t.RealView;
			// The ARGB value must read back unchanged, even with alpha below 0xFF.
			Assert.Equal(0x80102030u, t.TextColor);
			Assert.Equal(("Hi", UIColor.FromRGBA(0x10, 0x20, 0x30, 0x80), 15.0, UITextAlignment.Center, 0L),
				(label.Text, label.TextColor, (double)label.Font.PointSize, label.TextAlignment, (long)label.Lines));

			var image = Add(new ImageView { Width = 50, Height = 50, ImagePath = Png(2, 2, Color.Red, Color.Red) });
			var native = (UIButton)image.RealView;
			Assert.Equal(2, Width(native.CurrentBackgroundImage));
			// Bytes set before a path must still win: the width stays 3, not 4.
			image.ImageBytes = File.ReadAllBytes(Png(3, 3, Color.Red, Color.Red));
			image.ImagePath = Png(4, 4, Color.Red, Color.Red);
			Assert.Equal(3, Width(native.CurrentBackgroundImage));
		}

		[Fact]
		public void EditTextReportsTypingFocusReturnAndDelete()
		{
			TestApp.Start();
			var e = Add(new EditText { Width = 200, Height = 40, PlaceholderText = "Name", SecureTextEntry = true, IsNumberKeyboardType = true });
			var field = (UITextField)e.RealView;
			var log = new List<string>();
			e.TextChangeEventHandler += (v, text) => log.Add("text " + text);
			e.FoucsChanged += (v, f) => log.Add("focus " + f.Focus);
			e.EditorEnterAction += v => log.Add("enter");
			e.KeyEventAction += (v, key) => log.Add("key " + key);
			// Setting Text in code must also raise the text change, before any focus.
			e.Text = "a";
			field.BecomeFirstResponder();
			// Instance must point at the field that took focus.
			Assert.Same(e, EditText.Instance);
			field.InsertText("b");
			field.DeleteBackward();
			field.PressReturn();
			field.BecomeFirstResponder();
			Application.HideSoftInput();
			// On Delete, the text change comes before the key. Return drops focus before "enter"
			// is raised.
			Assert.Equal(new[] { "text a", "focus True", "text ab", "text a", "key Del", "focus False", "enter", "focus True", "focus False" }, log);
			// HideSoftInput must leave the field without focus.
			Assert.Equal(("Name", true, UIKeyboardType.NumberPad, false), (e.PlaceholderText, field.SecureTextEntry, field.KeyboardType, field.IsFirstResponder));
		}

		[Fact]
		public void EditTextViewReportsTypingAndHidesItsPlaceholderWhileThereIsText()
		{
			TestApp.Start();
			var e = Add(new EditTextView { Width = 200, Height = 80, PlaceholderText = "Note" });
			var view = (UITextView)e.RealView;
			// The placeholder label is the first subview of the native text view.
			var placeholder = (UILabel)view.Subviews[0];
			var log = new List<string>();
			e.TextChangeEventHandler += (v, text) => log.Add("text " + text);
			e.FoucsChanged += (v, f) => log.Add("focus " + f.Focus);
			e.KeyEventAction += (v, key) => log.Add("key " + key);
			e.EditorEnterAction += v => log.Add("enter");
			view.BecomeFirstResponder();
			Assert.Same(e, EditTextView.Instance);
			view.InsertText("x");
			Assert.True(placeholder.Hidden);
			view.DeleteBackward();
			Assert.False(placeholder.Hidden);
			// Unlike EditText, a newline here raises "enter" and then its text change, and keeps
			// focus.
			view.InsertText("\n");
			e.Text = "";
			Assert.False(placeholder.Hidden);
			e.Text = "y";
			Assert.True(placeholder.Hidden);
			Application.HideSoftInput();
			// Clearing Text from code shows the placeholder again; any text hides it.
			Assert.Equal(new[] { "focus True", "text x", "text ", "key Del", "enter", "text \n", "text ", "text y", "focus False" }, log);
			Assert.Equal("Note", placeholder.Text);
		}

		[Fact]
		public void SpinnerListsItsItemsAndAPickedRowStaysAfterRefresh()
		{
			TestApp.Start();
			var s = Add(new Spinner { Width = 100, Height = 40, AdapterStr = new[] { "A", "B", "C" } });
			int picked = -1;
			s.SelectedItemChanged += (v, i) => picked = i;
			var root = Application.RootFrameLayout;
			// The tap hits the centre of the 100 by 40 spinner, which opens the list.
			TestApp.Tap(50, 20);
			var list = (UIScrollView)root.Subviews.Last();
			Assert.Equal(new CGRect(0, 0, 375, 667), list.Frame);
			TestApp.Tap(100, 600); // row 1 spans y 587 to 627, above row 0 at the bottom
			Assert.Equal(("B", 1), (s.Text, picked));
			// Refresh must keep the picked row's text.
			s.Refresh();
			Assert.Equal("B", s.Text);
			// The list leaves the screen later, not during the tap, so the test polls for up to 3
			// seconds.
			Assert.True(SpinWait.SpinUntil(() => list.Superview == null, 3000));

			TestApp.Tap(50, 20);
			list = (UIScrollView)root.Subviews.Last();
			// (100, 100) lies above every row, so ending there must close the list without a pick.
			list.GestureRecognizers[0].Recognize(UIGestureRecognizerState.Ended, new CGPoint(100, 100));
			Assert.True(SpinWait.SpinUntil(() => list.Superview == null, 3000));
			s.CurrentRow = 2;
			Assert.Equal("C", s.Text);
			// With no items, a tap must add no list to the root.
			s.AdapterStr = new string[0];
			int count = root.Subviews.Length;
			TestApp.Tap(50, 20);
			Assert.Equal(count, root.Subviews.Length);
		}

		[Fact]
		public void DateAndTimeViewsReadTheChosenDate()
		{
			TestApp.Start();
			var date = Add(new DateView { Width = 300, Height = 200 });
			var time = Add(new TimeView { Width = 300, Height = 200 });
			// Local kind, so the hour and minute read back as 13:45 in local time.
			var chosen = new NSDate(new DateTime(2021, 3, 4, 13, 45, 0, DateTimeKind.Local));
			((UIDatePicker)date.RealView).Choose(chosen);
			((UIDatePicker)time.RealView).Choose(chosen);
			Assert.Equal((2021, 3, 4, 13, 45), (date.Year, date.Month, date.Day, time.Hour, time.Minute));
		}

		[Fact]
		public void ColorPickerReportsThePixelUnderTheFinger()
		{
			TestApp.Start();
			// 4 by 4 pixels shown at 40 by 40 points from (100, 100): ten points a pixel.
			var picker = Add(new ColorPicker { X = 100, Y = 100, Width = 40, Height = 40, ColorImagePath = Png(4, 4, Color.Red, Color.Lime) });
			var colours = new List<byte[]>();
			picker.ColorChaged += (v, rgb) => colours.Add(rgb);
			// x 105 is 5 points in, which falls in pixel column 0, the red half.
			TestApp.Tap(105, 100); // the top row
			Assert.Equal(new byte[] { 255, 0, 0 }, colours.Last());
			colours.Clear();
			// x 135 falls in pixel column 3, the lime half.
			TestApp.Drag((135, 120), (170, 170)); // ends past the bottom right corner
			Assert.Equal(3, colours.Count);
			// All three reports must be lime, including the point past the image.
			Assert.All(colours, c => Assert.Equal(new byte[] { 0, 255, 0 }, c));
			colours.Clear();
			// Without an image, a tap must report nothing.
			picker.ColorImagePath = null;
			TestApp.Tap(105, 100);
			Assert.Empty(colours);
		}

		[Fact]
		public void LanguageReadsTheBundleFileAndAMissingFileGivesEmpty()
		{
			// Language reads this file from the test binaries' folder, so its old contents are
			// kept and put back in finally.
			var ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.ini");
			var old = File.Exists(ini) ? File.ReadAllText(ini) : null;
			try
			{
				File.WriteAllText(ini, "[English]\n1=Open\n[Chinese]\n1=打开\n");
				// The file is only read here, so this must run after the write.
				Language.UpdateLanguage();
				Language.CurrentLanguage = "English";
				TestApp.Start();
				var b = Add(new Button { TextID = 1 });
				Assert.Equal("Open", ((UIButton)b.RealView).CurrentTitle);
				Language.CurrentLanguage = "Chinese";
				Assert.Equal("打开", Language.StringByID(1));
				Assert.Equal(new[] { "English", "Chinese" }, Language.GetAllLanguage());
				File.Delete(ini);
				Language.UpdateLanguage();
				// With the file gone, a lookup must give "", not throw.
				Assert.Equal("", Language.StringByID(1));
			}
			finally
			{
				if (old != null) File.WriteAllText(ini, old); else File.Delete(ini);
				Language.CurrentLanguage = "English";
				Language.UpdateLanguage();
			}
		}

		[Fact]
		public void FileUtilsWritesReadsFindsImagesAndDeletes()
		{
			// A fresh name keeps these files apart from any left by other runs.
			var name = "input-" + Guid.NewGuid().ToString("N");
			var skin = Path.Combine(FileUtils.RootPath, name);
			// FileUtils keeps the root it saw first; other tests may have moved Application's since.
			var root = Application.RootPath;
			Application.RootPath = FileUtils.RootPath;
			try
			{
				Assert.True(FileUtils.WriteFileByBytes(name + ".bin", new byte[] { 1, 2, 3 }));
				Assert.Equal(new byte[] { 1, 2, 3 }, FileUtils.ReadFile(name + ".bin"));
				Assert.True(FileUtils.WriteFileByInputStream(name + ".txt", new MemoryStream(Encoding.UTF8.GetBytes("a\nb"))));
				// ReadStringList must split the text on "\n".
				Assert.Equal(new[] { "a", "b" }, FileUtils.ReadStringList(name + ".txt", Encoding.UTF8));
				File.Copy(Png(2, 2, Color.Red, Color.Red), Path.Combine(FileUtils.RootPath, name + ".png"));
				Directory.CreateDirectory(skin);
				File.Copy(Png(2, 2, Color.Red, Color.Red), Path.Combine(skin, "skin.png"));
				// The skin names a subfolder of the root. GetImageFilePath must find a file in the
				// root itself, or else in the skin folder.
				Application.Skin = name;
				Assert.Equal(Path.Combine(FileUtils.RootPath, name + ".png"), FileUtils.GetImageFilePath(name + ".png"));
				Assert.Equal(Path.Combine(FileUtils.RootPath, name + "/skin.png"), FileUtils.GetImageFilePath("skin.png"));
				FileUtils.DeleteFile(Path.Combine(FileUtils.RootPath, name + ".bin"));
				// A missing file must read as an empty array, not null.
				Assert.Empty(FileUtils.ReadFile(name + ".bin"));
			}
			finally
			{
				Application.RootPath = root;
				Application.Skin = null;
				foreach (var ext in new[] { ".bin", ".txt", ".png" }) File.Delete(Path.Combine(FileUtils.RootPath, name + ext));
				if (Directory.Exists(skin)) Directory.Delete(skin, true);
			}
		}
	}
}
