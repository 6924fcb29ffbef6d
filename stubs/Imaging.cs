// Stand-in for UIKit's and CoreGraphics' images and bitmap contexts. Pixels are real: they hand on to
// Mono's System.Drawing (libgdiplus). A CoreGraphics context keeps its transform (CTM) as iOS does: a
// bitmap context's user space has y up, an image context opened by UIGraphics has y down, and
// DrawImage puts an image's top row at the rect's maximum y. Shapes, paths and text render nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using CoreGraphics;
using Foundation;

namespace CoreGraphics
{
	public partial class CGImage : IDisposable
	{
		internal Bitmap Bitmap { get; private set; }
		internal CGImage(Bitmap bitmap) { Bitmap = bitmap; }
		public nint Width => Bitmap.Width;
		public nint Height => Bitmap.Height;
		/// <summary>The part of the image inside rect, in pixels from the top left.</summary>
		public CGImage WithImageInRect(CGRect rect)
		{
			var r = Rectangle.Intersect(new Rectangle((int)Math.Round((double)rect.X), (int)Math.Round((double)rect.Y), (int)Math.Round((double)rect.Width), (int)Math.Round((double)rect.Height)), new Rectangle(0, 0, Bitmap.Width, Bitmap.Height));
			if (r.Width <= 0 || r.Height <= 0) return null;
			return new CGImage(Bitmap.Clone(r, PixelFormat.Format32bppArgb));
		}
		public void Dispose() { }
	}

	public partial class CGContext : IDisposable
	{
		internal readonly Bitmap Bitmap;
		readonly byte[] target;
		Matrix ctm;
		readonly Stack<Matrix> states = new Stack<Matrix>();
		Color fill = Color.Black;
		CompositingMode compositing = CompositingMode.SourceOver;

		internal CGContext(Bitmap bitmap, Matrix baseCtm, byte[] target = null)
		{
			Bitmap = bitmap;
			ctm = baseCtm;
			this.target = target;
		}
		public void SaveState() => states.Push(ctm.Clone());
		public void RestoreState() { if (states.Count > 0) ctm = states.Pop(); }
		public void TranslateCTM(nfloat tx, nfloat ty) => ctm.Translate((float)tx, (float)ty, MatrixOrder.Prepend);
		public void ScaleCTM(nfloat sx, nfloat sy) => ctm.Scale((float)sx, (float)sy, MatrixOrder.Prepend);
		public void RotateCTM(nfloat angle) => ctm.Rotate((float)(angle * 180 / Math.PI), MatrixOrder.Prepend);
		public void ConcatCTM(CGAffineTransform t) => ctm.Multiply(new Matrix((float)t.xx, (float)t.yx, (float)t.xy, (float)t.yy, (float)t.x0, (float)t.y0), MatrixOrder.Prepend);
		public void SetBlendMode(CGBlendMode mode) => compositing = mode == CGBlendMode.Copy ? CompositingMode.SourceCopy : CompositingMode.SourceOver;
		public void SetFillColor(CGColor color) => fill = ToColor(color);
		public void SetLineWidth(nfloat width) { }
		public void SetLineCap(CGLineCap cap) { }
		public void AddArc(nfloat x, nfloat y, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) { }
		public void StrokePath() { }
		public void Clip() { }
		public void DrawLinearGradient(CGGradient gradient, CGPoint startPoint, CGPoint endPoint, CGGradientDrawingOptions options) { }
		public void Dispose() { }

		static Color ToColor(CGColor c) => Color.FromArgb(Byte(c.Components[3]), Byte(c.Components[0]), Byte(c.Components[1]), Byte(c.Components[2]));
		static int Byte(nfloat v) => (int)Math.Round(Math.Max(0, Math.Min(1, (double)v)) * 255);

		Graphics Open()
		{
			var g = Graphics.FromImage(Bitmap);
			g.Transform = ctm;
			g.CompositingMode = compositing;
			g.InterpolationMode = InterpolationMode.NearestNeighbor;
			g.PixelOffsetMode = PixelOffsetMode.Half;
			return g;
		}
		public void FillRect(CGRect rect)
		{
			using (var g = Open())
			using (var brush = new SolidBrush(fill))
				g.FillRectangle(brush, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
			Flush();
		}
		/// <summary>CoreGraphics draws an image with its top row at the rect's maximum y.</summary>
		public void DrawImage(CGRect rect, CGImage image) => DrawUpright(new[] {
			new PointF((float)rect.X, (float)rect.Bottom), new PointF((float)rect.Right, (float)rect.Bottom), new PointF((float)rect.X, (float)rect.Y) }, image.Bitmap);
		internal void DrawUpright(PointF[] destination, Bitmap image)
		{
			using (var g = Open())
			using (var attributes = new ImageAttributes())
			{
				attributes.SetWrapMode(WrapMode.TileFlipXY);
				// The CTM maps the corners here: libgdiplus misplaces an image drawn to points under a world transform.
				ctm.TransformPoints(destination);
				g.ResetTransform();
				g.DrawImage(image, destination, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, attributes);
			}
			Flush();
		}
		/// <summary>A bitmap context over a caller's byte buffer writes its pixels back as RGBA.</summary>
		void Flush()
		{
			if (target == null) return;
			for (int y = 0, i = 0; y < Bitmap.Height; y++)
				for (int x = 0; x < Bitmap.Width && i + 3 < target.Length; x++, i += 4)
				{
					var c = Bitmap.GetPixel(x, y);
					target[i] = (byte)(c.R * c.A / 255); target[i + 1] = (byte)(c.G * c.A / 255); target[i + 2] = (byte)(c.B * c.A / 255); target[i + 3] = c.A;
				}
		}
	}

	public partial class CGBitmapContext : CGContext
	{
		public CGBitmapContext(byte[] data, nint width, nint height, nint bitsPerComponent, nint bytesPerRow, CGColorSpace colorSpace, CGBitmapFlags bitmapInfo)
			: base(new Bitmap((int)width, (int)height, PixelFormat.Format32bppArgb), new Matrix(1, 0, 0, -1, 0, (float)height), data) { }
	}
}

namespace UIKit
{
	public enum UIImageOrientation { Up, Down, Left, Right, UpMirrored, DownMirrored, LeftMirrored, RightMirrored }

	public partial class UIImage : NSObject
	{
		readonly Bitmap bitmap;
		UIImage(Bitmap bitmap, UIImageOrientation orientation = UIImageOrientation.Up) { this.bitmap = bitmap; Orientation = orientation; }
		/// <summary>An image as a camera hands it over: pixels as stored, and the orientation to show them in.</summary>
		public UIImage(CGImage image, nfloat scale, UIImageOrientation orientation) : this(image.Bitmap, orientation) { }
		public UIImageOrientation Orientation { get; }
		public CGImage CGImage => new CGImage(bitmap);
		public CGSize Size => Orientation >= UIImageOrientation.Left && Orientation <= UIImageOrientation.Right || Orientation >= UIImageOrientation.LeftMirrored
			? new CGSize(bitmap.Height, bitmap.Width) : new CGSize(bitmap.Width, bitmap.Height);

		static UIImage Decode(Stream stream)
		{
			try { using (var image = Image.FromStream(stream)) return new UIImage(new Bitmap(image)); }
			catch (ArgumentException) { return null; }
		}
		public static UIImage FromFile(string filename)
		{
			if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return null;
			using (var stream = new MemoryStream(File.ReadAllBytes(filename))) return Decode(stream);
		}
		public static UIImage LoadFromData(NSData data)
		{
			if (data == null) return null;
			using (var stream = data.AsStream()) return Decode(stream);
		}
		public static UIImage FromImage(CGImage image) => image == null ? null : new UIImage(image.Bitmap);

		NSData Encode(ImageFormat format, EncoderParameters parameters = null)
		{
			using (var stream = new MemoryStream())
			{
				if (parameters == null) bitmap.Save(stream, format);
				else
				{
					var codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == format.Guid);
					bitmap.Save(stream, codec, parameters);
				}
				return new NSData(stream.ToArray());
			}
		}
		public NSData AsPNG() => Encode(ImageFormat.Png);
		public NSData AsJPEG(nfloat compressionQuality)
		{
			var parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Round(Math.Max(0, Math.Min(1, (double)compressionQuality)) * 100));
			return Encode(ImageFormat.Jpeg, parameters);
		}

		/// <summary>UIKit draws an image upright in the current image context.</summary>
		public void Draw(CGRect rect) => UIGraphics.GetCurrentContext()?.DrawUpright(new[] {
			new PointF((float)rect.X, (float)rect.Y), new PointF((float)rect.Right, (float)rect.Y), new PointF((float)rect.X, (float)rect.Bottom) }, bitmap);
		/// <summary>The colour of a pixel from the top left, as stored.</summary>
		public UIColor PixelAt(int x, int y)
		{
			var c = bitmap.GetPixel(x, y);
			return UIColor.FromRGBA(c.R, c.G, c.B, c.A);
		}
	}

	/// <summary>UIKit's stack of image contexts: user space has y down, as the views have it.</summary>
	public static class UIGraphics
	{
		[ThreadStatic] static Stack<CGContext> contexts;
		static Stack<CGContext> Contexts => contexts ?? (contexts = new Stack<CGContext>());
		public static void BeginImageContext(CGSize size) => BeginImageContextWithOptions(size, false, 1);
		public static void BeginImageContextWithOptions(CGSize size, bool opaque, nfloat scale)
			=> Contexts.Push(new CGContext(new Bitmap(Math.Max(1, (int)Math.Ceiling((double)size.Width)), Math.Max(1, (int)Math.Ceiling((double)size.Height)), PixelFormat.Format32bppArgb), new Matrix()));
		public static CGContext GetCurrentContext() => Contexts.Count > 0 ? Contexts.Peek() : null;
		public static UIImage GetImageFromCurrentImageContext() => Contexts.Count > 0 ? UIImage.FromImage(new CGImage(new Bitmap(Contexts.Peek().Bitmap))) : null;
		public static void EndImageContext() { if (Contexts.Count > 0) Contexts.Pop(); }
	}
}
