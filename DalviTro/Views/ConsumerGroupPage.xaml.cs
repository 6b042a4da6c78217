/*
 * A code-behind page that manages a consumer group: it loads the signed-in consumer and their
 * linked consumers, looks up a new consumer number, confirms it with a one-time PIN, then links
 * it, and can also unlink a listed consumer. Every server exchange builds a tag-plus-parameters
 * dictionary for ClassRestHTTP.GetConnect and branches on the exact reply string. The static mpin
 * is the only state shared between handlers. btnOTP_Clicked writes it, and txtOTP_TextChanged
 * reads it. So the expected order is proceed, send OTP, type the OTP, submit. Each handler shows
 * the activity indicator at its start and hides it at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using DalviTro.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DalviTro.Services.ClassRestHTTP;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsumerGroupPage : ContentPage
    {
        /// <summary>
        /// Static, so the PIN is shared by every instance of this page and outlives the page. It
        /// stays 0 until btnOTP_Clicked sets it.
        /// </summary>
        public static int mpin;
        public ConsumerGroupPage()
        {
            InitializeComponent();
            BindingContext = new ViewModels.ConsumerGroupViewModel();
            // Runs without being awaited, because the method is async void. The constructor
            // returns while the group list is still loading.
            getConsumerGroup();
        }
        public async void getConsumerGroup()
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "tag", "getConsGroup" },
                    { "cno", Settings.ConsumerNo }
                };
            try
            {
                // The reply is a JSON array of Person records. Index 0 is the signed-in consumer,
                // and every later entry is a linked group member.
                List<Person> incomingData = JsonConvert.DeserializeObject<List<Person>>(await restHTTPClass.GetConnect(parameters));
                List<Person> people = new List<Person>();

                // An empty array adds nothing and leaves the list empty. A null result from
                // deserialization throws on Count and falls into the catch below.
                for (int i = 0; i < incomingData.Count; i++)
                {
                    // The first record only fills the header labels and is kept out of the list,
                    // so the list shows only the other members.
                    if(i==0)
                    {
                        txtconsumerNoD.Text = incomingData[i].consumerNo;
                        txtconsumerNameD.Text = incomingData[i].cname;
                        txtConsumerTypeD.Text = incomingData[i].ConsumerType + " Consumer";
                    }
                    else
                    {
                        // The server's cname is copied into consumerName here. Each list row also
                        // gets the fixed icon and the " Consumer" suffix.
                        people.Add(
                         new Person
                         {
                             consumerNo = incomingData[i].consumerNo,
                             consumerName = incomingData[i].cname,
                             ConsumerType=incomingData[i].ConsumerType + " Consumer",
                             image = "ic_chield"
                         });
                    }
                }
                collectionConsumerList.ItemsSource = people;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Consumer Group.");
            }
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }

        async void btnProceed_Clicked(System.Object sender, System.EventArgs e)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            // Only a null entry is rejected at this point. Any other text is trimmed and sent to
            // the server.
            if (txtconsumerNo.Text == null)
            {
                txtconsumerNo.HasError = true;
                txtconsumerNo.ErrorText = "Please Enter Consumer No.";
            }

            else
            {
                txtconsumerNo.HasError = false;
                ClassRestHTTP restHTTPClass = new ClassRestHTTP();
                Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "tag", "checkConsumerGroup" },
                    { "cno", txtconsumerNo.Text.Trim() }
                };
                string incomingData = await restHTTPClass.GetConnect(parameters);

                // These two exact reply strings are errors. Any other reply is treated as the
                // consumer's details in JSON.
                if (incomingData == "Consumer No Already Registered..!")
                {
                    txtconsumerNo.HasError = true;
                    txtconsumerNo.ErrorText = incomingData;
                    frmDetails.IsVisible = false;
                    // Hiding the details and OTP button here means the OTP step can't start until
                    // a lookup succeeds.
                    btnOTP.IsVisible = false;
                }
                else if (incomingData == "Invalid Consumer No..!")
                {
                    txtconsumerNo.HasError = true;
                    txtconsumerNo.ErrorText = incomingData;
                    frmDetails.IsVisible = false;
                    btnOTP.IsVisible = false;
                }
                else
                {
                    txtconsumerNo.HasError = false;
                    // This anonymous object serves only as a shape for DeserializeAnonymousType.
                    // Its empty strings are never shown.
                    var definition = new
                    {
                        consumer_name = "",
                        address1 = "",
                        address2 = ""
                    };

                    var consumer = JsonConvert.DeserializeAnonymousType(incomingData, definition);

                    txtconsumername.Text = consumer.consumer_name;
                    txtAddress1.Text = consumer.address1;
                    txtAddress2.Text = consumer.address2;

                    frmDetails.IsVisible = true;
                    btnOTP.IsVisible = true;
                }
            }
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;

        }
        public int RandomNumber()
        {
            // Reads four random bytes and turns them into an unsigned 32-bit value. Taking it
            // modulo 8999 gives 0 to 8998, so the result lies in 1000 to 9998. For example, a raw
            // value of 9000 gives 9000 % 8999 = 1, so the result is 1001.
            byte[] bytes = new byte[4];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999);
        }
        /// <summary>
        /// A single static client is shared by every page instance, so repeated OTP requests reuse
        /// it instead of creating new connections.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        private async void btnOTP_Clicked(object sender, EventArgs e)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            // The PIN is kept in memory so txtOTP_TextChanged can compare typed input against it.
            // Pressing the button again replaces the earlier PIN.
            mpin = RandomNumber();

            // The email address is URL-escaped but the mobile number is appended as is. Portal
            // supplies the base address.
            string URL = ClassRestHTTP.Portal + "/genratePDF?tag=OTPAppValidation&otp="+ mpin.ToString() + "&emailid=" + Uri.EscapeDataString(Settings.EmailID) + "&mobile=" + Settings.Mobileno;
            // Only the headers are awaited and the body is never read. The using declaration
            // disposes the response when the method ends.
            using var response = await client.GetAsync(URL, HttpCompletionOption.ResponseHeadersRead);

            // This message is shown whatever the response status is.
            DependencyService.Get<IMessage>().Longtime("OTP Will Be Send To Registered Mobile & Email Id.");

            frmOTP.IsVisible = true;
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }
        private void txtOTP_TextChanged(object sender, EventArgs e)
        {
            // An empty box leaves the current error and submit-button state unchanged.
            if (txtOTP.Text != "")
            {
                int enteredOtp;
                // The submit button appears only while the typed value parses as an integer equal
                // to mpin. Leading zeros still match, because comparing parsed integers ignores
                // them.
                if (int.TryParse(txtOTP.Text, out enteredOtp) && enteredOtp == mpin)
                {
                    txtOTP.HasError = false;
                    btnsubmit.IsVisible = true;
                }
                else
                {
                    txtOTP.HasError = true;
                    btnsubmit.IsVisible = false;
                    txtOTP.ErrorText = "Wrong OTP Entered.";
                }
            }
        }

        /// <summary>
        /// Clearing the consumer number resets every later step, so an OTP confirmed for one number
        /// can't be used to submit another.
        /// </summary>
        private void txtconsumerNo_ClearIconClicked(object sender, System.ComponentModel.HandledEventArgs e)
        {
            frmDetails.IsVisible = false;
            btnOTP.IsVisible = false;
            frmOTP.IsVisible = false;
            btnsubmit.IsVisible = false;
            txtOTP.Text = null;
        }

        private async void btnsubmit_Clicked(object sender, EventArgs e)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "tag", "AddConsumerToGroup" },
                    {"cno",txtconsumerNo.Text.Trim() },
                    {"cno_name",txtconsumername.Text.Replace("'","").Replace(",","") },
                    {"cno_parent",Settings.ConsumerNo }
                };
            string incomingData = await restHTTPClass.GetConnect(parameters);

            if (incomingData == "Consumer added successfully")
            {
                DependencyService.Get<IMessage>().Longtime("Consumer has been added successfully to tour group");
                frmDetails.IsVisible = false;
                btnOTP.IsVisible = false;
                frmOTP.IsVisible = false;
                btnsubmit.IsVisible = false;
                txtOTP.Text = "";
                txtconsumerNo.Text = null;
                // The reload isn't awaited. The form resets and the tab switch below happen right
                // away.
                getConsumerGroup();
                tabview.SelectedItemIndex = 1;
            }
            else
            {
                DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
            }
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;

        }

        private async void collectionConsumerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end of this method fires this event again with
            // an empty selection. This guard stops that second pass from asking again.
            if (e.CurrentSelection.Count == 0)
                return;
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            if (await DisplayAlert("Alert!", "Do you really want to unlink this consumer..?", "Yes", "No"))
            {
                // If the selected item isn't a Person, consumerNo is null and is sent that way.
                string consumerNo = (e.CurrentSelection.FirstOrDefault() as Person)?.consumerNo;
                ClassRestHTTP restHTTPClass = new ClassRestHTTP();

                Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "tag", "DeleteConsumerToGroup" },
                    { "cno", consumerNo },
                    { "cno_parent", Settings.ConsumerNo }
                };
                // Only this exact reply triggers the message and the reload. Any other reply fails
                // silently.
                if (await restHTTPClass.GetConnect(parameters) == "Consumer Unlink Successfully")
                {
                    DependencyService.Get<IMessage>().Longtime("Consumer has been unlink successfully from your group..!");
                    getConsumerGroup();
                }
            }
            // Clearing the selection lets the same row be tapped again, whether or not the user
            // confirmed the unlink.
            collectionConsumerList.SelectedItem = null;
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }
    }
}
