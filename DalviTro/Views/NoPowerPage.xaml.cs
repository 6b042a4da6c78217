/*
 * Shows a customer's details and lets them raise a "Low Voltage" or "No Power" complaint for the
 * currently selected consumer number. The constructor starts getdetails, which asks
 * ClassRestHTTP.GetConnect for a JSON consumer record, shows the name and address, and stores six
 * values in public fields. Each button handler asks for confirmation and then builds a
 * "LaunchComplaint" form from those stored fields plus Settings values. It sends the form through
 * the same GetConnect call and shows the server's reply with the IMessage service. The fields stay
 * null until getdetails has assigned them, so a complaint sent before that carries null entries.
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
    public partial class NoPowerPage : ContentPage
    {
        /// <summary>
        /// These three location names come from the consumer-details reply and are sent unchanged
        /// in each complaint form.
        /// </summary>
        public string circle_name;
        public string division_name;
        public string subdivision_name;


       /// <summary>
       /// These are set by getdetails. The two address parts are joined with no separator to form
       /// Consumer_Address, so "12 Main" and "Road" are sent as "12 MainRoad".
       /// </summary>
       public string consumer_name,address1,address2 ;
        /// <summary>
        /// Each click handler overwrites these three fields just before it builds its form, and
        /// both handlers use category "3".
        /// </summary>
        public string complaintDesc, category, subcategory;


        private async void btn_lowvoltage_Clicked(object sender, EventArgs e)
        {
            // DisplayAlert returns true only for "Yes", so choosing "No" sends nothing and leaves
            // the indicator untouched.
            if (await DisplayAlert("Alert!", "Do you really want launch LOW VOLTAGE complaint?", "Yes", "No"))
            {
                activityIndicatior.IsEnabled = true;
                activityIndicatior.IsRunning = true;
                activityIndicatior.IsVisible = true;

                category = "3";
                complaintDesc = "Low Voltage Individual";

                subcategory = "Low Voltage Individual";

                ClassRestHTTP http = new ClassRestHTTP();

                {
                    Dictionary<string, string> FORMDATA = new Dictionary<string, string>();
                    FORMDATA.Add("tag", "LaunchComplaint");
                    FORMDATA.Add("category", category);
                    FORMDATA.Add("subcategory", subcategory);
                    // The "state" key carries the selected consumer number, the same value that
                    // getdetails sends as "cno".
                    FORMDATA.Add("state", Settings.SelectedConsumerNo);
                    // The "noc" key gets the same text as subcategory.
                    FORMDATA.Add("noc", subcategory);
                    FORMDATA.Add("complaintDetails", complaintDesc);
                    // The two timestamps come from separate DateTime.Now calls, so they can differ
                    // if a second boundary falls between them. Hours use the 24-hour "HH" format,
                    // so 2:05:09 PM is written "14:05:09".
                    FORMDATA.Add("regDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    FORMDATA.Add("lastUpdationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    FORMDATA.Add("Consumer_Name", consumer_name);
                    FORMDATA.Add("Consumer_Address", address1 + address2);
                    FORMDATA.Add("Consumer_Mobile", Settings.Mobileno);
                    FORMDATA.Add("circle_name", circle_name);
                    FORMDATA.Add("division_name", division_name);
                    FORMDATA.Add("subdivision_name", subdivision_name);

                    var response = await http.GetConnect(FORMDATA);
                    // Only this exact error string is swapped for a generic message. The "already
                    // in process" reply and any other reply are shown word for word.
                    if (response == "Error Please Try Again Later")
                    {
                        DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
                    }
                    else if (response == "Complaint already inprocess or open. Please wait for close.")
                    {
                        DependencyService.Get<IMessage>().Longtime(response);
                    }
                    else
                    {

                        DependencyService.Get<IMessage>().Longtime(response);
                    }

                    // The indicator is turned off only when the request returns, whatever the
                    // reply text was.
                    activityIndicatior.IsEnabled = false;
                    activityIndicatior.IsRunning = false;
                    activityIndicatior.IsVisible = false;
                }
            }
        }



        public NoPowerPage()
        {
            InitializeComponent();
            // InitializeComponent has to run before getdetails, because getdetails uses the named
            // controls it creates.
            this.BindingContext = new NoPowerViewModel();
            // getdetails is async void and is not awaited, so the constructor returns as soon as
            // the request starts and the fields fill in later.
            getdetails();
        }



        public async void getdetails()
        {
            ClassRestHTTP http = new ClassRestHTTP();

            {
                Dictionary<string, string> FORMDATA = new Dictionary<string, string>();
                FORMDATA.Add("tag", "getConsumerDetails");
                // The lookup key is the consumer number stored in Settings, which is the same
                // value later sent as "state" in the complaint.
                FORMDATA.Add("cno", Settings.SelectedConsumerNo);

                activityIndicatior.IsEnabled = true;
                activityIndicatior.IsRunning = true;
                activityIndicatior.IsVisible = true;

                try
                {
                    var response = await http.GetConnect(FORMDATA);
                    // This anonymous object only sets the shape that Newtonsoft.Json maps the
                    // reply onto, and its JSON property names must match these member names.
                    var definition = new { consumer_name = "", address1 = "", address2 = "", circle_name = "", division_name = "", subdivision_name = "" };
                    // A reply of JSON null gives a null consumer, and the next member access
                    // throws into the catch below, as a malformed reply does.
                    var consumer = JsonConvert.DeserializeAnonymousType(response, definition);
                    {
                        txtconsumername.Text = consumer.consumer_name;
                        txtAddress1.Text = consumer.address1;
                        txtAddress2.Text = consumer.address2;
                        consumer_name = consumer.consumer_name;
                        address1 = consumer.address1;
                        address2 = consumer.address2;
                        circle_name = consumer.circle_name;
                        division_name = consumer.division_name;
                        subdivision_name = consumer.subdivision_name;
                        // The three labels are made visible only after a reply parses, so a failed
                        // lookup leaves them hidden.
                        txtconsumername.IsVisible = true;
                        txtAddress1.IsVisible = true;
                        txtAddress2.IsVisible = true;



                    }
                }
                catch
                {
                    // The catch takes any exception from the request, parsing or assignments, and
                    // the fields already assigned keep their values.
                    DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Consumer Details");
                }
                // These lines follow the try/catch, so the indicator is reset on both the success
                // and the failure path.
                activityIndicatior.IsEnabled = false;
                activityIndicatior.IsRunning = false;
                activityIndicatior.IsVisible = false;
            }
          
        
        }

        private async void btn_nopower_Clicked(object sender, EventArgs e)
        {
            // This handler builds the same form as btn_lowvoltage_Clicked, except that the
            // description and subcategory say "No Power Individual".
            if (await DisplayAlert("Alert!", "Do you really want launch NO POWER complaint?", "Yes", "No"))
            {
                activityIndicatior.IsEnabled = true;
                activityIndicatior.IsRunning = true;
                activityIndicatior.IsVisible = true;

                complaintDesc = "No Power Individual";
                category = "3";
                subcategory = "No Power Individual";

                ClassRestHTTP http = new ClassRestHTTP();

                {
                    Dictionary<string, string> FORMDATA = new Dictionary<string, string>();
                    FORMDATA.Add("tag", "LaunchComplaint");

                    FORMDATA.Add("category", category);
                    FORMDATA.Add("subcategory", subcategory);
                    FORMDATA.Add("state", Settings.SelectedConsumerNo);

                    FORMDATA.Add("noc", subcategory);

                    FORMDATA.Add("complaintDetails", complaintDesc);

                    FORMDATA.Add("regDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    FORMDATA.Add("lastUpdationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                    FORMDATA.Add("Consumer_Name", consumer_name);
                    FORMDATA.Add("Consumer_Address", address1 + address2);
                    FORMDATA.Add("Consumer_Mobile", Settings.Mobileno);
                    FORMDATA.Add("circle_name", circle_name);
                    FORMDATA.Add("division_name", division_name);
                    FORMDATA.Add("subdivision_name", subdivision_name);

                    var response = await http.GetConnect(FORMDATA);
                    // The reply is handled the same way as for low voltage: only the exact error
                    // text is replaced, and any other text is shown as is.
                    if (response == "Error Please Try Again Later")
                    {
                        DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
                    }
                    else if (response == "Complaint already inprocess or open. Please wait for close.")
                    {
                        DependencyService.Get<IMessage>().Longtime(response);
                    }
                    else
                    {

                        DependencyService.Get<IMessage>().Longtime(response);
                    }

                    activityIndicatior.IsEnabled = false;
                    activityIndicatior.IsRunning = false;
                    activityIndicatior.IsVisible = false;

                }
            }
        }
    }
}
