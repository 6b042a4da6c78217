/*
 * Builds a static About page: a bold heading and three text labels stacked with padding and
 * spacing, shown over the shared background image inside a scroll view.
 */
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class AboutUsPage : ContentPage
    {
        public AboutUsPage()
        {
            Title = "About Us";
            BackgroundImageSource = "back_img.jpg";
            var text = new StackLayout { Padding = new Thickness(20), Spacing = 15 };
            // Colors come from the application resource dictionary by key, so Primary and
            // NormalText must be defined as Color values before this page is built; a missing key
            // or a non-Color value throws here.
            text.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Text = "About the Company",
                TextColor = (Color)Application.Current.Resources["Primary"]
            });
            text.Children.Add(new Label
            {
                FontSize = 14,
                Text = "We distribute electricity to homes, farms, shops and industries across our service area, "
                    + "through our circle, division and sub-division offices.",
                TextColor = (Color)Application.Current.Resources["NormalText"]
            });
            text.Children.Add(new Label
            {
                FontSize = 14,
                Text = "This app lets our consumers see their latest bill and their payment and billing history, "
                    + "pay online, link the consumer numbers of their family, report a power failure and follow their complaints.",
                TextColor = (Color)Application.Current.Resources["NormalText"]
            });
            text.Children.Add(new Label
            {
                FontSize = 14,
                Text = "Website: https://www.utility.example",
                TextColor = (Color)Application.Current.Resources["NormalText"]
            });
            // The ScrollView keeps all the text reachable when the stack is taller than the
            // screen.
            Content = new ScrollView { Content = text };
        }
    }
}
