/*
 * Code-behind that builds its own view model, makes it the binding source, and passes each page
 * appearance on to that view model.
 */
using DevExpress.XamarinForms.CollectionView;
using DevExpress.XamarinForms.Navigation;
using DalviTro.ViewModels;
using DalviTro.Views.Templates;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DalviTro.Views
{
    public partial class ItemsPage : ContentPage
    {
        public ItemsPage()
        {
            InitializeComponent();
            // The same instance serves both XAML bindings and the appearance call below.
            BindingContext = ViewModel = new ItemsViewModel();
        }

        private ItemsViewModel ViewModel { get; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
