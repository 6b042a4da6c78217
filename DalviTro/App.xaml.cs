using DalviTro.Services;
using DalviTro.Views;
using Xamarin.Forms;

namespace DalviTro
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            DependencyService.Register<INavigationService, NavigationService>();
            DependencyService.Register<MockDataStore>();
            // The login page may log in by itself from its constructor and replace MainPage, so it is pushed after MainPage is set.
            var navigation = new NavigationPage();
            MainPage = navigation;
            navigation.PushAsync(new LoginPage());
        }
    }
}
