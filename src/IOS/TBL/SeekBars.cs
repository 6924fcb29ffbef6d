using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
	/// <summary>
	/// Receives a seek bar's touch callbacks: start, each change of the integer progress, and stop
	/// with the final progress. A progress set from code raises none.
	/// </summary>
	public class RENVETOSeekBarProgressChangedDelegate : NSObject
	{
		public virtual void OnStartTrackingTouch() { }
		public virtual void OnProgressChanged(int mProgress) { }
		public virtual void OnStopTrackingTouch(int mProgress) { }
	}
	public class RENVETOArcSeekbarProgressChangedDelegate : RENVETOSeekBarProgressChangedDelegate { }
	public class RENVETOWaveSeekbarProgressChangedDelegate : RENVETOSeekBarProgressChangedDelegate { }

	public enum RENVETOThumbMode { RENVETOThumbModeFill, RENVETOThumbModeBack }

	/// <summary>
	/// What every seek bar shares: the range, the progress kept within it, the settings, and the
	/// finger: a touch raises start, a change for each new integer progress computed from the
	/// finger's place (FractionAt), and stop. Drawing renders nothing here.
	/// </summary>
	public abstract class RENVETOBaseSeekBar : UIView
	{
		public RENVETOSeekBarProgressChangedDelegate MProgressChangedDelegate { get; set; }
		public bool IsClickable { get; set; } = true;
		public bool IsProgressTextShow { get; set; } = true;
		public UIColor MProgressTextColor { get; set; }
		public int MProgressTextSize { get; set; }
		double min = 0, max = 100;
		bool offline;
		string unit;
		bool tracking;
		UIColor progressStartColor, progressEndColor;

		public int MProgress { get; private set; }

		/// <summary>
		/// Called again on every X/Y/Width/Height set and on attach, so it only sets the frame and
		/// keeps every setting; a size not yet known (MatchParent, int.MinValue) is replaced on attach.
		/// </summary>
		public void InitWithFrameSeekBar(CGRect rect)
		{
			Frame = rect;
		}

		public void SetMinAndMaxValue(nfloat min, nfloat max)
		{
			this.min = min;
			this.max = max;
			SetProgress(MProgress);
		}

		public void SetProgress(nfloat progress)
		{
			MProgress = (int)Math.Max(min, Math.Min(max, (double)progress));
			SetNeedsDisplay();
		}

		public void SetProgressBarUnitSring(string unit)
		{
			this.unit = unit;
		}

		public void SetOffline(bool offline)
		{
			this.offline = offline;
		}

		public void SetProgressBarColors(UIColor start, UIColor end)
		{
			progressStartColor = start;
			progressEndColor = end;
		}

		/// <summary>The share of the range (0 at min, 1 at max) that a finger at this point means.</summary>
		protected abstract double FractionAt(CGPoint point);

		/// <summary>The share of the range the progress fills.</summary>
		protected double Fraction => max > min ? (MProgress - min) / (max - min) : 0;

		public override void TouchesBegan(NSSet touches, UIEvent evt)
		{
			tracking = IsClickable;
			if (!tracking)
			{
				return;
			}
			MProgressChangedDelegate?.OnStartTrackingTouch();
			Track(touches);
		}

		public override void TouchesMoved(NSSet touches, UIEvent evt)
		{
			if (tracking)
			{
				Track(touches);
			}
		}

		public override void TouchesEnded(NSSet touches, UIEvent evt)
		{
			if (!tracking)
			{
				return;
			}
			Track(touches);
			MProgressChangedDelegate?.OnStopTrackingTouch(MProgress);
		}

		public override void TouchesCancelled(NSSet touches, UIEvent evt)
		{
			TouchesEnded(touches, evt);
		}

		void Track(NSSet touches)
		{
			int old = MProgress;
			SetProgress(Math.Round(min + FractionAt(((UITouch)touches.AnyObject).LocationInView(this)) * (max - min)));
			if (MProgress != old)
			{
				MProgressChangedDelegate?.OnProgressChanged(MProgress);
			}
		}
	}

	/// <summary>
	/// A straight bar: horizontal ones run from min at the left, vertical ones from min at the
	/// bottom (max at the top); inverted flips the ends. The padding insets both ends.
	/// </summary>
	public abstract class RENVETOLinearSeekBar : RENVETOBaseSeekBar
	{
		readonly bool vertical;
		protected nfloat padding;
		bool inverted;

		protected RENVETOLinearSeekBar(bool vertical)
		{
			this.vertical = vertical;
		}

		nfloat Length => vertical ? Bounds.Height : Bounds.Width;

		/// <summary>Turns a coordinate along the bar into the distance from the min end, and back.</summary>
		nfloat FromMinEnd(nfloat coordinate)
		{
			return vertical != inverted ? Length - coordinate : coordinate;
		}

		protected override double FractionAt(CGPoint point)
		{
			return (FromMinEnd(vertical ? point.Y : point.X) - padding) / (Length - 2 * padding);
		}

		/// <summary>Where the progress edge (the thumb) is along the bar.</summary>
		nfloat Edge => FromMinEnd(padding + (nfloat)Fraction * (Length - 2 * padding));

		public nfloat ProgressX => vertical ? Bounds.Width / 2 : Edge;
		public nfloat ProgressY => vertical ? Edge : Bounds.Height / 2;

		public void SetInvertedProgress(bool inverted)
		{
			this.inverted = inverted;
		}
	}

	/// <summary>
	/// A dial: the progress follows the finger's angle around the centre, from min at one end of
	/// the arc to max at the other, clockwise over the top; the gap of the open angle is centred at
	/// the bottom and a finger in it counts as the nearer end.
	/// </summary>
	public abstract class RENVETOBaseArcSeekBar : RENVETOBaseSeekBar
	{
		int openAngle = 90;

		public nfloat MProgressCurrentValue => MProgress;
		public int MArcWidth { get; set; }
		public UIColor MArcBackBarColor { get; set; }

		public void SetProgressBarColor(UIColor color)
		{
			SetProgressBarColors(color, color);
		}

		public void SetOpenAngle(int angle)
		{
			openAngle = angle;
		}

		protected override double FractionAt(CGPoint point)
		{
			// 0 straight down, growing clockwise on screen: 90 left, 180 up, 270 right.
			double angle = Math.Atan2(Bounds.GetMidX() - point.X, point.Y - Bounds.GetMidY()) * 180 / Math.PI;
			if (angle < 0)
			{
				angle += 360;
			}
			return (angle - openAngle / 2.0) / (360 - openAngle);
		}
	}

	/// <summary>The dial of ArcSeekBar, with a thumb on the arc.</summary>
	public class RENVETOArcSeekbar : RENVETOBaseArcSeekBar
	{
		public UIColor MThumbColor { get; set; }
		public RENVETOThumbMode MThumbMode { get; set; }
		public int MThumbWidth { get; set; }

		public void InitWithFrameArc(CGRect rect)
		{
			InitWithFrameSeekBar(rect);
		}
	}

	/// <summary>The dial of ArcScaleSeekBar, marked with a scale.</summary>
	public class RENVETOArcScaleSeekBar : RENVETOBaseArcSeekBar { }

	/// <summary>The dial of DiyArcSeekBar, with an image thumb.</summary>
	public class RENVETODiyArcSeekbar : RENVETOBaseArcSeekBar
	{
		int seekBarPadding, thumbWidth;
		bool thumbShow = true;
		UIImage thumbImage;
		UIColor offlineColor;

		public void SetArcWidth(int width)
		{
			MArcWidth = width;
		}

		public void SetSeekBarPadding(int padding)
		{
			seekBarPadding = padding;
		}

		public void SetThumbImgBtnWidth(int width)
		{
			thumbWidth = width;
		}

		public void SetThumbImgBtnImg(UIImage image)
		{
			thumbImage = image;
		}

		public void SetThumbImgBtnShow(bool show)
		{
			thumbShow = show;
		}

		public void SetOfflineProgressBarColor(UIColor color)
		{
			offlineColor = color;
		}
	}

	/// <summary>A bar with an image thumb; horizontal, or vertical for the subclass.</summary>
	public class RENVETODiyImageSeekBar : RENVETOLinearSeekBar
	{
		public UIColor MProgressBarColor { get; set; }
		public UIColor MArcBackBarColor { get; set; }
		int barHeight, thumbHeight;
		UIImage thumbImage;
		public RENVETODiyImageSeekBar() : this(false) { }
		protected RENVETODiyImageSeekBar(bool vertical) : base(vertical) { }

		public void SetSeekBarPadding(int padding)
		{
			this.padding = padding;
		}

		public void SetProgressBarHeight(int height)
		{
			barHeight = height;
		}

		public void SetBitmapButtonHeight(int height)
		{
			thumbHeight = height;
		}

		public void SetBgBitmapButton(UIImage image)
		{
			thumbImage = image;
		}
	}

	/// <summary>The vertical image-thumb bar of DiyImageVerticalSeekBar: min at the bottom.</summary>
	public class RENVETODiyImageVerticalSeekBar : RENVETODiyImageSeekBar
	{
		public RENVETODiyImageVerticalSeekBar() : base(true) { }
	}

	/// <summary>A vertical bar filled like water up to the progress.</summary>
	public class RENVETOWaveSeekbar : RENVETOLinearSeekBar
	{
		public UIColor MWaveBorderColor { get; set; }
		public int MCornerRadius { get; set; }
		int borderWidth, wavePadding;
		public RENVETOWaveSeekbar() : base(true) { }

		public void InitWithFrameWaveSeekBar(CGRect rect)
		{
			InitWithFrameSeekBar(rect);
		}

		public void SetBorderWidth(int width)
		{
			borderWidth = width;
		}

		public void SetWavePadding(int padding)
		{
			wavePadding = padding;
		}
	}

	/// <summary>The vertical bar of WaveSeekBarOn, filled up to the progress, with a thumb that may be shown.</summary>
	public class RENVETOOnWaveSeekbar : RENVETOLinearSeekBar
	{
		public int MCornerRadius { get; set; }
		public int ThumbBtnHeight { get; set; }
		public UIColor ThumbBtnColor { get; set; }
		public UIColor MWaveBackgroundColor { get; set; }
		bool thumbShow;
		UIColor offlineColor;
		public RENVETOOnWaveSeekbar() : base(true) { }

		public void InitWithFrameWaveSeekBar(CGRect rect)
		{
			InitWithFrameSeekBar(rect);
		}

		public void SetOfflineProgressBarColor(UIColor color)
		{
			offlineColor = color;
		}

		public void SetThumbBtnShow(bool show)
		{
			thumbShow = show;
		}
	}

	/// <summary>The curtain of CurtainSeekBar: the open share follows the finger along x.</summary>
	public class HDLOACCurtainSeekBar : RENVETOLinearSeekBar
	{
		public HDLOACCurtainSeekBar() : base(false) { }
	}

	/// <summary>The curtain of CurtainSeekBarOn: the open share follows the finger along x.</summary>
	public class RENVETOOnOACCurtainSeekBar : RENVETOLinearSeekBar
	{
		public RENVETOOnOACCurtainSeekBar() : base(false) { }
	}

	/// <summary>The single curtain of CurtainSingleSeekBar: the open share follows the finger along x.</summary>
	public class HDLOACSingleCurtainSeekBar : RENVETOLinearSeekBar
	{
		bool fromLeftToRight;
		public HDLOACSingleCurtainSeekBar() : base(false) { }

		public void SetFromLeftToRightOpen(bool fromLeftToRight)
		{
			this.fromLeftToRight = fromLeftToRight;
		}
	}

	/// <summary>The rolling curtain of CurtainRollSeekBar: the open share follows the finger along y.</summary>
	public class RENVETORollCurtainSeekBar : RENVETOLinearSeekBar
	{
		public RENVETORollCurtainSeekBar() : base(true) { }
	}

	/// <summary>The rolling curtain (or blinds) of CurtainRollSeekBarOn: the open share follows the finger along y.</summary>
	public class RENVETOOnRollCurtainSeekBar : RENVETOLinearSeekBar
	{
		bool blinds;
		public RENVETOOnRollCurtainSeekBar() : base(true) { }

		public void SetBlindsType(bool blinds)
		{
			this.blinds = blinds;
		}
	}
}
