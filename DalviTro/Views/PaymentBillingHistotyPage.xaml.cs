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
        static readonly HttpClient client = new HttpClient();

        public PaymentBillingHistotyPage()
        {
            InitializeComponent();
            BindingContext = new PaymentBillingHistotyViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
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

                var stringtt = await classRestHTTP.GetConnect(parameters);
                List<BillView> ll = JsonConvert.DeserializeObject<List<BillView>>(stringtt);

                List<BillView> testItemCollections = new List<BillView>();

                for (int i = 0; i < ll.Count; i++)
                {
                    testItemCollections.Add(new BillView
                    {
                        billMonth = ll[i].billMonth,
                        billDate = ll[i].billDate,
                        billUnit = ll[i].billUnit,
                        billAmount = "₹ " + ll[i].billAmount,
                        billAvgConsumption = "Average Consumption :" + ll[i].billAvgConsumption + " Unit."
                    });
                }
                collectionListBill.ItemsSource = testItemCollections;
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
                var stringtt = await classRestHTTP.GetConnect(parameters);
                Root ll = (Root)JsonConvert.DeserializeObject(stringtt, typeof(Root));
                List<ListItem> testItemCollections = new List<ListItem>();

                for (int i = 0; i < ll.payment.receiptno.Count; i++)
                {
                    testItemCollections.Add(new ListItem
                    {
                        payReceipt = ll.payment.receiptno[i],
                        payDate = Convert.ToDateTime(ll.payment.paiddate[i]).ToString("dd-MM-yyyy"),
                        payMode = getPaymode(ll.payment.paymode[i]),
                        payAmount = "₹ " + ll.payment.paidamount[i],
                        payMonth = Convert.ToDateTime(ll.payment.paiddate[i]).ToString("MMMM-yyyy")
                    });
                }
                collectionListPayment.ItemsSource = testItemCollections;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Getting Error while fetching Payment Details");
            }
        }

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


            string uri4 = ClassRestHTTP.Portal + "/genratePDF?tag=getpdfHitory&billdate="+ billdate+"&cno="+ Settings.SelectedConsumerNo;
            using var response4 = await client.GetAsync(uri4, HttpCompletionOption.ResponseHeadersRead);

            string uri1 = ClassRestHTTP.Portal + "/EBill/PortalAppAPI/ConsumreEBILLS/" + Settings.SelectedConsumerNo + "_" + billdate + ".pdf";

            activityIndicatior1.IsEnabled = false;
            activityIndicatior1.IsRunning = false;
            activityIndicatior1.IsVisible = false;

            if (response4.IsSuccessStatusCode)
                Device.OpenUri(new Uri(uri1));
            else
                DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
        }

        [Obsolete]
        private async void collectionListPayment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;


            string consumerNO = Settings.SelectedConsumerNo;


            ClassRestHTTP cc = new ClassRestHTTP();
            var parameters = new Dictionary<string, string>
            {
                {"tag","getConsumerDetails"},
                {"cno", Settings.SelectedConsumerNo },
            };

            string uu = await cc.GetConnect(parameters);
            var anon = new { consumer_name = "", address1 = "", address2 = "", city = "", taluka = "", mgcid = "" };
            var records = JsonConvert.DeserializeAnonymousType(uu, anon);

            string consumerNAME = records.consumer_name;
            string consumerADD = records.address1 + ", " + records.address2;
            string payReceipt = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payReceipt;
            string payDate = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payDate;
            string payMode = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payMode;
            string payAmount = (e.CurrentSelection.FirstOrDefault() as ListItem)?.payAmount;

            string uri1 = ClassRestHTTP.Portal + "/genratePDF?tag=getreceipt&consumerNO=" + consumerNO + "&consumerName= " + Uri.EscapeDataString(consumerNAME ?? "") + "&address=" + Uri.EscapeDataString(consumerADD) + "&payReceipt="+ payReceipt + "&payDate="+ payDate + "&payMode="+ payMode + "&payAmount="+ payAmount;
            using var response = await client.GetAsync(uri1, HttpCompletionOption.ResponseHeadersRead);

            string uri = ClassRestHTTP.Portal + "/EBill/PortalAppAPI/ConsumerPaymentRec/" + Settings.SelectedConsumerNo + "_" + payDate + ".pdf";

            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;

            if (response.IsSuccessStatusCode)
                Device.OpenUri(new Uri(uri));
            else
                DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");


        }



    }
}
