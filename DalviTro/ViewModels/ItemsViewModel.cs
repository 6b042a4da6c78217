/*
 * Backs an item list. It loads items from the shared mock store into an observable collection, and
 * it pushes the new-item and detail pages onto the flyout's detail stack.
 */
using System.Collections.ObjectModel;
using DalviTro.Models;
using DalviTro.Services;
using DalviTro.Views;
using Xamarin.Forms;

namespace DalviTro.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        public ObservableCollection<Item> Items { get; } = new ObservableCollection<Item>();
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<Item> ItemTapped { get; }

        /// <summary>
        /// Assumes the root page is a FlyoutPage when a command runs; the cast throws if it is not.
        /// </summary>
        INavigation Navigation => ((FlyoutPage)Application.Current.MainPage).Detail.Navigation;

        public ItemsViewModel()
        {
            Title = "Items";
            LoadItemsCommand = new Command(LoadItems);
            AddItemCommand = new Command(async () => await Navigation.PushAsync(new NewItemPage()));
            ItemTapped = new Command<Item>(async item => await Navigation.PushAsync(new ItemDetailPage(item)));
        }

        /// <summary>
        /// Clears the collection and then awaits the store, so the list is briefly empty. IsBusy is
        /// reset at the end whether the load came from the command or from OnAppearing.
        /// </summary>
        async void LoadItems()
        {
            Items.Clear();
            foreach (var item in await DependencyService.Get<MockDataStore>().GetItemsAsync())
                Items.Add(item);
            IsBusy = false;
        }

        public void OnAppearing()
        {
            // Set before loading so that a bound busy indicator shows until LoadItems clears it.
            IsBusy = true;
            LoadItems();
        }
    }
}
