/*
 * Picks a page from the view model type argument. Main and Login replace the application's root
 * page, and Login is wrapped in a NavigationPage so it can push further pages. Registration and
 * ResetPassword are pushed onto the current root's navigation stack. Any other type does nothing.
 */
using System.Threading.Tasks;
using DalviTro.ViewModels;
using DalviTro.Views;
using Xamarin.Forms;

namespace DalviTro.Services
{
    public class NavigationService : INavigationService
    {
        public async Task NavigateToAsync<TViewModel>()
        {
            if (typeof(TViewModel) == typeof(MainViewModel))
            {
                Application.Current.MainPage = new MainPage();
            }
            else if (typeof(TViewModel) == typeof(LoginViewModel))
            {
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }
            else if (typeof(TViewModel) == typeof(RegistrationViewModel))
            {
                // Pushing relies on the current root supporting a navigation stack, such as the
                // NavigationPage set up for login.
                await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage());
            }
            else if (typeof(TViewModel) == typeof(ResetPasswordViewModel))
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ResetPasswordPage());
            }
        }
    }
}
