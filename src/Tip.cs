/*
 * Shows a text popover anchored to a view. Show creates an AMPopTip and turns the packed
 * 0xAARRGGBB BackgroundColor into a UIColor. It then points the tip at the view's bounds after
 * converting them into Application.RootFrameLayout coordinates.
 */
using UIKit;

namespace Shared
{
    public class Tip
    {
        public Tip()
        {
            BackgroundColor = 0xff323232;
        }
        public int CloseTime { get; set; }
        public string Text { get; set; }
        public AMPopTipDirection Direction { get; set; }
        public int MaxWidth { get; set; }
        public uint BackgroundColor { get; set; }
        public void Show(View view)
        {
            AMPopTip popTip = AMPopTip.PopTip();
            // Each channel is shifted out, masked and divided by 0xff; for the default, 0x32 gives
            // about 0.196 for red, green and blue, and alpha is 1.
            popTip.PopoverColor = new UIColor((float)(BackgroundColor >> 16 & 0xff) / 0xff, (float)(BackgroundColor >> 8 & 0xff) / 0xff, (float)(BackgroundColor & 0xff) / 0xff, (float)(BackgroundColor >> 24 & 0xff) / 0xff);
            popTip.ShowText(Text, Direction, MaxWidth, Application.RootFrameLayout, view.RealView.ConvertRectToView(view.RealView.Bounds, Application.RootFrameLayout), CloseTime);
        }
    }
}
