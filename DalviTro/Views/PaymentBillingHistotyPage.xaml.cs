/*
 * Shows the selected consumer's payment and billing history and opens PDF copies of single
 * entries. When the page appears, it loads payments and then bills through
 * ClassRestHTTP.GetConnect, keyed by Settings.SelectedConsumerNo. Each JSON reply is reshaped into
 * display items and bound directly to its collection view. Selecting an entry first asks the
 * portal's genratePDF endpoint to build the document. If that succeeds, the page opens a PDF URL
 * that it builds itself from the consumer number and a date. A single static HttpClient, shared by
 * every instance of the page, carries those PDF requests.
 */
using DalviTro.Services;
using DalviTro.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;
using System.Linq;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentBillingHistotyPage : ContentPage
    {
        /// <summary>
        /// Used only for the PDF generation calls; the history and consumer-detail requests go
        /// through ClassRestHTTP instead.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public PaymentBillingHistotyPage()
        {
            InitializeComponent();
            BindingContext = new PaymentBillingHistotyViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Each load catches its own exceptions, so the spinner is hidden again after both
            // finish, even if one of them fails.
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            // Payments are awaited before bills are requested, so the two calls run one after
            // another, not in parallel.
            await  LoadPayment();
            await LoadBill();
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }
        public  async Task LoadBill()
        {
            try
            {
                ClassRestHTTP classRestHTTP = new ClassRestHTTP();
                var parameters = new Dictionary<string, string>
                {
                   {"tag","getBillingHistorySummary"},
                   {"cno",Settings.SelectedConsumerNo},
                };

                var json = await classRestHTTP.GetConnect(parameters);
                List<BillView> bills = JsonConvert.DeserializeObject<List<BillView>>(json);

                List<BillView> billItems = new List<BillView>();

                // Builds new items rather than changing the deserialized ones. For example,
                // billAmount "1200" becomes "₹ 1200" and billAvgConsumption "85" becomes "Average
                // Consumption :85 Unit.". A null list or any other exception lands in the catch
                // and shows a toast.
                for (int i = 0; i < bills.Count; i++)
                {
                    billItems.Add(new BillView
                    {
                        billMonth = bills[i].billMonth,
                        billDate = bills[i].billDate,
                        billUnit = bills[i].billUnit,
                        billAmount = "₹ " + bills[i].billAmount,
                        billAvgConsumption = "Average Consumption :" + bills[i].billAvgConsumption + " Unit."
                    });
                }
                collectionListBill.ItemsSource = billItems;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Getting Error while fetching Billing Details");
            }

        }


        public async Task LoadPayment()
        {
            try
            {
                ClassRestHTTP classRestHTTP = new ClassRestHTTP();
                var parameters = new Dictionary<string, string>
                {
                   {"tag","getPaymentHistorySummary"},
                   {"cno",Settings.SelectedConsumerNo},
                };
                var json = await classRestHTTP.GetConnect(parameters);
                // The payment history comes back as parallel arrays under payment, and index i
                // across receiptno, paiddate, paymode and paidamount describes one payment.
                Root history = JsonConvert.DeserializeObject<Root>(json);
                List<ListItem> paymentItems = new List<ListItem>();

                // The receiptno count drives the loop. If another array is shorter, the
                // out-of-range exception is caught below and shows the toast.
                for (int i = 0; i < history.payment.receiptno.Count; i++)
                {
                    paymentItems.Add(new ListItem
                    {
                        payReceipt = history.payment.receiptno[i],
                        payDate = Convert.ToDateTime(history.payment.paiddate[i]).ToString("dd-MM-yyyy"),
                        payMode = getPaymode(history.payment.paymode[i]),
                        payAmount = "₹ " + history.payment.paidamount[i],
                        payMonth = Convert.ToDateTime(history.payment.paiddate[i]).ToString("MMMM-yyyy")
                    });
                }
                collectionListPayment.ItemsSource = paymentItems;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Getting Error while fetching Payment Details");
            }
        }

        /// <summary>
        /// Turns a one-letter payment mode code into its label. Any unmatched value, including
        /// empty text or null, is returned unchanged.
        /// </summary>
        public string getPaymode(string payMode)
        {
            if (payMode == "B")
            {
                return "BANK";
            }
            else if (payMode == "C")
            {
                return "CASH";
            }
            else if (payMode == "D")
            {
                return "DEMAND DRAFT";
            }
            else if (payMode == "E")
            {
                return "ECS";
            }
            else if (payMode == "I")
            {
                return "INSTA PAY";
            }
            else if (payMode == "L")
            {
                return "REGISTER AND PAY";
            }
            else if (payMode == "M")
            {
                return "CREDIT/DEBIT CARD";
            }
            else if (payMode == "N")
            {
                return "NET BANKING";
            }
            else if (payMode == "O")
            {
                return "MOBILE";
            }
            else if (payMode == "R")
            {
                return "RTGS";
            }

            return payMode;

        }
        [Obsolete]
        private async void collectionListBill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string billdate = (e.CurrentSelection.FirstOrDefault() as BillView)?.billDate;

            activityIndicatior1.IsEnabled = true;
            activityIndicatior1.IsRunning = true;
            activityIndicatior1.IsVisible = true;


            // Only the headers are awaited because of ResponseHeadersRead, and the body is never
            // read. The request serves only to have the server generate the file.
            string requestUrl = ClassRestHTTP.Portal + "/genratePDF?tag=getpdfHitory&billdate="+ billdate+"&cno="+ Settings.SelectedConsumerNo;
            using var response = await client.GetAsync(requestUrl, HttpCompletionOption.ResponseHeadersRead);

            // The PDF address is built independently of the response. It relies on the server
            // saving the file under the consumer number and bill date.
            string pdfUrl = ClassRestHTTP.Portal + "/EBill/PortalAppAPI/ConsumreEBILLS/" + Settings.SelectedConsumerNo + "_" + billdate + ".pdf";

            activityIndicatior1.IsEnabled = false;
            activityIndicatior1.IsRunning = false;
            activityIndicatior1.IsVisible = false;

            // Only a success status opens the PDF through the platform's URI handler; any other
            // status shows a toast.
            if (response.IsSuccessStatusCode)
                Device.OpenUri(new Uri(pdfUrl));
            else
                DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
        }

        [Obsolete]
        private async void collectionListPayment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Reuses the same spinner as the initial page load.
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;


            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            var parameters = new Dictionary<string, string>
            {
                {"tag","getConsumerDetails"},
                {"cno", Settings.SelectedConsumerNo },
            };

            // Consumer details are fetched again on every selection to fill the receipt's name and
            // address. The anonymous definition supplies the expected field names, and only
            // consumer_name, address1 and address2 are used.
            string json = await restHTTPClass.GetConnect(parameters);
            var definition = new { consumer_name = "", address1 = "", address2 = "", city = "", taluka = "", mgcid = "" };
            var consumer = JsonConvert.DeserializeAnonymousType(json, definition);

            // These are the already formatted display strings, such as the mode label and the
            // amount with its rupee prefix, and they are sent to the server in that form.
            string payReceipt = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payReceipt;
            string payDate = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payDate;
            string payMode = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payMode;
            string payAmount = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payAmount;

            // Only the name and the joined address are escaped with EscapeDataString; the other
            // values are concatenated as they stand.
            string requestUrl = ClassRestHTTP.Portal + "/genratePDF?tag=getreceipt&consumerNO=" + Settings.SelectedConsumerNo + "&consumerName= " + Uri.EscapeDataString(consumer.consumer_name ?? "") + "&address=" + Uri.EscapeDataString(consumer.address1 + ", " + consumer.address2) + "&payReceipt="+ payReceipt + "&payDate="+ payDate + "&payMode="+ payMode + "&payAmount="+ payAmount;
            using var response = await client.GetAsync(requestUrl, HttpCompletionOption.ResponseHeadersRead);

            // The receipt file name uses payDate in its dd-MM-yyyy form, so it matches the value
            // sent in the request above.
            string pdfUrl = ClassRestHTTP.Portal + "/EBill/PortalAppAPI/ConsumerPaymentRec/" + Settings.SelectedConsumerNo + "_" + payDate + ".pdf";

            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;

            if (response.IsSuccessStatusCode)
                Device.OpenUri(new Uri(pdfUrl));
            else
                DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");


        }



    }
}
