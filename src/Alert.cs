/*
 * Wraps a UIKit alert view with an optional cancel button and one OK button, and reports the
 * tapped button to ResultEventHandler as false for cancel and true for OK. The constructor wires
 * the click handler before it adds the buttons, and Show and Dismiss act on that same view.
 */
using System;
using UIKit;

namespace Shared
{
    public class Alert
    {
        private UIAlertView myUIAlertView;
        /// <summary>
        /// Set only when a cancel button is added; the click handler reads it to decide whether
        /// button index 0 means cancel or OK.
        /// </summary>
        private bool hasCancelButton = false;

        public Action<Alert, bool> ResultEventHandler;

        public Alert(string title, string message, string cancelButtonText, string okButtonText)
        {
            myUIAlertView = new UIAlertView()
            {
                Title = title,
                Message = message,
            };
            myUIAlertView.Clicked += (object s, UIButtonEventArgs e) =>
            {
                if (ResultEventHandler != null)
                {
                    // Buttons are indexed in the order they were added. With cancel text, index 0
                    // is cancel and 1 is OK. Without it, OK alone sits at index 0, so both
                    // branches report true.
                    if (e.ButtonIndex == 0)
                    {
                        if (hasCancelButton)
                        {
                            ResultEventHandler?.Invoke(this, false);
                        }
                        else
                        {
                            ResultEventHandler?.Invoke(this, true);
                        }
                    }
                    else if (e.ButtonIndex == 1)
                    {
                        ResultEventHandler?.Invoke(this, true);
                    }
                }
            };
            if (cancelButtonText != null)
            {
                myUIAlertView.AddButton(cancelButtonText);
                hasCancelButton = true;
            }
            myUIAlertView.AddButton(okButtonText);
        }

        public Alert(string title, string message, string okButtonText) : this(title, message, null, okButtonText) { }

        public void Show()
        {
            myUIAlertView.Show();
        }

        public void Dismiss()
        {
            if (myUIAlertView != null)
            {
                myUIAlertView.DismissWithClickedButtonIndex(0, false);
            }
        }
    }
}
