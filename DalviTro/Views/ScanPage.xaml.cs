/*
 * Hosts a scanner bound to a ScanViewModel and treats each decoded code's text as an address to
 * open in the system browser, showing a long on-screen message when opening throws.
 */
using DalviTro.Services;
using DalviTro.ViewModels;
using System;
using Xamarin.Forms;
using ZXing;

namespace DalviTro.Views
{
    public partial class ScanPage : ContentPage
    {
        public ScanPage()
        {
            InitializeComponent();
            BindingContext = new ScanViewModel();
         
        }

        public void ScanView_OnScanResult(Result result)
        {
            // Scan results arrive off the UI thread, so the browser is opened on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
               {
                   try
                   {
                       // Any exception thrown while opening, such as for text that is not a usable
                       // URI, is caught below.
                       await Xamarin.Essentials.Browser.OpenAsync(result.Text);
                   }
                   catch
                   {
                       DependencyService.Get<IMessage>().Longtime("Invalid QR Code..!");
                   }

               });
        }


    }
}
