/*
 * Loads the consumer's details and the power outage list for the consumer number stored in
 * Settings, and shows them on the page. The constructor starts both fetches, and each one sends a
 * tag and the consumer number through ClassRestHTTP.GetConnect. Both switch the same
 * activityIndicatior on when they start and off when they finish. Outages are split by reason code
 * into a planned list and an emergency list, each bound to its own collection view.
 */
using DalviTro.Services;
using DalviTro.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PowerOutagePage : ContentPage
    {
        public PowerOutagePage()
        {
            InitializeComponent();
            BindingContext = new PowerOutageViewModel();
            // Both methods are async void, so the constructor returns without waiting for them;
            // the two requests run side by side and each writes to the page when its reply
            // arrives.
            this.getdetails(DalviTro.Services.Settings.SelectedConsumerNo);
            this.GetPowerOutageData(DalviTro.Services.Settings.SelectedConsumerNo);
        }
        /// <summary>
        /// Sends the getConsumerDetails request and fills the name and address labels from the JSON
        /// reply.
        /// </summary>
        public async void getdetails(string cons_no)
        {
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            var parameters = new Dictionary<string, string>
                {
                    {"tag", "getConsumerDetails"},
                    {"cno", cons_no },
                };
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;

            try
            {

                var json = await restHTTPClass.GetConnect(parameters);

                var definition = new
                {
                    con_no = "",
                    consumer_name = "",
                    address1 = "",
                    address2 = "",
                    subdiv_name = "",
                    so_code = ""
                };
                // The anonymous template only declares the expected JSON shape; only name,
                // address1 and address2 are shown on the page.
                var consumer = JsonConvert.DeserializeAnonymousType(json, definition);
                txtconsumername.Text = consumer.consumer_name;
                txtAddress1.Text = consumer.address1;
                txtAddress2.Text = consumer.address2;

                txtconsumername.IsVisible = true;
                txtAddress1.IsVisible = true;
                txtAddress2.IsVisible = true;
            }
            catch
            {
                // Any failure, whether from the request or from parsing, ends up here as a long
                // message; the labels keep whatever text they already had.
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Consumer Details");
            }
            
            // The labels are made visible on both the success and the failure path.
            txtconsumername.IsVisible = true;
            txtAddress1.IsVisible = true;
            txtAddress2.IsVisible = true;

            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }

        public async void GetPowerOutageData(string cons_no)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            var parameters = new Dictionary<string, string>
                {
                    {"tag", "getPowerOutage"},
                    {"cno", cons_no },
                };
            try
            {
                var response = await restHTTPClass.GetConnect(parameters);
                // The server replies with this plain string instead of JSON when there are no
                // outages; in that case only the planned list is cleared.
                if (response == "Details Not Found")
                {
                    collectionPSD.ItemsSource = null;
                }
                else
                {
                    List<Class_PowerOutage> result = JsonConvert.DeserializeObject<List<Class_PowerOutage>>(response);
                    List<Class_PowerOutage> planned = new List<Class_PowerOutage>();
                    List<Class_PowerOutage> emergency = new List<Class_PowerOutage>();
                    if (result.Count > 0)
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            // Statuses are reworded for display: "In Process" becomes "Status :
                            // Scheduled " and "Working" becomes "Status : Work In Progress ", and
                            // any other value passes through unchanged.
                            string status = result[i].fault_status;
                            if (status == "In Process")
                            {
                                status = "Status : Scheduled ";
                            }
                            else if (status== "Working")
                            {
                                status = "Status : Work In Progress ";
                            }

                            // Records with reason code "110" go to the planned list and all others
                            // go to the emergency list.
                            if (result[i].fault_reason_code == "110")
                            {
                                // Each entry keeps only the reformatted dates ("MMM dd", month
                                // abbreviation and two-digit day), the 12-hour times with AM/PM
                                // ("hh:mm tt") and the display status; an unparseable date throws
                                // and jumps to the catch.
                                planned.Add(new Class_PowerOutage()
                                {
                                    fault_start_date = Convert.ToDateTime(result[i].fault_start_date).ToString("MMM dd"),
                                    fault_end_date = Convert.ToDateTime(result[i].fault_end_date).ToString("MMM dd"),
                                    fault_start_time = Convert.ToDateTime(result[i].fault_start_time).ToString("hh:mm tt"),
                                    fault_end_time = Convert.ToDateTime(result[i].fault_end_time).ToString("hh:mm tt"),
                                    fault_status = status
                                });
                            }
                            else
                            {
                                emergency.Add(new Class_PowerOutage()
                                {
                                    fault_start_date = Convert.ToDateTime(result[i].fault_start_date).ToString("MMM dd"),
                                    fault_end_date = Convert.ToDateTime(result[i].fault_end_date).ToString("MMM dd"),
                                    fault_start_time = Convert.ToDateTime(result[i].fault_start_time).ToString("hh:mm tt"),
                                    fault_end_time = Convert.ToDateTime(result[i].fault_end_time).ToString("hh:mm tt"),
                                    fault_status = status
                                });
                            }
                        }


                        // The sources are assigned only after the whole loop, so an exception part
                        // way through, or an empty result, leaves the previous lists in place.
                        collectionPSD.ItemsSource = planned;
                        collectionESD.ItemsSource = emergency;
                    }
                }
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The exception text goes to the console, and the user sees a generic long
                // message.
                DependencyService.Get<IMessage>().Longtime("Getting Errot while fetching Power Outage Info");
            }

            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }
    }
}
