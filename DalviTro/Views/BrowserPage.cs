/*
 * Shows a titled page filled by a WebView that loads the given address; the quick payment button
 * pushes it with a payment link.
 */
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class BrowserPage : ContentPage
    {
        public BrowserPage(string url, string title, string consumerNo)
        {
            Title = title;
            Content = new WebView
            {
                Source = url,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
