/*
 * Turns a button into a drop-down picker: on mouse-up it builds a full-screen scroll overlay with
 * one row per entry in AdapterStr, stacked upward from the bottom, and slides it in from below.
 * Tapping a row slides the overlay out, sets CurrentRow, which also updates the button text, and
 * raises SelectedItemChanged with the row index. Tapping the backdrop only slides the overlay out.
 * Refresh re-applies CurrentRow so the text matches the stored row.
 */
using System;
using CoreAnimation;
using CoreGraphics;
using UIKit;

namespace Shared {
	public class Spinner :Button {
		public Spinner() {
			TextColor = 0xff007aff;
			BorderWidth = 1;
			Radius = 10;
			MouseUpEventHandler += (sender1, e1) => {
				// With no entries, no overlay opens.
				if(AdapterStr == null || AdapterStr.Length == 0) return;
				UIScrollView backView = new UIScrollView();
				backView.BackgroundColor = UIColor.Clear;
				CGRect frame = backView.Frame;
				frame.Width = Application.CurrentWidth;
				frame.Height = Application.CurrentHeight;
				backView.Frame = frame;
				backView.Alpha = 0.94f;
				UITapGestureRecognizer gesture = new UITapGestureRecognizer(() => {
					removeOverlay(backView);
				});
				backView.AddGestureRecognizer(gesture);
				int itemHeight = 30 + 10;
				CGSize radii = backView.ContentSize;
				radii.Width = Application.CurrentWidth;
				radii.Height = itemHeight * AdapterStr.Length;
				backView.ContentSize = radii;
				// ContentSize has already been applied, so the struct is reused as the 20 by 20
				// corner radius for the masks below.
				radii.Width = 20;
				radii.Height = 20;
				for(int i = 0; i < AdapterStr.Length; i++) {
					UIButton button = new UIButton();
					CGRect itemFrame = button.Frame;
					// Rows are laid out from the bottom up: on a 600-point screen with three
					// 40-point rows, rows 0, 1 and 2 get Y 560, 520 and 480; when the list is
					// taller than the screen, the content height is used instead.
					itemFrame.Y = (int)Math.Max(backView.Frame.Height, backView.ContentSize.Height) - itemHeight * (i + 1);
					itemFrame.Width = Application.CurrentWidth;
					itemFrame.Height = itemHeight;
					button.Frame = itemFrame;
					button.SetTitle(AdapterStr[i], UIControlState.Normal);
					button.SetTitleColor(new UIColor(0.42745098f, 0.42745098f, 0.44705883f, 1), UIControlState.Normal);
					button.BackgroundColor = UIColor.White;
					button.Tag = i;
					button.TouchUpInside += (sender, ee) => {
						removeOverlay(backView);
						CurrentRow = (int)button.Tag;
						SelectedItemChanged?.Invoke(this, (int)button.Tag);
					};
					backView.AddSubview(button);
					// The topmost row gets rounded top corners; every other row gets a 1-point
					// separator along its top edge, and row 0 also gets rounded bottom corners. A
					// single entry takes this branch, so only its top corners are rounded.
					if(i == AdapterStr.Length - 1) {
						UIBezierPath maskPath = UIBezierPath.FromRoundedRect(button.Bounds, UIRectCorner.TopLeft | UIRectCorner.TopRight, radii);
						CAShapeLayer maskLayer = new CAShapeLayer();
						maskLayer.Frame = button.Bounds;
						maskLayer.Path = maskPath.CGPath;
						button.Layer.Mask = maskLayer;
					}
					else {
						UIView line = new UIView();
						CGRect lineFrame = line.Frame;
						lineFrame.Y = button.Frame.Y;
						lineFrame.Width = Application.CurrentWidth;
						lineFrame.Height = 1;
						line.Frame = lineFrame;
						line.BackgroundColor = new UIColor(0.8666667f, 0.8666667f, 0.8666667f, 1);
						backView.AddSubview(line);
						if(i == 0) {
							UIBezierPath maskPath = UIBezierPath.FromRoundedRect(button.Bounds, UIRectCorner.BottomLeft | UIRectCorner.BottomRight, radii);
							CAShapeLayer maskLayer = new CAShapeLayer();
							maskLayer.Frame = button.Bounds;
							maskLayer.Path = maskPath.CGPath;
							button.Layer.Mask = maskLayer;
						}
					}
				}
				CGRect backViewframe = backView.Frame;
				// The overlay starts one screen height below the top and animates to Y 0 over 0.6
				// seconds.
				backViewframe.Y = Application.CurrentHeight;
				backView.Frame = backViewframe;
				Application.RootFrameLayout.AddSubview(backView);
				UIView.AnimateNotify(0.6f, 0.01f, UIViewAnimationOptions.CurveLinear, () => {
					backViewframe.Y = 0f;
					backView.Frame = backViewframe;
				}, null);
			};
		}
		private void removeOverlay(UIScrollView overlay) {
			UIView.AnimateNotify(0.6f, 0.01f, UIViewAnimationOptions.CurveLinear, () => {
				CGRect frame = overlay.Frame;
				frame.Y = Application.CurrentHeight;
				overlay.Frame = frame;
			}, (finished) => {
				// Removal waits for the slide-out to finish; an interrupted animation leaves the
				// view in place.
				if(finished)
					overlay.RemoveFromSuperview();
			});
		}
		private int currentRow;
		private string[] adapterStr;

		public override void Refresh() {
			base.Refresh();
			CurrentRow = currentRow;
		}

		public int CurrentRow {
			get {
				return currentRow;
			}
			set {
				// A null list or an out-of-range index is ignored, leaving both the stored row and
				// Text unchanged.
				if(AdapterStr != null && value >= 0 && AdapterStr.Length > value) {
					currentRow = value;
					Text = AdapterStr[value];
				}
			}
		}

		public string[] AdapterStr {
			get {
				return adapterStr;
			}
			set {
				adapterStr = value;
			}
		}
		public Action<View, int> SelectedItemChanged;
	}
}
