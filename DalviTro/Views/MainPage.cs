/*
 * Builds the app's flyout shell: a menu of buttons in the flyout and a detail area wrapped in a
 * NavigationPage, with the page title bound to the view model's Title. Tapping a menu button
 * creates a fresh page from its factory, shows it as the detail and closes the flyout.
 */
using System;
using DalviTro.ViewModels;
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class MainPage : FlyoutPage
    {
        readonly StackLayout menu = new StackLayout { Padding = new Thickness(10, 30, 10, 10) };

        public MainPage()
        {
            BindingContext = new MainViewModel();
            this.SetBinding(TitleProperty, "Title");
            AddMenuItem("Dashboard", () => new AboutPage());
            AddMenuItem("Office Details", () => new DataGridPage());
            AddMenuItem("Scan & Pay", () => new ScanPage());
            AddMenuItem("Privacy Policy", () => new PrivacyPolicyPage());
            AddMenuItem("Items", () => new ItemsPage());
            Flyout = new ContentPage { Title = "Menu", BackgroundColor = (Color)Application.Current.Resources["NormalBackgroundColor"], Content = menu };
            Detail = new NavigationPage(new AboutPage());
        }

        void AddMenuItem(string text, Func<Page> createPage)
        {
            var button = new Button { Text = text, BackgroundColor = Color.Transparent, TextColor = (Color)Application.Current.Resources["NormalText"] };
            button.Clicked += (sender, e) =>
            {
                // A new NavigationPage on every tap drops the navigation stack of the previous
                // detail.
                Detail = new NavigationPage(createPage());
                IsPresented = false;
            };
            menu.Children.Add(button);
        }
    }
}
