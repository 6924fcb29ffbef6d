/*
 * Lays children out in a single vertical column inside a native scroll view and keeps that column
 * stacked after every add or remove. ReLocation places each child at the bottom of the one before
 * it and sets the scrollable height, and the scroll methods clamp offsets into that height. A
 * nested scroll view subclass forwards touches to TouchEvent and reports each scroll offset
 * through ScrolledEventHandler.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using UIKit;

namespace Shared {
	public class VerticalScrolViewLayout :ViewGroup {
		public EventHandler<MouseEventArgs> ScrolledEventHandler;

		public VerticalScrolViewLayout() {
			viewGroup = new MyVerticalScrolViewLayout(this);
			realViewGroup = viewGroup;
		}

		public override void AddChidren(View view) {
			base.AddChidren(view);
			ReLocation();
		}

		public virtual void ReLocation() {
			// On an empty list the previous content size is left as it was.
			if(viewList.Count == 0) return;
			CGRect childFrame = viewList[0].RealView.Frame;
			childFrame.Y = 0;
			viewList[0].RealView.Frame = childFrame;
			// Each child keeps its X, width and height and only its Y moves; afterwards the
			// content height is the last child's bottom, or Height plus one when the column fits,
			// so with Height 500 a column ending at 300 gives 501 and one ending at 800 gives 800.
			for(int i = 1; i < viewList.Count; i++) {
				childFrame = viewList[i].RealView.Frame;
				childFrame.Y = viewList[i - 1].RealView.Frame.Bottom;
				viewList[i].RealView.Frame = childFrame;
			}
			(realViewGroup as MyVerticalScrolViewLayout).ContentSize = new CGSize(0, viewList[viewList.Count - 1].Bottom <= Height ? Height + 1 : viewList[viewList.Count - 1].Bottom);
		}

		public override void RemoveAll() {
			base.RemoveAll();
			ReLocation();
		}

		internal override void Remove(View view) {
			base.Remove(view);
			ReLocation();
		}

		public override void RemoveAt(int index) {
			base.RemoveAt(index);
			ReLocation();
		}

		public bool ScrollEnabled {
			get {
				return (viewGroup as MyVerticalScrolViewLayout).ScrollEnabled;
			}
			set {
				(viewGroup as MyVerticalScrolViewLayout).ScrollEnabled = value;
			}
		}
		public bool Decelerating {
			get {
				return (viewGroup as MyVerticalScrolViewLayout).Decelerating;
			}
		}

		public bool VerticalScrollBarEnabled {
			get {
				return (viewGroup as MyVerticalScrolViewLayout).ShowsVerticalScrollIndicator;
			}
			set {
				(viewGroup as MyVerticalScrolViewLayout).ShowsVerticalScrollIndicator = value;
			}
		}

		public void ScrollToY(int viewY) {
			// The offset is clamped to 0 through content height minus view height: with content
			// 800 and Height 500, a request of 450 becomes 300 and -10 becomes 0; the lower bound
			// is checked last, so it wins if the maximum is negative.
			nfloat maxOffsetY = (realViewGroup as MyVerticalScrolViewLayout).ContentSize.Height - Height;
			if(viewY > maxOffsetY)
				viewY = (int)maxOffsetY;
			if(viewY < 0)
				viewY = 0;
			(viewGroup as MyVerticalScrolViewLayout).SetContentOffset(new CGPoint(0, viewY),false);
		}

		public void ScrollToViewIndex(int viewIndex) {
			if(viewList.Count == 0) return;
			// viewIndex must be a valid index into the children; the child's Y is then clamped the
			// same way as in ScrollToY.
			int viewY = viewList[viewIndex].Y;
			nfloat maxOffsetY = (realViewGroup as MyVerticalScrolViewLayout).ContentSize.Height - Height;
			if(viewY > maxOffsetY)
				viewY = (int)maxOffsetY;
			if(viewY < 0)
				viewY = 0;
			(viewGroup as MyVerticalScrolViewLayout).SetContentOffset(new CGPoint(0, viewY), false);
		}
		
		class MyVerticalScrolViewLayout :UIScrollView {
			/// <summary>
			/// Weak back-reference, so the scroll view and its owning layout do not hold each other
			/// strongly; every use checks it for null.
			/// </summary>
			[Weak]
			private VerticalScrolViewLayout verticalScrolViewLayout;
			public MyVerticalScrolViewLayout(VerticalScrolViewLayout verticalScrolViewLayout) {
				this.verticalScrolViewLayout = verticalScrolViewLayout;
				Scrolled += (sender, e) => {
					var layout = this.verticalScrolViewLayout;
					if(layout == null) return;
					var eventHandler = layout.ScrolledEventHandler;
					if(eventHandler == null) return;
					eventHandler(this, new MouseEventArgs { X = (float)(sender as MyVerticalScrolViewLayout).ContentOffset.X, Y = (float)(sender as MyVerticalScrolViewLayout).ContentOffset.Y });
				};
			}
			public override void TouchesBegan(Foundation.NSSet touches, UIEvent evt) {
				verticalScrolViewLayout?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void TouchesMoved(Foundation.NSSet touches, UIEvent evt) {
				verticalScrolViewLayout?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void TouchesEnded(Foundation.NSSet touches, UIEvent evt) {
				verticalScrolViewLayout?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void TouchesCancelled(Foundation.NSSet touches, UIEvent evt) {
				verticalScrolViewLayout?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void AddSubview(UIView view) {
				// A plain UIImageView is not added unless its Tag is int.MinValue; subclasses of
				// UIImageView pass because the type check is exact.
				if(view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue) {
					return;
				}else base.AddSubview(view);
			}
		}
	}

}
