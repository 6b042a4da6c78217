/*
 * Shows messages from shared code as long Android toasts; the assembly attribute registers this
 * class so that DependencyService.Get<IMessage>() resolves to it.
 */
using Android.Widget;
using DalviTro.Services;

[assembly: Xamarin.Forms.Dependency(typeof(DalviTro.Droid.Message))]
namespace DalviTro.Droid
{
    public class Message : IMessage
    {
        public void Longtime(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }
    }
}
