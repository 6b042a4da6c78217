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
            MainPage = new NavigationPage(new LoginPage());
        }
    }
}
