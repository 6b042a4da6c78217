/*
 * Shows the text and description of one item as two labeled pairs under a title taken from the
 * text; a null item throws before the page is built.
 */
using DalviTro.Models;
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class ItemDetailPage : ContentPage
    {
        public ItemDetailPage(Item item)
        {
            Title = item.Text;
            var layout = new StackLayout { Padding = new Thickness(15), Spacing = 20 };
            layout.Children.Add(new Label { Text = "Text:", FontSize = 16 });
            layout.Children.Add(new Label { Text = item.Text, FontSize = 14 });
            layout.Children.Add(new Label { Text = "Description:", FontSize = 16 });
            layout.Children.Add(new Label { Text = item.Description, FontSize = 14 });
            Content = layout;
        }
    }
}
