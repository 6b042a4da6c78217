/*
 * Keeps account values as strings in Xamarin.Essentials Preferences, one key per property. A value
 * that was never set reads as an empty string.
 */
using Xamarin.Essentials;

namespace DalviTro.Services
{
    public static class Settings
    {
        /// <summary>
        /// The key comes from nameof, so renaming a property moves it to a new key, and values
        /// saved earlier are no longer read.
        /// </summary>
        public static string Mobileno
        {
            get => Preferences.Get(nameof(Mobileno), "");
            set => Preferences.Set(nameof(Mobileno), value);
        }

        public static string Password
        {
            get => Preferences.Get(nameof(Password), "");
            set => Preferences.Set(nameof(Password), value);
        }

        public static string ConsumerNo
        {
            get => Preferences.Get(nameof(ConsumerNo), "");
            set => Preferences.Set(nameof(ConsumerNo), value);
        }

        public static string EmailID
        {
            get => Preferences.Get(nameof(EmailID), "");
            set => Preferences.Set(nameof(EmailID), value);
        }

        /// <summary>
        /// Holds the account chosen in the dashboard's account selector; when it is empty, the
        /// dashboard falls back to ConsumerNo.
        /// </summary>
        public static string SelectedConsumerNo
        {
            get => Preferences.Get(nameof(SelectedConsumerNo), "");
            set => Preferences.Set(nameof(SelectedConsumerNo), value);
        }
    }
}
