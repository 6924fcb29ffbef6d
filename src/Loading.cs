/*
 * Shows a loading overlay: a translucent full-screen view, hidden at first, that holds a centred
 * box with a spinner above a label. Loading is the View wrapper callers use; it stores the overlay
 * as its uiView and passes text, colours, font size and spinner style on to IosLoading. Start and
 * Hide show or hide the overlay and move it to the front or back of its superview. Setting Text
 * resizes the box to fit the label through RefreshWidth.
 */
namespace Shared
{
    using CoreGraphics;
    using UIKit;
    public class Loading : View
    {
        private uint mTextColor;
        internal IosLoading iosLoading
        {
            get
            {
                return (IosLoading)uiView;
            }
            set
            {
                this.uiView = value;
            }
        }
        /// <summary>
        /// Start and Hide set this flag even when the overlay has no superview and so did not
        /// change.
        /// </summary>
        public bool CurStatus = false;
        public Loading()
        {
            // The overlay covers the main screen bounds, and its autoresizing mask lets it stretch
            // with its superview.
            CGRect rect = UIScreen.MainScreen.Bounds;
            iosLoading = new IosLoading(rect);
        }
        public void Start()
        {
            Text = "Loading......";
            iosLoading.Start();
            CurStatus = true;
        }
        public void Start(string s)
        {
            Text = s;
            iosLoading.Start();
            CurStatus = true;
        }
        public void Hide()
        {
            Text = "Loading......";
            iosLoading.Hide();
            CurStatus = false;
        }
        public string Text
        {
            get
            {
                return iosLoading.uiLabel.Text;
            }
            set
            {
                iosLoading.uiLabel.Text = value;
                iosLoading.RefreshWidth();
            }
        }
        public uint TextColor
        {
            get
            {
                return mTextColor;
            }
            set
            {
                mTextColor = value;
                iosLoading.uiLabel.TextColor = RENVETOUtils.GetUIColorWithUint(mTextColor);
            }
        }
        public virtual uint LodingBackgroundColor
        {
            get
            {
                return iosLoading.LodingBackgroundColor;
            }
            set
            {
                iosLoading.LodingBackgroundColor = value;
            }
        }
        public void SetUIActivityIndicatorViewStyle(int mViewStyle)
        {
            iosLoading.SetUIActivityIndicatorViewStyle(mViewStyle);
        }
        public float TextSize
        {
            get
            {
                return (float)iosLoading.uiLabel.Font.PointSize;
            }
            set
            {
                // Keeps the current font name; the box width is not recomputed until Text is set
                // again.
                iosLoading.uiLabel.Font = UIFont.FromName(iosLoading.uiLabel.Font.Name, value);
            }
        }
    }

    class IosLoading : UIView
    {
        private uint loadingBackgroundColor;
        private UIActivityIndicatorView activitySpinner = new UIActivityIndicatorView(UIActivityIndicatorViewStyle.WhiteLarge);
        public UILabel uiLabel = new UILabel();
        private UIView backUIView = new UIView(new CGRect(0, 0, 160, 120));
        public IosLoading(CGRect frame)
        {
            // Integer overload: 50 out of 255 for each channel, a faint translucent gray.
            BackgroundColor = UIColor.FromRGBA(50, 50, 50, 50);
            Frame = frame;
            this.Hidden = true;
            this.AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleLeftMargin | UIViewAutoresizing.FlexibleRightMargin | UIViewAutoresizing.FlexibleTopMargin | UIViewAutoresizing.FlexibleBottomMargin | UIViewAutoresizing.FlexibleHeight;
            var boxFrame = backUIView.Frame;

            // The box starts at 160 by 120, then takes the full overlay width and is centred;
            // RefreshWidth narrows it once Text is set.
            boxFrame.Width = frame.Width;
            backUIView.Frame = boxFrame;
            var boxCenter = backUIView.Center;
            boxCenter.X = this.Frame.Width / 2;
            boxCenter.Y = this.Frame.Height / 2;
            backUIView.Center = boxCenter;
            AddSubview(backUIView);
            var spinnerCenter = activitySpinner.Center;
            spinnerCenter.X = (backUIView.Frame.Width) / 2;
            // In the 120-high box the spinner centre sits at (120 - 62) / 2 + 20 = 49, and the
            // 22-high label below it spans 78 to 100.
            spinnerCenter.Y = (backUIView.Frame.Height - 62) / 2 + 20;
            activitySpinner.Center = spinnerCenter;
            backUIView.AddSubview(activitySpinner);
            activitySpinner.BackgroundColor = UIColor.Clear;
            activitySpinner.Color = UIColor.Gray;
            CGRect frameLabel = uiLabel.Frame;
            frameLabel.Y = backUIView.Frame.Height - 42;
            frameLabel.Width = backUIView.Frame.Width;
            frameLabel.Height = 22;
            uiLabel.Frame = frameLabel;
            uiLabel.BackgroundColor = UIColor.Clear;
            uiLabel.TextColor = UIColor.Gray;
            uiLabel.TextAlignment = UITextAlignment.Center;

            backUIView.AddSubview(uiLabel);
        }
        public void Start()
        {
            // Start and Hide do nothing until the overlay has been added to a superview.
            if (Superview == null) { return; }
            Hidden = false;
            activitySpinner.StartAnimating();
            Superview.BringSubviewToFront(this);
        }
        public void Hide()
        {
            if (Superview == null) { return; }
            Hidden = true;
            activitySpinner.StopAnimating();
            Superview.SendSubviewToBack(this);
        }
        public virtual uint LodingBackgroundColor
        {
            get
            {
                return loadingBackgroundColor;
            }
            set
            {
                loadingBackgroundColor = value;
                // Read as 0xAARRGGBB, like the seek bar colours.
                if (this.GetType() != typeof(ImageView))
                {
                    byte red = (byte)(loadingBackgroundColor / (256 * 256) % 256);
                    byte green = (byte)(loadingBackgroundColor / (256) % 256);
                    byte blue = (byte)(loadingBackgroundColor % 256);
                    byte alpha = (byte)(loadingBackgroundColor / (256 * 256 * 256) % 256);
                    // The colour goes on the inner box, which gets corners of radius 6; the
                    // overlay's own tint stays as it was.
                    backUIView.BackgroundColor = UIColor.FromRGBA(red, green, blue, alpha);
                    backUIView.Layer.MasksToBounds = true;
                    backUIView.Layer.CornerRadius = 6;
                    backUIView.Layer.BorderWidth = 0;
                }
            }
        }
        public void SetUIActivityIndicatorViewStyle(int mViewStyle)
        {
            // A value of 1 selects the gray style; any other value selects the white large style.
            if (mViewStyle == 1)
            {
                activitySpinner.ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.Gray;
            }
            else
            {
                activitySpinner.ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.WhiteLarge;
            }
        }
        public void RefreshWidth()
        {
            // The box is the text width plus 40, capped at the overlay width minus 20 and
            // otherwise raised to at least 120. The cap is tested first, so it wins on narrow
            // overlays. On a 375-wide overlay, text 200 wide gives 240, text 50 wide gives 120,
            // and text 400 wide gives 355.
            int width = GetTextWidth() + 40;
            if (width > this.Frame.Width - 20)
            {
                width = (int)Frame.Width - 20;
            }
            else if (width < 120)
            {
                width = 120;
            }
            CGRect boxFrame = backUIView.Frame;
            // Relayout is skipped when the whole-number width is unchanged; otherwise the box is
            // recentred, and the spinner and label follow its new width.
            if ((int)boxFrame.Width == width)
            {
                return;
            }
            boxFrame.Width = width;
            backUIView.Frame = boxFrame;
            CGPoint boxCenter = backUIView.Center;
            boxCenter.X = this.Frame.Width / 2;
            boxCenter.Y = this.Frame.Height / 2;
            backUIView.Center = boxCenter;
            CGPoint spinnerCenter = activitySpinner.Center;
            spinnerCenter.X = backUIView.Frame.Width / 2;
            activitySpinner.Center = spinnerCenter;
            CGRect labelFrame = uiLabel.Frame;
            labelFrame.Width = backUIView.Frame.Width;
            uiLabel.Frame = labelFrame;
        }
        /// <summary>
        /// Any exception gives 0, which RefreshWidth raises to 120 on an overlay at least 60 wide.
        /// </summary>
        private int GetTextWidth()
        {
            try
            {
                CGSize stringSize = uiLabel.Text.StringSize(uiLabel.Font);
                return (int)stringSize.Width;
            }
            catch
            {
                return 0;
            }
        }
    }
}
