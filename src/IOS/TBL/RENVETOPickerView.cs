using System;
using System.Collections.Generic;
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
	/// Up to three wheels side by side on UIKit's picker, each showing its selected row in a centre label.
	/// SetNPicker gives independent wheels; SetPicker two linked ones, the second listing what the first's
	/// selection keys (an NSArray of one-key NSDictionary). The user's turn of a wheel reaches the model's
	/// Selected, which reports it; selecting from code does not.
	/// </summary>
	public class RENVETOPickerView : UIKit.UIPickerView
	{
		string[][] columns = new string[0][];
		NSDictionary[] linked;
		readonly UILabel[] labels = new UILabel[3];

		public RENVETOPickerviewChangedDelegate MChangedDelegate { get; set; }

		public RENVETOPickerView()
		{
			Model = new PickerModel(this);
			for (int i = 0; i < 3; i++)
			{
				labels[i] = new UILabel { TextAlignment = UITextAlignment.Center, Hidden = true };
				AddSubview(labels[i]);
			}
		}

		public void InitWithFrameArc(CGRect frame)
		{
			Frame = frame;
			Reload();
		}

		static string[] Strings(NSArray array)
		{
			var strings = new string[array.Count];
			for (int i = 0; i < strings.Length; i++)
			{
				strings[i] = array[i].ToString();
			}
			return strings;
		}

		public void SetNPicker(NSArray first, NSArray second, NSArray third)
		{
			linked = null;
			var lists = new List<string[]>();
			foreach (var array in new[] { first, second, third })
			{
				if (array != null)
				{
					lists.Add(Strings(array));
				}
			}
			columns = lists.ToArray();
			SetCurrentItems(0, 0, 0);
		}

		public void SetPicker(NSMutableArray array)
		{
			linked = new NSDictionary[array.Count];
			var keys = new string[linked.Length];
			for (int i = 0; i < linked.Length; i++)
			{
				linked[i] = (NSDictionary)array[i];
				keys[i] = linked[i].Keys[0].ToString();
			}
			columns = new[] { keys, new string[0] };
			SetCurrentItems(0, 0, 0);
		}

		/// <summary>Selects the rows of the wheels shown; the rest stay at 0.</summary>
		public void SetCurrentItems(int option1, int option2, int option3)
		{
			int[] options = { option1, option2, option3 };
			for (int i = 0; i < columns.Length; i++)
			{
				Select(options[i], i, false);
			}
			Reload();
		}

		public void SetTextColorCenter(UIColor color, int indexID)
		{
			if (indexID >= 0 && indexID < 3)
			{
				labels[indexID].TextColor = color;
			}
		}

		public void SetPickerTextSize(float size)
		{
			foreach (var label in labels)
			{
				label.Font = label.Font.WithSize(size);
			}
		}

		/// <summary>The wheel's selected row, 0 for a wheel not shown.</summary>
		nint Row(int column)
		{
			return column < columns.Length ? SelectedRowInComponent(column) : 0;
		}

		/// <summary>Keeps each wheel's selection within its rows and shows it in the wheel's centre label.</summary>
		void Reload()
		{
			double width = Bounds.Width / Math.Max(1, columns.Length);
			for (int i = 0; i < 3; i++)
			{
				labels[i].Hidden = i >= columns.Length;
				labels[i].Text = null;
				labels[i].Frame = new CGRect(width * i, 0, width, Bounds.Height);
				if (i >= columns.Length)
				{
					continue;
				}
				if (i == 1 && linked?.Length > 0)
				{
					columns[1] = Strings((NSArray)linked[SelectedRowInComponent(0)].Values[0]);
				}
				int row = Math.Max(0, Math.Min((int)SelectedRowInComponent(i), columns[i].Length - 1));
				Select(row, i, false);
				if (columns[i].Length > 0)
				{
					labels[i].Text = columns[i][row];
				}
			}
		}

		/// <summary>The wheels' data source (the columns) and delegate (the user's turn).</summary>
		class PickerModel : UIPickerViewModel
		{
			readonly RENVETOPickerView picker;

			public PickerModel(RENVETOPickerView picker)
			{
				this.picker = picker;
			}

			public override nint GetComponentCount(UIKit.UIPickerView pickerView)
			{
				return picker.columns.Length;
			}

			public override nint GetRowsInComponent(UIKit.UIPickerView pickerView, nint component)
			{
				return picker.columns[component].Length;
			}

			/// <summary>The user turned a wheel to row: a turned first linked wheel brings the second back to its top.</summary>
			public override void Selected(UIKit.UIPickerView pickerView, nint row, nint component)
			{
				if (picker.linked != null && component == 0)
				{
					picker.Select(0, 1, false);
				}
				picker.Reload();
				picker.MChangedDelegate?.SelectIndex2(picker.Row(0), picker.Row(1), picker.Row(2));
			}
		}
	}
}
