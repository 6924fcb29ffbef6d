/*
 * Builds a popup from two views placed on the application's main page: a full-size translucent
 * Button used as a backdrop and a FrameLayout that holds the content. Both views are added hidden
 * in the constructor, so they are on the page before Show. The size, position and styling
 * properties all forward to the content frame. Show reveals and stacks the two views, and Close
 * detaches both.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared
{
    public class Dialog
    {
        private Button backdropButton;
        private FrameLayout mainFrameLayout;

        public Dialog()
        {
            // Under Button's 0xAARRGGBB reading, 0x88323232 is dark grey (0x32 per channel) at
            // alpha 0x88, about 53% opaque, so the page shows through dimmed; MatchParent on both
            // sides makes it cover the page.
            backdropButton = new Button() { Visible = false, Width = LayoutParams.MatchParent, Height = LayoutParams.MatchParent, BackgroundColor = 0x88323232 };
            Application.MainPage.AddChidren(backdropButton);

            mainFrameLayout = new FrameLayout() { Visible = false };
            Application.MainPage.AddChidren(mainFrameLayout);
        }

        public UInt32 BackgroundColor
        {
            get
            {
                return mainFrameLayout.BackgroundColor;
            }
            set
            {
                mainFrameLayout.BackgroundColor = value;
            }
        }

        public UInt32 Radius
        {
            set
            {
                mainFrameLayout.Radius = value;
            }
            get
            {
                return mainFrameLayout.Radius;
            }
        }

        public UInt32 BorderWidth
        {
            set
            {
                mainFrameLayout.BorderWidth = value;
            }
            get
            {
                return mainFrameLayout.BorderWidth;
            }
        }

        public void AddChidren(View view)
        {
            // Content always goes into the frame, never onto the backdrop.
            mainFrameLayout.AddChidren(view);
        }

        public string BackgroundImagePath
        {
            set
            {
                mainFrameLayout.BackgroundImagePath = value;
            }
            get
            {
                return mainFrameLayout.BackgroundImagePath;
            }
        }

        public int Width
        {
            set
            {
                mainFrameLayout.Width = value;
            }
            get
            {
                return mainFrameLayout.Width;
            }
        }

        public int Height
        {
            set
            {
                mainFrameLayout.Height = value;
            }
            get
            {
                return mainFrameLayout.Height;
            }
        }

        public int X
        {
            set
            {
                mainFrameLayout.X = value;
            }
            get
            {
                return mainFrameLayout.X;
            }
        }

        public int Y
        {
            set
            {
                mainFrameLayout.Y = value;
            }
            get
            {
                return mainFrameLayout.Y;
            }
        }

        public void Show()
        {
            backdropButton.Visible = true;
            mainFrameLayout.Visible = true;
            // Gravity is set to Center on every Show.
            mainFrameLayout.Gravity = Gravity.Center;
            // The order matters: the backdrop is raised first and the frame after it, so the frame
            // ends up above the backdrop and both sit above the rest of the page.
            backdropButton.BringToFront();
            mainFrameLayout.BringToFront();
        }

        public void Close()
        {
            // Removes both views rather than hiding them; nothing in this class adds them back.
            backdropButton.RemoveFromParent();
            mainFrameLayout.RemoveFromParent();
        }
    }


}
