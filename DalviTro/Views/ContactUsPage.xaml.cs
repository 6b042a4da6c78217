/*
 * Code-behind page that loads its compiled XAML layout, then binds a fresh ContctUsViewModel.
 */
using DalviTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, which child bindings without an explicit
            // source inherit.
            this.BindingContext = new ContctUsViewModel();
        }
    }
}
