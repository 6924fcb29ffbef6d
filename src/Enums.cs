/*
 * Option sets shared across the program: pop-up tip animation and direction, view animations, menu
 * layering and status, colours, device kinds, touch and event kinds, layout gravity, network
 * reachability, orientation and text alignment. Each value is set explicitly, so the numbers stay
 * fixed if members are reordered.
 */
namespace Shared
{
	public enum AMPopTipActionAnimation : int
	{
		Bounce = 0,
		Float = 1,
		Pulse = 2,
		None = 3,
	}

	public enum AMPopTipDirection : int
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3,
		None = 4,
	}

	public enum AMPopTipEntranceAnimation : int
	{
		Scale = 0,
		Transition = 1,
		None = 2,
		Custom = 3,
	}

	public enum Animate : int
	{
		None = 0,
		UpToDown = 1,
		DownToUp = 2,
		LeftToRight = 3,
		RightToLeft = 4,
		Rotation = 5,
	}

	/// <summary>
	/// Backed by uint, unlike the other enums here, which are int.
	/// </summary>
	public enum BQMenuPriority : uint
	{
		BelowContent = 0,
		OverContent = 1,
	}

	public enum BQMenuStatus : uint
	{
		Hide = 0,
		Moving = 1,
		Show = 2,
	}

	/// <summary>
	/// Values are packed 24-bit RGB with red in the high byte and no alpha, e.g. Green = 0x00FF00.
	/// </summary>
	public enum Color : int
	{
		Red = 0xFF0000,
		Green = 0x00FF00,
		Blue = 0x0000FF,
	}

	public enum Device : int
	{
		Android = 0,
		Ios = 1,
		Phone = 2,
	}

	internal enum EventActions : int
	{
		Down = 0,
		Move = 1,
		Up = 2,
		Cancel = 3,
	}

	public enum EventType : int
	{
		Down = 0,
		Up = 1,
		Long = 2,
	}

	/// <summary>
	/// The first nine members match TextAlignment name for name and number for number; 9 to 11
	/// exist only here.
	/// </summary>
	public enum Gravity : int
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		CenterLeft = 3,
		Center = 4,
		CenterRight = 5,
		BottomLeft = 6,
		BottomCenter = 7,
		BottomRight = 8,
		CenterVertical = 9,
		CenterHorizontal = 10,
		Frame = 11,
	}

	internal enum MyNetworkStatus : int
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaWiFiNetwork = 2,
	}

	public enum Orientation : int
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public enum TextAlignment : int
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		CenterLeft = 3,
		Center = 4,
		CenterRight = 5,
		BottomLeft = 6,
		BottomCenter = 7,
		BottomRight = 8,
	}
}
