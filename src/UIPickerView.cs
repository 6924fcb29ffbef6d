/*
 * Wraps a native picker with up to three columns and forwards the selected row of each column to
 * OnSelectChangeEvent. Columns are supplied either as independent lists through setNPicker or as
 * linked lists through setPicker, where each first-column entry keys its own second column.
 * Colours arrive as 0xAARRGGBB integers and are split into UIColor components. Geometry setters
 * resend the whole frame after each change.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared
{
    public class UIPickerView : View
    {
        OnSelectChangeListener mOnSelectChangeListener;
        /// <summary>
        /// Receives the three selected indices in column order; assigning with = replaces any
        /// earlier handler.
        /// </summary>
        public Action<int, int, int> OnSelectChangeEvent;

        private Shared.IOS.TBL.RENVETOPickerView mRENVETOPickerView { set => uiView = value; get => uiView as Shared.IOS.TBL.RENVETOPickerView; }

        public UIPickerView() : base()
        {
            mRENVETOPickerView = new IOS.TBL.RENVETOPickerView();
            mRENVETOPickerView.MChangedDelegate = new OnSelectChangeListener(this);
        }

        private void RefreshFrame()
        {
            // Sends all four current values, so setting X, Y, Width and Height one by one sends
            // four frames in turn.
            mRENVETOPickerView.InitWithFrameArc(new CGRect(X,Y,Width,Height));
        }

        public override int Width
        {
            get => base.Width;
            set
            {
                // The base value is stored before RefreshFrame so that the new width is in the
                // frame sent.
                base.Width = value;
                RefreshFrame();
            }
        }

        public override int Height
        {
            get => base.Height;
            set
            {
                base.Height = value;
                RefreshFrame();
            }
        }

        public override int X
        {
            get => base.X;
            set
            {
                base.X = value;
                RefreshFrame();
            }
        }

        public override int Y
        {
            get => base.Y;
            set
            {
                base.Y = value;
                RefreshFrame();
            }
        }

        public void setCurrentItems(int option1, int option2, int option3)
        {
            // The three indices are passed through unchanged, with no range check on this side.
            mRENVETOPickerView.SetCurrentItems(option1, option2, option3);
        }
        public void setNPicker(List<string> mFirstList, List<string> mSecondList, List<string> mThirdList)
        {
            // Without a first list nothing is sent, whatever the other two lists hold.
            if (mFirstList == null)
            {
                return;
            }

            // Columns cascade: a null second list sends one column even if a third list is given,
            // so (["a"], null, ["x"]) shows only the first column.
            if (mSecondList == null)
            {
                mRENVETOPickerView.SetNPicker(NSArray.FromObjects(mFirstList.ToArray()),null,null);
            }
            else
            {
                if (mThirdList == null)
                {
                    mRENVETOPickerView.SetNPicker(NSArray.FromObjects(mFirstList.ToArray()),
                        NSArray.FromObjects(mSecondList.ToArray()), null);
                }
                else
                {
                    mRENVETOPickerView.SetNPicker(NSArray.FromObjects(mFirstList.ToArray()),
                        NSArray.FromObjects(mSecondList.ToArray()),
                        NSArray.FromObjects(mThirdList.ToArray()));
                }
            }
        }
        /// <summary>
        /// Linked columns: each first-list item keys its own second-column list. ["A","B"] with
        /// [["a1","a2"],["b1"]] becomes [{A:[a1,a2]},{B:[b1]}]. A null list or unequal counts
        /// sends nothing.
        /// </summary>
        public void setPicker(List<string> mFirstList, List<List<string>> mSecondList)
        {
            if (mFirstList == null || mSecondList == null)
            {
                return;
            }
            if (mFirstList.Count != mSecondList.Count)
            {
                return;
            }
            // Built in first-list order with one single-entry dictionary per item, so the column
            // order matches mFirstList.
            var array = new NSMutableArray();
            for (int i = 0; i < mFirstList.Count; i++)
            {
                // Duplicate first-list names still produce separate dictionaries, one for each
                // position.
                array.Add(NSDictionary.FromObjectAndKey(NSArray.FromObjects(mSecondList[i].ToArray()), new NSString(mFirstList[i])));
            }
            mRENVETOPickerView.SetPicker(array);
        }

        /// <summary>
        /// mColor uses the same 0xAARRGGBB split as the other colour setters. indexID reaches the
        /// native call unchanged.
        /// </summary>
        public void setTextColorCenter(uint mColor, int indexID)
        {
            var red = (byte)((mColor / 256 / 256) % 256);
            var green = (byte)((mColor / 256) % 256);
            var blue = (byte)((mColor) % 256);
            var alpha = (byte)((mColor / 256 / 256 / 256) % 256);
            mRENVETOPickerView.SetTextColorCenter(UIColor.FromRGBA(red, green, blue, alpha), indexID);
        }
        public float TextSize { set => mRENVETOPickerView.SetPickerTextSize(value); }
        /// <summary>
        /// Holds the last background colour set; no getter exposes it.
        /// </summary>
        private uint pickerBackgroundColor;

        public uint PickerBackgroundColor
        {
            set
            {
                pickerBackgroundColor = value;

                var red = (byte)((pickerBackgroundColor / 256 / 256) % 256);
                var green = (byte)((pickerBackgroundColor / 256) % 256);
                var blue = (byte)((pickerBackgroundColor) % 256);
                var alpha = (byte)((pickerBackgroundColor / 256 / 256 / 256) % 256);
                mRENVETOPickerView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        public class OnSelectChangeListener : Shared.IOS.TBL.RENVETOPickerviewChangedDelegate
        {
            [Weak]
            UIPickerView pickerView;
            public OnSelectChangeListener(UIPickerView view) : base()
            {
                pickerView = view;
            }

            /// <summary>
            /// The native nint indices are cast to int before forwarding, and the handler gets no
            /// sender.
            /// </summary>
            public override void SelectIndex2(nint selectIndex1, nint selectIndex2, nint selectIndex3)
            {
                pickerView.OnSelectChangeEvent?.Invoke((int)selectIndex1, (int)selectIndex2, (int)selectIndex3);
            }
        }
    }

}
