/*
 * Wraps a native cover-flow carousel that shows a list of shared View objects and reports
 * selections and taps. Children are kept in viewList. Every add or remove rebuilds the native view
 * array from their RealView values and clamps pageIndex into the new range. The listener attached
 * in the constructor updates pageIndex when the native view reports a selection, so PageIndex
 * reflects user scrolling as well as values set here. Geometry setters resend the full frame after
 * each change.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared
{
    public class UICoverFlowView : View
    {
        /// <summary>
        /// Rebuilt on each list change; it holds each child's RealView in viewList order.
        /// </summary>
        UIView[] mNativeViews;
        int pageIndex;
        List<View> viewList = new List<View>();
        /// <summary>
        /// One ViewGroup created in the constructor and given to every child as its Parent.
        /// </summary>
        private ViewGroup sharedParent;
        OnSelectChangeListener mOnSelectChangeListener;
        /// <summary>
        /// Public Action fields: = replaces any earlier handler, and both receive the index as an
        /// int.
        /// </summary>
        public Action<int> OnCoverFlowViewClickEvent;
        public Action<int> OnSelectChangeEvent;

        private Shared.IOS.TBL.RENVETOCoverFlow mRENVETOCoverFlow { set => uiView = value; get => uiView as Shared.IOS.TBL.RENVETOCoverFlow; }

        public UICoverFlowView() : base()
        {
            mRENVETOCoverFlow = new IOS.TBL.RENVETOCoverFlow();
            mRENVETOCoverFlow.Delegate = mOnSelectChangeListener = new OnSelectChangeListener(this);
            sharedParent = new ViewGroup();
        }

        private void RefreshFrame()
        {
            // Sends all four current values, so each geometry setter sends a complete frame built
            // from whatever the other three hold at that moment.
            mRENVETOCoverFlow.InitWithFrameArc(new CGRect(X, Y, Width, Height));
        }

        public override int Width
        {
            get => base.Width;
            set
            {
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

        /// <summary>
        /// Rebuilds the whole native array from viewList on add, Remove, RemoveAt and RemoveAll. An empty
        /// list sends an empty array.
        /// </summary>
        private void UpdateViewsList()
        {
            // With pageIndex 4 and a list shrunk to three views, the clamp below gives 2. On an
            // empty list Min gives -1 and Max lifts it to 0.
            mNativeViews = new UIView[viewList.Count];
            for (int i = 0; i < viewList.Count; i++)
            {
                mNativeViews[i] = viewList[i].RealView;

            }
            mRENVETOCoverFlow.AddCoverFlowViewDatas(mNativeViews);
            // The native view keeps its selection inside the new list, and the index follows it.
            pageIndex = Math.Max(0, Math.Min(pageIndex, viewList.Count - 1));
        }

        /// <summary>
        /// Values outside 0 to Count-1 are ignored and leave the current index as it was.
        /// </summary>
        public int PageIndex
        {
            get => pageIndex;
            set
            {
                if ((value < 0) || (viewList.Count <= value))
                {
                    return;
                }
                pageIndex = value;
                // The managed field is set before the native call, so the getter already matches
                // before any native callback arrives.
                mRENVETOCoverFlow.SetCoverFlowSelectIndex(pageIndex);
            }
        }

        public void Remove(View view)
        {
            if (view == null)
            {
                return;
            }
            // List.Remove drops only the first matching entry. A view not in the list leaves it
            // unchanged, yet the native array is still rebuilt.
            viewList.Remove(view);
            UpdateViewsList();
        }

        public void AddChidren(View view)
        {
            // A null view throws here, before anything is added. Refresh runs after the parent is
            // set and before UpdateViewsList reads RealView.
            view.Parent = sharedParent;
            view.Refresh();
            viewList.Add(view);
            UpdateViewsList();

        }

        public void RemoveAll()
        {
            viewList.Clear();
            UpdateViewsList();
        }

        public void RemoveAt(int index)
        {
            if (GetChildren(index) != null)
            {
                // Removes by value, so if the same view sits in the list twice, the first
                // occurrence is removed even when index points at the later one.
                viewList.Remove(GetChildren(index));
                UpdateViewsList();
            }
        }

        public View GetChildren(int index)
        {
            // Returns null for any index outside 0 to Count-1, which covers every index on an
            // empty list.
            if (((viewList.Count - 1) < index) || index < 0)
            {
                return null;
            }
            else return viewList[index];
        }

        public class OnSelectChangeListener : Shared.IOS.TBL.SelectItemDelegate
        {
            [Weak]
            UICoverFlowView coverFlowView;
            public OnSelectChangeListener(UICoverFlowView view) : base()
            {
                coverFlowView = view;
            }

            public override void OnSelectItem(nint mSelectIndex)
            {
                // Writes the field directly and skips the PageIndex setter, so a selection
                // reported by the native view is not sent back to it.
                coverFlowView.pageIndex = (int)mSelectIndex;
                coverFlowView.OnSelectChangeEvent?.Invoke((int)mSelectIndex);
            }

            public override void OnClickItem(nint mClickIndex)
            {
                coverFlowView.OnCoverFlowViewClickEvent?.Invoke((int)mClickIndex);
            }
        }

    }

}
