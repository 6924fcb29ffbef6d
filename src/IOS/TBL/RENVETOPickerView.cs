using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>Told the three wheels' rows (0 for a wheel not shown) when the user turns one.</summary>
	public class RENVETOPickerviewChangedDelegate : NSObject
	{
		public virtual void SelectIndex2(nint selectIndex1, nint selectIndex2, nint selectIndex3) { }
	}

	/// <summary>
	/// Up to three wheels side by side, each showing its selected row in a centre label. SetNPicker gives
	/// independent wheels; SetPicker two linked ones, the second listing what the first's selection keys
	/// (an NSArray of one-key NSDictionary). Select plays the user's turn of a wheel and reports; selecting
	/// from code does not.
	/// </summary>
	public class RENVETOPickerView : UIView
	{
		string[][] columns = new string[0][];
		NSDictionary[] linked;
		readonly int[] rows = new int[3];
		readonly UILabel[] labels = new UILabel[3];

		public RENVETOPickerviewChangedDelegate MChangedDelegate { get; set; }

		public RENVETOPickerView()
		{
			for (int i = 0; i < 3; i++) AddSubview(labels[i] = new UILabel { TextAlignment = UITextAlignment.Center, Hidden = true });
		}

		public void InitWithFrameArc(CGRect frame)
		{
			Frame = frame;
			Reload();
		}

		static string[] Strings(NSArray array) => Enumerable.Range(0, (int)array.Count).Select(i => array[i].ToString()).ToArray();

		public void SetNPicker(NSArray first, NSArray second, NSArray third)
		{
			linked = null;
			columns = new[] { first, second, third }.Where(a => a != null).Select(Strings).ToArray();
			SetCurrentItems(0, 0, 0);
		}

		public void SetPicker(NSMutableArray array)
		{
			linked = Enumerable.Range(0, (int)array.Count).Select(i => (NSDictionary)array[i]).ToArray();
			columns = new[] { linked.Select(d => d.Keys[0].ToString()).ToArray(), new string[0] };
			SetCurrentItems(0, 0, 0);
		}

		public void SetCurrentItems(int option1, int option2, int option3)
		{
			rows[0] = option1; rows[1] = option2; rows[2] = option3;
			Reload();
		}

		/// <summary>The user turns wheel column to row: a turned first linked wheel brings the second back to its top.</summary>
		public void Select(int column, int row)
		{
			if (column < 0 || column >= columns.Length || row < 0 || row >= columns[column].Length) return;
			rows[column] = row;
			if (linked != null && column == 0) rows[1] = 0;
			Reload();
			MChangedDelegate?.SelectIndex2(rows[0], rows[1], rows[2]);
		}

		public void SetTextColorCenter(UIColor color, int indexID)
		{
			if (indexID >= 0 && indexID < 3) labels[indexID].TextColor = color;
		}

		public void SetPickerTextSize(float size)
		{
			foreach (var label in labels) label.Font = label.Font.WithSize(size);
		}

		void Reload()
		{
			double w = Bounds.Width / Math.Max(1, columns.Length);
			for (int i = 0; i < 3; i++)
			{
				if (i == 1 && linked?.Length > 0) columns[1] = Strings((NSArray)linked[rows[0]].Values[0]);
				var column = i < columns.Length ? columns[i] : new string[0];
				rows[i] = Math.Max(0, Math.Min(rows[i], column.Length - 1));
				labels[i].Hidden = i >= columns.Length;
				labels[i].Text = column.Length > 0 ? column[rows[i]] : null;
				labels[i].Frame = new CGRect(w * i, 0, w, Bounds.Height);
			}
		}
	}
}
