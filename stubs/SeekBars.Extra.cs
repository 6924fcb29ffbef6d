// Stand-in for UIKit's UIColor.FromRGBA(int, int, int, int) overload (components 0-255), which
// HorizontalSeekBar and VerticalSeekBar call with int channels.
namespace UIKit
{
	public partial class UIColor
	{
		public static UIColor FromRGBA(int red, int green, int blue, int alpha) => FromRGBA((byte)red, (byte)green, (byte)blue, (byte)alpha);
	}
}
