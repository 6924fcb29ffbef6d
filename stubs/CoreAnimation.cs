// Stand-in for iOS's CoreAnimation framework: a view's layer keeps its properties (corners, border,
// shadow, mask) for the library to read back; it renders nothing.
using System;
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
	[Flags] public enum CACornerMask : ulong { MinXMinYCorner = 1, MaxXMinYCorner = 2, MinXMaxYCorner = 4, MaxXMaxYCorner = 8 }

	public partial class CALayer : NSObject
	{
		readonly UIKit.UIView owner;
		CGRect frame;
		public CALayer() { }
		internal CALayer(UIKit.UIView owner) { this.owner = owner; }
		/// <summary>A view's layer shares the view's frame.</summary>
		public CGRect Frame { get => owner?.Frame ?? frame; set { if (owner != null) owner.Frame = value; else frame = value; } }
		/// <summary>
		/// Read-only with its origin always at zero; on iOS, Bounds can be set and can have its own
		/// origin.
		/// </summary>
		public CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);
		public bool MasksToBounds { get; set; }
		public nfloat CornerRadius { get; set; }
		public CACornerMask MaskedCorners { get; set; } = CACornerMask.MinXMinYCorner | CACornerMask.MaxXMinYCorner | CACornerMask.MinXMaxYCorner | CACornerMask.MaxXMaxYCorner;
		public nfloat BorderWidth { get; set; }
		public CGColor BorderColor { get; set; }
		public CGSize ShadowOffset { get; set; }
		public float ShadowOpacity { get; set; }
		public CGColor ShadowColor { get; set; }
		public CALayer Mask { get; set; }
		public bool Contains(CGPoint p) => Bounds.Contains(p);
		readonly System.Collections.Generic.List<CALayer> sublayers = new System.Collections.Generic.List<CALayer>();
		public CALayer SuperLayer { get; private set; }
		/// <summary>
		/// With no sublayers this gives an empty array, while iOS gives null.
		/// </summary>
		public CALayer[] Sublayers => sublayers.ToArray();
		public void AddSublayer(CALayer layer)
		{
			layer.RemoveFromSuperLayer();
			sublayers.Add(layer);
			layer.SuperLayer = this;
		}
		public void RemoveFromSuperLayer()
		{
			SuperLayer?.sublayers.Remove(this);
			SuperLayer = null;
		}
	}

	public partial class CAShapeLayer : CALayer
	{
		public CGPath Path { get; set; }
	}
}
