/*
 * Base for view models: Title and IsBusy raise PropertyChanged through SetProperty, and bindings
 * listen for that event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalviTro.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        string title = string.Empty;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Equal values return early, so setting IsBusy to true twice raises one event.
        /// CallerMemberName supplies the calling property's name, for example "IsBusy".
        /// </summary>
        protected void SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (Equals(backingStore, value))
                return;
            backingStore = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
