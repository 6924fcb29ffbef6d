/*
 * Draws a vertical slider from three disabled buttons: a full-height track, a fill running from
 * the thumb's center to the bottom, and a round 24-point thumb on top. Touches reach the native
 * view and go through TouchEvent to setButtonLoaction, which moves the thumb, resizes the fill,
 * stores the new progress and raises ProgressChanged, throttled by SleepTime. Setting Progress in
 * code moves the thumb the other way, but it is ignored for DelayTime milliseconds after a touch.
 * Each setter stores its value first and changes the views only when IsCanRefresh is true, and
 * Refresh replays the stored values.
 */
using System;
using System.Timers;
using CoreGraphics;
using UIKit;

namespace Shared {
	public class VerticalSeekBar :View {
		public VerticalSeekBar() {
			currentRealView = new MyVerticalSeekBar(this);
			uiView = currentRealView;
			// Added in this order, so the track is drawn under the fill and the thumb above both.
			uiView.AddSubview(btnBackgroundColor);
			uiView.AddSubview(btnProgressColor);
			uiView.AddSubview(btnThum);
		}

		private UIImage createImageWithColor(UIColor color) {
			// The square uses the thumb's width on both sides, and the clip radius below is half
			// that width, so a 24-point thumb becomes a circle of radius 12.
			CGRect rect = new CGRect(0f, 0f, btnThum.Frame.Width, btnThum.Frame.Width);
			UIGraphics.BeginImageContext(rect.Size);
			CGContext context = UIGraphics.GetCurrentContext();
			context.SetFillColor(color.CGColor);
			context.FillRect(rect);
			UIImage img = UIGraphics.GetImageFromCurrentImageContext();
			UIGraphics.EndImageContext();
			//-------------开始设置图片圆角-------------
			//生成图片的graphics
			//参数1：生成图片的size
			//参数2：指定生成的图片是否透明
			UIGraphics.BeginImageContextWithOptions(img.Size, false, 0);
			//添加一个圆角的path
			//参数1：生成图片的矩形框
			//参数2：圆角的度数，例如：5表示每个圆角的左右上下各5个像素进行圆角处理，所以整个图片一共20个像素进行圆角处理
			UIBezierPath.FromRoundedRect(rect, btnThum.Frame.Width / 2).AddClip();
			//对图片进行画
			img.Draw(rect);
			//获取生成后的图片
			img = UIGraphics.GetImageFromCurrentImageContext();
			//结束生成图片的范围
			UIGraphics.EndImageContext();
			//-------------设置图片圆角结束-------------
			//返回生成的圆角图片
			return img;
		}

		public override void Refresh() {
			base.Refresh();
			ProgressColor = progressColor;
			BackgroundColor = backgroundColor;
			ThumbColor = thumbColor;
			Progress = progress;
		}

		/// <summary>
		/// The buttons stay disabled, which is why ThumbColor sets its image for the Disabled
		/// state.
		/// </summary>
		private UIButton btnThum = new UIButton(new CGRect(0, 0, 24, 24)) { Enabled = false };
		private UIButton btnProgressColor = new UIButton(new CGRect(0, 0, 1, 0)) { Enabled = false };
		private UIButton btnBackgroundColor = new UIButton(new CGRect(0, 0, 1, 0)) { Enabled = false };
		private MyVerticalSeekBar currentRealView;
		public Action<View, int> ProgressChanged;

		public override int Height {
			get {
				return base.Height;
			}
			set {
				base.Height = value;
				if(!IsCanRefresh) return;
				CGRect btnBackgroundColorFrame = btnBackgroundColor.Frame;
				// Only the track follows the new height; the thumb and fill are repositioned when
				// Progress is next applied.
				btnBackgroundColorFrame.Height = Height;
				btnBackgroundColor.Frame = btnBackgroundColorFrame;
			}
		}

		public override int Width {
			get {
				return base.Width;
			}
			set {
				base.Width = value;
				if(!IsCanRefresh) return;
				CGRect btnThumFrame = btnThum.Frame;
				// Centers each part horizontally: with Width 40, the 24-point thumb gets X 8 and
				// the 1-point track and fill get X 19.5.
				btnThumFrame.X = (Width - btnThum.Frame.Width) / 2;
				btnThum.Frame = btnThumFrame;
				CGRect btnBackgroundColorFrame = btnBackgroundColor.Frame;
				btnBackgroundColorFrame.X = (Width - btnBackgroundColorFrame.Width) / 2;
				btnBackgroundColor.Frame = btnBackgroundColorFrame;
				CGRect btnProgressColorFrame = btnProgressColor.Frame;
				btnProgressColorFrame.X = (Width - btnProgressColorFrame.Width) / 2;
				btnProgressColor.Frame = btnProgressColorFrame;
			}
		}
		private int max = 100;
		public int Max {
			get {
				return max;
			}
			set {
				max = value;
			}
		}
		private bool isCanScrolled = true;
		public bool IsCanScrolled {
			get {
				return isCanScrolled;
			}
			set {
				isCanScrolled = value;
			}
		}
		public int DelayTime = 100;
		private DateTime delayDateTime = DateTime.MinValue;
		/// <summary>
		/// Thumb travel: with a 224-point view and a 24-point thumb, Y ranges from 0 to 200.
		/// </summary>
		private nfloat validHeight => uiView.Frame.Height - btnThum.Frame.Height;
		private int progress;
		public int Progress {
			get {
				// Progress is derived from the thumb position, not read from the stored field.
				// With Max 100, a travel of 200 and the thumb at Y 50, it returns 75.
				// Rounded, so the float error of placing the thumb never drops a value set in code.
				return (int)Math.Round(Max * (validHeight - btnThum.Frame.Y) / validHeight);
			}
			set {
				// Stored before the guards, so Refresh can apply it later.
				progress = value;
				if(!IsCanRefresh) return;
				if((DateTime.Now - delayDateTime).TotalMilliseconds < DelayTime) return;
				// Values above Max are clamped to Max.
				if(Max < progress)
					progress = Max;
				CGRect btnThumFrame = btnThum.Frame;
				// Maps the value to the thumb's top: with Max 100, progress 25 and a travel of
				// 200, Y is 150, the fill starts at the thumb center 162, and in a 224-point view
				// its height is 62.
				btnThumFrame.Y = (nfloat)(1f * (Max - progress) / Max) * validHeight;
				btnThum.Frame = btnThumFrame;
				CGRect btnProgressColorFrame = btnProgressColor.Frame;
				btnProgressColorFrame.Y = btnThumFrame.Y + btnThumFrame.Height / 2;
				btnProgressColorFrame.Height = uiView.Frame.Height - btnProgressColorFrame.Y;
				btnProgressColor.Frame = btnProgressColorFrame;
			}
		}
		private uint progressColor = 0x99000099;
		public uint ProgressColor {
			get {
				return progressColor;
			}
			set {
				progressColor = value;
				if(!IsCanRefresh) return;
				// Unpacks an ARGB value byte by byte: 0x80FF0000 gives alpha 128, red 255, green 0
				// and blue 0.
				int r = (byte)(progressColor / 256 / 256 % 256);
				int g = (byte)((progressColor / 256) % 256);
				int b = (byte)(progressColor % 256);
				int a = (byte)(progressColor / 256 / 256 / 256 % 256);
				btnProgressColor.BackgroundColor = UIColor.FromRGBA(r, g, b, a);
			}
		}

		private uint backgroundColor = 0xffffffff;
		public uint BackgroundColor {
			get {
				return backgroundColor;
			}
			set {
				backgroundColor = value;
				if(!IsCanRefresh) return;
				int r = (byte)(backgroundColor / 256 / 256 % 256);
				int g = (byte)((backgroundColor / 256) % 256);
				int b = (byte)(backgroundColor % 256);
				int a = (byte)(backgroundColor / 256 / 256 / 256 % 256);
				btnBackgroundColor.BackgroundColor = UIColor.FromRGBA(r, g, b, a);
			}
		}
		private uint thumbColor = 0xffffffff;
		public uint ThumbColor {
			get {
				return thumbColor;
			}
			set {
				thumbColor = value;
				if(!IsCanRefresh) return;
				int r = (byte)(thumbColor / 256 / 256 % 256);
				int g = (byte)((thumbColor / 256) % 256);
				int b = (byte)(thumbColor % 256);
				int a = (byte)(thumbColor / 256 / 256 / 256 % 256);
				btnThum.SetBackgroundImage(createImageWithColor(UIColor.FromRGBA(r, g, b, a)), UIControlState.Disabled);
			}
		}

		internal override bool TouchEvent(EventActions e, CGPoint point) {
			switch(e) {
				case EventActions.Down:
					// Down starts the throttle clock; Up and Cancel reset it to MinValue so the
					// final position is reported at once if it changed.
					dateTime = DateTime.Now;
					setButtonLoaction(point.Y);
					break;
				case EventActions.Move:
					setButtonLoaction(point.Y);
					break;
				case EventActions.Up:
				case EventActions.Cancel:
					dateTime = DateTime.MinValue;
					setButtonLoaction(point.Y);
					break;
			}
			return base.TouchEvent(e, point);
		}

		private DateTime dateTime;
		private void setButtonLoaction(nfloat y) {
			if(!IsCanScrolled) return;
			// Any drag, even one that reports nothing, restarts the DelayTime window that blocks
			// the Progress setter.
			delayDateTime = DateTime.Now;
			if(y < 0)
				y = 0;
			if(validHeight < y)
				y = validHeight;
			CGRect btnThumFrame = btnThum.Frame;
			// The thumb's top edge, not its center, follows the touch once the touch Y is clamped
			// into the travel range.
			btnThumFrame.Y = y;
			btnThum.Frame = btnThumFrame;
			CGRect btnProgressColorFrame = btnProgressColor.Frame;
			btnProgressColorFrame.Y = btnThumFrame.Y + btnThumFrame.Height / 2;
			btnProgressColorFrame.Height = uiView.Frame.Height - btnProgressColorFrame.Y;
			btnProgressColor.Frame = btnProgressColorFrame;
			// The stored progress follows the finger, so Refresh keeps the user's value.
			progress = Progress;
			// After Up or Cancel, a changed value is reported immediately; during a drag it is
			// reported only once more than SleepTime milliseconds have passed since the Down or
			// the last report. beforValue suppresses repeats, so an unchanged value never fires.
			if(dateTime == DateTime.MinValue) {
				if(ProgressChanged != null && beforValue != Progress) {
					dateTime = DateTime.Now;
					delayDateTime = DateTime.Now;
					ProgressChanged(this, beforValue = Progress);
				}
			}
			else {
				if(SleepTime < (DateTime.Now - dateTime).TotalMilliseconds) {
					dateTime = DateTime.Now;
					delayDateTime = DateTime.Now;
					if(ProgressChanged != null && beforValue != Progress) {
						ProgressChanged(this, beforValue = Progress);
					}
				}
			}
		}
		public int SleepTime = 0;
		private int beforValue = 0;

		class MyVerticalSeekBar :UIView {
			[Weak]
			private VerticalSeekBar view;
			public MyVerticalSeekBar(VerticalSeekBar view) {
				this.view = view;
			}
			public override UIView HitTest(CGPoint point, UIEvent uievent) {
				// Any point inside claims the touch for this view, so the child buttons never
				// receive it and every touch comes through the overrides below.
				if(PointInside(point, uievent))
					return this;
				else
					return null;
			}
			nfloat startPointX;
			public override void TouchesBegan(Foundation.NSSet touches, UIEvent evt) {
				// Scrolling of ancestor scroll views is switched off when a touch starts, so a
				// vertical drag moves the thumb instead of the page.
				parentScrolled(false);
				var p = (touches.AnyObject as UITouch).LocationInView(this);
				startPointX = p.X;
				view?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void TouchesMoved(Foundation.NSSet touches, UIEvent evt) {
				var p = (touches.AnyObject as UITouch).LocationInView(this);
				// A horizontal drift of more than 20 points from the start hands scrolling back to
				// the ancestors.
				if(20 < Math.Abs(p.X - startPointX))
					parentScrolled(true);
				view?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void TouchesEnded(Foundation.NSSet touches, UIEvent evt) {
				parentScrolled(true);
				view?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
			}
			public override void TouchesCancelled(Foundation.NSSet touches, UIEvent evt) {
				parentScrolled(true);
				view?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
			}

			private void parentScrolled(bool enabled) {
				// Only ancestors whose runtime type is exactly UIScrollView are toggled;
				// subclasses are skipped.
				for(UIView ancestor = Superview; ancestor != null; ancestor = ancestor.Superview) {
					if(ancestor.GetType() == typeof(UIScrollView)) {
						(ancestor as UIScrollView).ScrollEnabled = enabled;
					}
				}
			}
		}
	}
}
