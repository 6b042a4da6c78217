/*
 * A titled view model whose TapCommand takes a URL string as its parameter and opens it with the
 * Xamarin.Essentials Browser.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalviTro.ViewModels
{
    public class DataGridViewModel : BaseViewModel
    {
        public ICommand TapCommand { get; }

        public DataGridViewModel()
        {
            Title = "Office Details";
            TapCommand = new Command<string>(async url => await Browser.OpenAsync(url));
        }
    }
}
