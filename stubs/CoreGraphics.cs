// Stand-in for iOS's CoreGraphics framework: geometry structs with real arithmetic, colours that keep
// their components, and bitmap contexts that hand pixels on to Mono's System.Drawing.
using System;

namespace CoreGraphics
{
	public partial struct CGPoint
	{
		public nfloat X { get; set; }
		public nfloat Y { get; set; }
		public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
		public static bool operator ==(CGPoint a, CGPoint b) => a.X == b.X && a.Y == b.Y;
		public static bool operator !=(CGPoint a, CGPoint b) => !(a == b);
		public override bool Equals(object obj) => obj is CGPoint p && p == this;
		public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
		public override string ToString() => $"{{X={X}, Y={Y}}}";
	}

	public partial struct CGSize
	{
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
		public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
		public static bool operator ==(CGSize a, CGSize b) => a.Width == b.Width && a.Height == b.Height;
		public static bool operator !=(CGSize a, CGSize b) => !(a == b);
		public override bool Equals(object obj) => obj is CGSize s && s == this;
		public override int GetHashCode() => Width.GetHashCode() ^ Height.GetHashCode();
		public override string ToString() => $"{{Width={Width}, Height={Height}}}";
	}

	public partial struct CGRect
	{
		public nfloat X { get; set; }
		public nfloat Y { get; set; }
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { X = x; Y = y; Width = width; Height = height; }
		public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }
		public CGPoint Location => new CGPoint(X, Y);
		public CGSize Size => new CGSize(Width, Height);
		public nfloat Top => Y;
		public nfloat Right => X + Width;
		public nfloat Bottom => Y + Height;
		public nfloat GetMidX() => X + Width / 2;
		public nfloat GetMidY() => Y + Height / 2;
		/// <summary>
		/// A rect with a negative width or height contains no point here, while CoreGraphics
		/// standardizes the rect first.
		/// </summary>
		public bool Contains(CGPoint p) => p.X >= X && p.X < X + Width && p.Y >= Y && p.Y < Y + Height;
		public static bool operator ==(CGRect a, CGRect b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
		public static bool operator !=(CGRect a, CGRect b) => !(a == b);
		public override bool Equals(object obj) => obj is CGRect r && r == this;
		public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
		public override string ToString() => $"{{X={X},Y={Y},Width={Width},Height={Height}}}";
	}

	/// <summary>The affine matrix [xx yx; xy yy; x0 y0], as CoreGraphics keeps it.</summary>
	public partial struct CGAffineTransform
	{
		public nfloat xx, yx, xy, yy, x0, y0;
		public CGAffineTransform(nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0)
		{ this.xx = xx; this.yx = yx; this.xy = xy; this.yy = yy; this.x0 = x0; this.y0 = y0; }
		public static CGAffineTransform MakeIdentity() => new CGAffineTransform(1, 0, 0, 1, 0, 0);
		public static CGAffineTransform MakeRotation(nfloat angle) => new CGAffineTransform(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), 0, 0);
		public static CGAffineTransform MakeScale(nfloat sx, nfloat sy) => new CGAffineTransform(sx, 0, 0, sy, 0, 0);
		public static CGAffineTransform MakeTranslation(nfloat tx, nfloat ty) => new CGAffineTransform(1, 0, 0, 1, tx, ty);
		/// <summary>a then b.</summary>
		public static CGAffineTransform Multiply(CGAffineTransform a, CGAffineTransform b) => new CGAffineTransform(
			a.xx * b.xx + a.yx * b.xy, a.xx * b.yx + a.yx * b.yy,
			a.xy * b.xx + a.yy * b.xy, a.xy * b.yx + a.yy * b.yy,
			a.x0 * b.xx + a.y0 * b.xy + b.x0, a.x0 * b.yx + a.y0 * b.yy + b.y0);
		public static CGAffineTransform Rotate(CGAffineTransform t, nfloat angle) => Multiply(MakeRotation(angle), t);
		public static CGAffineTransform Scale(CGAffineTransform t, nfloat sx, nfloat sy) => Multiply(MakeScale(sx, sy), t);
	}

	public partial class CGColor
	{
		public nfloat[] Components { get; }
		public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { Components = new[] { red, green, blue, alpha }; }
	}

	public partial class CGColorSpace : IDisposable
	{
		public static CGColorSpace CreateDeviceRGB() => new CGColorSpace();
		public void Dispose() { }
	}

	/// <summary>
	/// Round is the only member, so it takes the value 0 here; CoreGraphics also has Butt and
	/// Square, and gives Round the value 1.
	/// </summary>
	public enum CGLineCap { Round }
	public enum CGBlendMode { Copy = 17 }
	[Flags] public enum CGGradientDrawingOptions { None = 0 }
	[Flags] public enum CGBitmapFlags : uint { PremultipliedLast = 1, ByteOrder32Big = 4 << 12 }

	/// <summary>A path keeps nothing: drawing renders nothing here.</summary>
	public partial class CGPath { }

	public partial class CGGradient : IDisposable
	{
		/// <summary>
		/// The colour space and colours are ignored and nothing is kept, while a CoreGraphics
		/// gradient holds them for drawing.
		/// </summary>
		public CGGradient(CGColorSpace space, CGColor[] colors) { }
		public void Dispose() { }
	}
}
