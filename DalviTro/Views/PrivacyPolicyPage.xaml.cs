/*
 * Shows a privacy policy page loaded from the portal in a web view, with a progress indicator
 * visible only while navigation is in progress.
 */
using DalviTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage : ContentPage
    {
        public PrivacyPolicyPage()
        {
            InitializeComponent();
            BindingContext = new PrivacyPolicyViewModel();
            // The string is converted implicitly to a URL web source; the fixed path starts with a
            // slash after the Portal value.
            Webview.Source = DalviTro.Services.ClassRestHTTP.Portal + "/EBill/PortalAppAPI/PrivacyPolicy/PrivacyPolicy.htm";
        }

        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            progress.IsVisible = true;
        }

        /// <summary>
        /// Navigated also fires when loading fails, so the indicator is hidden either way.
        /// </summary>
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
        }

    }
}
