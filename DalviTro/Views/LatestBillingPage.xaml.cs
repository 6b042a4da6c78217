/*
 * Fills the latest-bill screen for a consumer number and handles its buttons. The constructor
 * builds the layout, sets a view model and calls LoadData. LoadData fetches the bill, the last
 * payment and the consumption chart, in that order, through ClassRestHTTP, with the spinner shown
 * meanwhile. The buttons open a payment page, request and open the e-bill PDF, and show or hide
 * the last-payment popup.
 */
using DalviTro.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Drawing;
using System.Net.Http;
using Newtonsoft.Json;
using Microcharts;
using System.Threading.Tasks;
using DalviTro.Models;
using Microcharts.Forms;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LatestBillingPage : ContentPage
    {
        /// <summary>
        /// A single client is shared by every instance of the page, so repeated e-bill requests
        /// reuse it instead of creating one per click.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// InitializeComponent must run first: LoadData writes straight into the labels it creates
        /// and would hit null fields otherwise.
        /// </summary>
        public LatestBillingPage()
        {

            InitializeComponent();
            BindingContext = new ViewModels.LatestBillingViewModel();
            LoadData(DalviTro.Services.Settings.SelectedConsumerNo);
        }
        /// <summary>
        /// Each entry gets a random color: Next(0x1000000) gives 0 to 0xFFFFFF, and X6 pads it to
        /// six hex digits, e.g. 255 becomes #0000FF. Exceptions are not caught here and reach the
        /// caller; that includes the one a JSON null causes, because it leaves entries null.
        /// </summary>
        public async Task LoadChartAsync()
        {
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            var chartPost = new Dictionary<string, string>
                        {
                            {"tag","getConsumptionChart" },
                            {"cno",Settings.SelectedConsumerNo },
                        };
            var energyPatternJson = await restHTTPClass.GetConnect(chartPost);
            List<ChartEntry> entries = JsonConvert.DeserializeObject<List<ChartEntry>>(energyPatternJson);
            List<ChartEntry> coloredEntries = new List<ChartEntry>();
            Random rnd = new Random();
            for (int i = 0; i < entries.Count; i++)
            {
               
                coloredEntries.Add(new ChartEntry(entries[i].Value)
                {
                    Label = entries[i].Label,
                    ValueLabel = entries[i].Value.ToString(),
                    Color = SkiaSharp.SKColor.Parse("#" + string.Format("{0:X6}", rnd.Next(0x1000000)))
                });
            }
            MyLineChart.Chart = new PointChart { Entries = coloredEntries, PointSize=40,PointMode=PointMode.Circle,LabelTextSize=20 };
        }
        /// <summary>
        /// async void, started from the constructor. The outer catch covers the bill request and
        /// the chart. The payment request has its own catch, so its failure still lets the chart
        /// load. The spinner is hidden after either path.
        /// </summary>
        public async void LoadData(string consumerno)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;

            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> billPost = new Dictionary<string, string> { { "tag", "getLatestBillingDetails" }, { "cno", consumerno } };
            try
            {
                var latestBillJson = await restHTTPClass.GetConnect(billPost);

                var Latestbilldetails = new { BillAmount = "", billperiod = "", ConsumerNo = "", ConsumerName = "", HP = "", SD = "", BillDate = "", DueDate = "", PresentReading = "", PastReading = "", ReadingDifference = "" };
                var lBill = JsonConvert.DeserializeAnonymousType(latestBillJson, Latestbilldetails);
                txtamount.Text = "₹ " + lBill.BillAmount;
                txtbillPeriod.Text = lBill.billperiod;
                txtcosumerNO.Text = lBill.ConsumerNo;
                txtConsuermName.Text = lBill.ConsumerName;
                txtHp.Text = lBill.HP;
                txtSD.Text = lBill.SD;
                txtBillDate.Text = lBill.BillDate;
                txtDueDate.Text = lBill.DueDate;
                txtPresentRD.Text = lBill.PresentReading;
                txtPastRD.Text = lBill.PastReading;
                txtconsumtion.Text = lBill.ReadingDifference;

                // Reading rows are hidden only when the present reading is exactly the string "0"
                // and the past one parses as zero, e.g. "0" with "000" hides them, while a present
                // reading of "0.0" keeps them shown.
                if(lBill.PresentReading == "0" && int.TryParse(lBill.PastReading, out int pastReading) && pastReading == 0)
                {
                    txtPresentRD.IsVisible = false;
                    lblPresentRD.IsVisible = false;
                    lblPastRD.IsVisible = false;
                    txtPastRD.IsVisible = false;
                }


                try
                {
                    // Uses the consumer number returned with the bill, now held in the label,
                    // rather than the consumerno argument.
                    Dictionary<string, string> paymentPost = new Dictionary<string, string> { { "tag", "getPaymentHistory" }, { "cno", txtcosumerNO.Text } };
                    var lastPaymentJson = await restHTTPClass.GetConnect(paymentPost);

                    var LastPaymentdetails = new { name="",date="",amount="",mode=""};
                    var lPayment = JsonConvert.DeserializeAnonymousType(lastPaymentJson, LastPaymentdetails);
                    txt_payemt_name.Text = lPayment.name;
                    txt_payemt_amount.Text = lPayment.amount;
                    txt_payemt_date.Text = lPayment.date;
                    txt_payemt_mode.Text = lPayment.mode;
                }
                catch(Exception e)
                {
                    DependencyService.Get<IMessage>().Longtime("Getting Error while fetching Payment Details");
                }

                await LoadChartAsync();
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Latest Billing Information.");
            }
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
            
        }

        /// <summary>
        /// Only the email is escaped; the consumer number and mobile go into the query as they
        /// stand. The consumer number is read from the label LoadData filled.
        /// </summary>
        private async void btn_quickPayment_Clicked(object sender, EventArgs e)
        {
           
            var quickpay_url = $"{ClassRestHTTP.Portal}/paytm/QuickPay1.php?consnumber={txtcosumerNO.Text}" +
                $"&email={Uri.EscapeDataString(Settings.EmailID)}&mobile={Settings.Mobileno}";
            await Navigation.PushAsync(new BrowserPage(quickpay_url, "Quick Payment", txtcosumerNO.Text));
        }

        [Obsolete]
        private async void btn_viewEbill_Clicked(object sender, EventArgs e)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            var url = ClassRestHTTP.Portal + $"/genratePDF?tag=getpdf&cno={txtcosumerNO.Text}";
            // ResponseHeadersRead returns once headers arrive, since only the status code is
            // checked; using disposes the response when the method ends. On success the PDF at a
            // fixed path named by the consumer number opens outside the app.
            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            string eBillUrl = String.Format(ClassRestHTTP.Portal + "/EBill/PortalAppAPI/ConsumreEBILLS/{0}.pdf", txtcosumerNO.Text);
            
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
            if (response.IsSuccessStatusCode)
                Device.OpenUri(new Uri(eBillUrl));
            else
                DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");

        }

        /// <summary>
        /// Shows the popup whose labels LoadData already filled; the Close button sets IsOpen back
        /// to false.
        /// </summary>
        private void btn_lastPaymentDetails_Clicked(object sender, EventArgs e)
        {
            Popup.IsOpen = true;
        }

        private void btn_popclose_Clicked(object sender, EventArgs e)
        {
            Popup.IsOpen = false;
        }
    }

}
