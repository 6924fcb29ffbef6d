// Stand-in for iOS's CoreImage, as far as a QR code image: the "CIQRCodeGenerator" filter hands the
// encoding on to the QRCoder package (one pixel a module, black on white, a quiet zone of one module);
// a CIImage keeps those pixels and the scale applied to them; CIContext renders it to a CGImage.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using CoreGraphics;
using Foundation;
using QRCoder;

namespace CoreImage
{
	public partial class CIImage : NSObject
	{
		internal readonly Bitmap Pixels;
		internal readonly CGAffineTransform Transform;
		internal CIImage(Bitmap pixels, CGAffineTransform transform) { Pixels = pixels; Transform = transform; }
		public CGRect Extent => new CGRect(0, 0, Pixels.Width * Transform.xx, Pixels.Height * Transform.yy);
		/// <summary>Only a scale is kept: the transforms a QR code image is given.</summary>
		public CIImage ImageByApplyingTransform(CGAffineTransform matrix) => new CIImage(Pixels, CGAffineTransform.Multiply(Transform, matrix));
	}

	public partial class CIFilter : NSObject
	{
		readonly string name;
		readonly Dictionary<string, NSObject> values = new Dictionary<string, NSObject>();
		CIFilter(string name) { this.name = name; }
		/// <summary>Only "CIQRCodeGenerator" exists here; other names give null, as for an unknown filter.</summary>
		public static CIFilter FromName(string name) => name == "CIQRCodeGenerator" ? new CIFilter(name) : null;
		public void SetValueForKey(NSObject value, NSString key) => values[key] = value;
		public override NSObject ValueForKey(NSString key) => values.TryGetValue(key, out var v) ? v : null;

		/// <summary>The code of inputMessage's bytes at inputCorrectionLevel (L, M, Q or H; M by default), or null without a message.</summary>
		public CIImage OutputImage
		{
			get
			{
				if (!(ValueForKey(new NSString("inputMessage")) is NSData message)) return null;
				var level = ValueForKey(new NSString("inputCorrectionLevel"))?.ToString() ?? "M";
				var ecc = (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), level);
				using (var data = QRCodeGenerator.GenerateQrCode(message.ToArray(), ecc))
				{
					// QRCoder's matrix has a quiet zone of four modules; CoreImage's has one.
					var matrix = data.ModuleMatrix;
					int side = matrix.Count - 6;
					var pixels = new Bitmap(side, side, PixelFormat.Format32bppArgb);
					for (int y = 0; y < side; y++)
						for (int x = 0; x < side; x++)
							pixels.SetPixel(x, y, matrix[y + 3][x + 3] ? Color.Black : Color.White);
					return new CIImage(pixels, CGAffineTransform.MakeIdentity());
				}
			}
		}
	}

	public partial class CIContext : NSObject
	{
		public static CIContext Create() => new CIContext();
		/// <summary>The part fromRect of the image (y up, as CoreImage has it), each pixel taken from the nearest source pixel.</summary>
		public CGImage CreateCGImage(CIImage image, CGRect fromRect)
		{
			int width = (int)Math.Round((double)fromRect.Width), height = (int)Math.Round((double)fromRect.Height);
			var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
			double sx = image.Transform.xx, sy = image.Transform.yy;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int u = (int)Math.Floor(((double)fromRect.X + x + 0.5) / sx);
					int v = image.Pixels.Height - 1 - (int)Math.Floor(((double)fromRect.Bottom - y - 0.5) / sy);
					if (u >= 0 && v >= 0 && u < image.Pixels.Width && v < image.Pixels.Height)
						bitmap.SetPixel(x, y, image.Pixels.GetPixel(u, v));
				}
			return new CGImage(bitmap);
		}
	}
}
