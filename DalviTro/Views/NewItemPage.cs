/*
 * A form page that collects a text and a description. On Save it builds an Item with a new GUID
 * string as its Id, gives it to the MockDataStore from DependencyService and pops back; Cancel
 * pops without saving. Both buttons call PopAsync, so the page has to be pushed inside a
 * NavigationPage.
 */
using System;
using DalviTro.Models;
using DalviTro.Services;
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class NewItemPage : ContentPage
    {
        readonly Entry txtText = new Entry { Placeholder = "Text" };
        readonly Editor txtDescription = new Editor { Placeholder = "Description" };

        public NewItemPage()
        {
            Title = "New Item";
            var btnSave = new Button { Text = "Save" };
            btnSave.Clicked += btnSave_Clicked;
            var btnCancel = new Button { Text = "Cancel" };
            btnCancel.Clicked += async (sender, e) => await Navigation.PopAsync();
            var layout = new StackLayout { Padding = new Thickness(15), Spacing = 3 };
            layout.Children.Add(new Label { Text = "Text", FontSize = 16 });
            layout.Children.Add(txtText);
            layout.Children.Add(new Label { Text = "Description", FontSize = 16 });
            layout.Children.Add(txtDescription);
            layout.Children.Add(btnSave);
            layout.Children.Add(btnCancel);
            Content = layout;
        }

        /// <summary>
        /// Text and Description are saved exactly as typed, with no validation, and the page pops
        /// only after AddItemAsync completes.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            var item = new Item { Id = Guid.NewGuid().ToString(), Text = txtText.Text, Description = txtDescription.Text };
            await DependencyService.Get<MockDataStore>().AddItemAsync(item);
            await Navigation.PopAsync();
        }
    }
}
