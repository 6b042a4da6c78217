// Stand-in for DevExpress.XamarinForms.Editors (not served by any registry): SimpleButton.
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Editors
{
    public class SimpleButton : View
    {
        public string Text { get; set; }

        public ImageSource Icon { get; set; }

        public Color IconColor { get; set; }

        public Color TextColor { get; set; }

        public event EventHandler Clicked;

        /// <summary>
        /// Clicked fires only through this call here, not on a tap as in the real button.
        /// </summary>
        public void SendClicked()
        {
            if (IsEnabled)
                Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
