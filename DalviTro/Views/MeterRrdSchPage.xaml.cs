/*
 * Shows the selected consumer's expected meter-reading window. On construction the page requests
 * the schedule for the selected consumer number and reads the bill date and cycle from the JSON
 * reply. It then writes the last reading date and a date range into two labels. A spinner is shown
 * during the request, and any failure shows a long toast instead.
 */
using DalviTro.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeterRrdSchPage : ContentPage
    {
        public MeterRrdSchPage()
        {
            InitializeComponent();
            BindingContext = new ViewModels.MeterRrdSchViewModel();
            // The method is async void, so the constructor returns before the request completes
            // and the labels fill in later.
            getDetails();
        }
        public async void getDetails()
        {
            activityIndicatior.IsEnabled = activityIndicatior.IsRunning = activityIndicatior.IsVisible = true;

            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("tag", "getMeterReadingSch");
            parameters.Add("cno", Settings.SelectedConsumerNo);

            try
            {
                var json = await restHTTPClass.GetConnect(parameters);
                var definition = new { billdate = "", cycle = "" };
                var result = JsonConvert.DeserializeAnonymousType(json, definition);

                DateTime dt = Convert.ToDateTime(result.billdate);

                DateTime fromdate;
                DateTime todate;
                // For cycle 5, a bill date of 1 Jan gives 28 Jan to 3 Feb. Every other cycle value
                // uses 60 days plus or minus 5.
                if (Convert.ToInt32(result.cycle) == 5)
                {
                    fromdate = dt.AddDays(30).AddDays(-3);
                    todate = dt.AddDays(30).AddDays(3);
                }
                else
                {
                    fromdate = dt.AddDays(60).AddDays(-5);
                    todate = dt.AddDays(60).AddDays(5); 
                }



                txtlastReading.Text = "Your Last Meter Reading Was Done On Dated : " + dt.ToString("dd-MM-yyyy");
                txtfromdate.Text = fromdate.ToString("dd-MM-yyyy") + " to " + todate.ToString("dd-MM-yyyy");
            }
            catch
            {
                // Reached by any exception from the request, deserialization or the date and
                // integer conversions.
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Meter Reading Schedule.");
            }

            // This runs after both the success and catch paths, so the spinner is always hidden.
            activityIndicatior.IsEnabled = activityIndicatior.IsRunning = activityIndicatior.IsVisible = false;
        }
    }
}
