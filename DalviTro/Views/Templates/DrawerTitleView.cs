/*
 * A title bar for pages shown inside the flyout: a ☰ button that opens the flyout, and a label
 * showing the Title of the binding context the view inherits. Both read the DrawerTitleTextColor
 * application resource, so the constructor throws if that key is missing.
 */
using Xamarin.Forms;

namespace DalviTro.Views.Templates
{
    public class DrawerTitleView : ContentView
    {
        public DrawerTitleView()
        {
            var menuButton = new Button
            {
                Text = "☰",
                BackgroundColor = Color.Transparent,
                TextColor = (Color)Application.Current.Resources["DrawerTitleTextColor"],
                WidthRequest = 40
            };
            menuButton.Clicked += (sender, e) =>
            {
                // Does nothing when the app's main page is not a FlyoutPage.
                if (Application.Current.MainPage is FlyoutPage f) f.IsPresented = true;
            };
            var titleLabel = new Label
            {
                FontFamily = "Univia-Pro",
                FontSize = 16,
                TextColor = (Color)Application.Current.Resources["DrawerTitleTextColor"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10 };
            layout.Children.Add(menuButton);
            layout.Children.Add(titleLabel);
            Content = layout;
        }
    }
}
