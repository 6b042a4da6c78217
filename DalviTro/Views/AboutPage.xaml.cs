/*
 * Runs the dashboard. It fetches and rotates banners, loads the user's consumer group into the
 * account selector, and fills the billing grid with the latest bill of each account in that group.
 * Every request goes through ClassRestHTTP with a "tag" field naming the operation, and a failure
 * is caught and shown as a toast. The account selection is saved in Settings so it is restored
 * next time. The menu handlers each push a page onto this page's navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net.Http;
using Microcharts;
using Xamarin.Forms;
using ZXing.QrCode.Internal;
using static System.Net.WebRequestMethods;
using HttpRequestUrl;
using System.Net;
using Newtonsoft.Json;
using Xamarin.Essentials;
using DalviTro.ViewModels;
using ZXing.Client.Result;
using DevExpress.XamarinForms.Editors;

using DalviTro.Services;

namespace DalviTro.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Creates the controls used below, so it has to come first.
            InitializeComponent();
            this.BindingContext = new AboutViewModel();

            //// Load Banner Images
            loadBanner();
            //// Load  Consumer Group
            getConsumerGroup();

            // The two loads above are async void and are not awaited, so this runs while they are
            // still pending. A saved selection wins over the login account: with an empty saved
            // selection and ConsumerNo "11", "11" is selected.
            if (Settings.SelectedConsumerNo != "")
            {
                txtAccount.SelectedValue = Settings.SelectedConsumerNo;
            }
            else
            {
                txtAccount.SelectedValue = Settings.ConsumerNo;
            }
        }

        /// <summary>
        /// Banners arrive as a JSON array of objects carrying bannerURL. Any request or parse
        /// error, including a null URL reaching ToString, lands in the catch.
        /// </summary>
        public async void loadBanner()
        {
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> post = new Dictionary<string, string>
            { { "tag", "getBanners" }
            };
            try
            {
                string json = await restHTTPClass.GetConnect(post);
                List<ClassBanner> bannerImg = JsonConvert.DeserializeObject<List<ClassBanner>>(json);
                List<string> images = new List<string>();
                for (int i = 0; i < bannerImg.Count; i++)
                {
                    images.Add(bannerImg[i].bannerURL.ToString());
                }
                MainCarouselView.ItemsSource = images;
                // Advances every five seconds and wraps round: with three images, position 2
                // becomes 0. Returning true keeps the timer repeating, and the Count check avoids
                // a modulo by zero.
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    if (images.Count > 0)
                        MainCarouselView.Position = (MainCarouselView.Position + 1) % images.Count;
                    return true;
                });
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Banners.");
            }
        }
        protected override void OnAppearing()
        {
            // Reloads the account list and bills each time the page comes back into view, for
            // example after a pushed page is popped.
            getConsumerGroup();
            base.OnAppearing();                            //  Call your method here which will trigger whenever page is appear.
        }
        /// <summary>
        /// Fetches the group of the logged-in ConsumerNo. An empty group is seeded with the account
        /// itself: its profile is fetched, the account is added to its own group as its own parent,
        /// and only the exact success reply triggers a reload through a recursive call.
        /// </summary>
        public async void getConsumerGroup()
        {
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> post = new Dictionary<string, string>
            {   { "tag", "getConsGroup" }, { "cno", Settings.ConsumerNo }  };
            try
            {
                string json = await restHTTPClass.GetConnect(post);

                List<Person> data = JsonConvert.DeserializeObject<List<Person>>(json);
                if (data.Count == 0)
                {
                    Dictionary<string, string> profilePost = new Dictionary<string, string>
                    { { "tag", "getProfile" }, { "cno", Settings.ConsumerNo } };

                    json = await restHTTPClass.GetConnect(profilePost);
                    // DeserializeAnonymousType uses only the property names of this template, and
                    // they must match the profile reply's keys exactly as spelled.
                    var definition = new { message = "", success = "", consumerNo = "", consuerName = "", bpNo = "", consAddress = "" };
                    var profile = JsonConvert.DeserializeAnonymousType(json, definition);



                    Dictionary<string, string> addPost = new Dictionary<string, string>
                    { { "tag", "AddConsumerToGroup" }, { "cno",  profile.consumerNo},   { "cno_name", profile.consuerName.Replace("'","").Replace(",","") }, { "cno_parent",  profile.consumerNo } };
                    if (await restHTTPClass.GetConnect(addPost) == "Consumer added successfully")
                        getConsumerGroup();
                }
                else
                {
                    txtAccount.ItemsSource = data;
                }
                // Builds a quoted, comma-separated list. Consumers 11 and 22 give "'11','22',",
                // and removing the last character leaves "'11','22'". An empty group leaves the
                // list empty, so no billing request is made.
                string conslist = "";
                foreach (Person person in data)
                {
                    conslist = conslist + "'" + person.consumerNo + "',";
                }
                if (conslist.Length > 0)
                {
                    conslist = conslist.Remove(conslist.Length - 1, 1);
                    loadLatestBillingMultiple(conslist);
                }
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Consumer Group.");
            }
        }

        public async void loadLatestBillingMultiple(string conslist)
        {
            // The indicator is cleared after the try/catch, so it turns off on success and on
            // failure.
            grid.IsRefreshing = true;
            try
            {
                ClassRestHTTP restHTTPClass = new ClassRestHTTP();
                Dictionary<string, string> post = new Dictionary<string, string>
            { { "tag", "getlatestBillingMultiple" }, { "cno", conslist }  };
                string json = await restHTTPClass.GetConnect(post);

                List<billingDetails> data = JsonConvert.DeserializeObject<List<billingDetails>>(json);

                List < billingDetails > billingDetailsnew = new List<billingDetails>();
                for (int i=0; i< data.Count; i++)
                {
                    // Each display row combines name and number: name X with number 11 gives "X\n[
                    // 11 ]". The total and sd fields gain a rupee prefix, so 500 becomes "₹. 500".
                    billingDetailsnew.Add(new billingDetails()
                    {  cons_no = data[i].name+"\n[ "+data[i].cons_no+" ]",  bill_date = data[i].bill_date,
                         due_date = data[i].due_date,  total_amt_due ="₹. "+ data[i].total_amt_due,
                         hp_kv = data[i].hp_kv, sd ="₹. "+ data[i].sd, reading_diff_active = data[i].reading_diff_active});

                }
                grid.ItemsSource = billingDetailsnew;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Latest Billing Information.");
            }
            grid.IsRefreshing = false;
        }

        /// <summary>
        /// Saves the chosen consumer number so the constructor restores it next time; SelectedValue
        /// holds consumerNo because that is the selector's value member.
        /// </summary>
        private void txtAccount_SelectionChanged(object sender, EventArgs e)
        {
            Settings.SelectedConsumerNo = txtAccount.SelectedValue.ToString();
            txtAccount.SelectedValue = Settings.SelectedConsumerNo;
        }

        /// <summary>
        /// Each menu handler pushes a new page instance, so repeated taps stack separate copies.
        /// </summary>
        private async void btn_latesetBilling_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LatestBillingPage());
        }

        private async void btn_paymentBillingHistory_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PaymentBillingHistotyPage());
        }

        private async void btn_consumerGroup_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ConsumerGroupPage());
        }

        private async void btn_complaint_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ComplaintPage());
        }

        private async void btnNoPower_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NoPowerPage());
        }

        private async void btn_contactus_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ContactUsPage());
        }

        private async void btn_profile_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ProfilePage());
        }

        private async void btnaboutus_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AboutUsPage());
        }

        private async void btnmeterreadingSch_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MeterRrdSchPage());
        }

        private async void btnPowerOtage_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PowerOutagePage());
        }
    }

    /// <summary>
    /// Shape of one row in the billing reply. The display copy reuses this type, with cons_no
    /// holding the combined name and number text.
    /// </summary>
    public class billingDetails
    {
        public string name { get; set; }
        public string cons_no { get; set; }
        public string reading_diff_active { get; set; }
        public string hp_kv { get; set; }
        public string sd { get; set; }
        public string due_date { get; set; }
        public string total_amt_due { get; set; }
        public string bill_date { get; set; }
    }
}
