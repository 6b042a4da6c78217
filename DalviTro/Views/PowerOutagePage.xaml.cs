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
            this.getdetails(DalviTro.Services.Settings.SelectedConsumerNo);
            this.GetPowerOutageData(DalviTro.Services.Settings.SelectedConsumerNo);
        }
        public async void getdetails(string cons_no)
        {
            ClassRestHTTP crh = new ClassRestHTTP();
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

                var resultOTPPage = await crh.GetConnect(parameters);

                var definition = new
                {
                    con_no = "",
                    consumer_name = "",
                    address1 = "",
                    address2 = "",
                    subdiv_name = "",
                    so_code = ""
                };
                var objClasshttpGet = JsonConvert.DeserializeAnonymousType(resultOTPPage, definition);
                txtconsumername.Text = objClasshttpGet.consumer_name;
                txtAddress1.Text = objClasshttpGet.address1;
                txtAddress2.Text = objClasshttpGet.address2;

                txtconsumername.IsVisible = true;
                txtAddress1.IsVisible = true;
                txtAddress2.IsVisible = true;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Consumer Details");
            }
            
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
            ClassRestHTTP crh = new ClassRestHTTP();
            var parameters = new Dictionary<string, string>
                {
                    {"tag", "getPowerOutage"},
                    {"cno", cons_no },
                };
            try
            {
                var resultFeatures = await crh.GetConnect(parameters);
                if (resultFeatures == "Details Not Found")
                {
                    collectionPSD.ItemsSource = null;
                }
                else
                {
                    List<Class_PowerOutage> result = JsonConvert.DeserializeObject<List<Class_PowerOutage>>(resultFeatures);
                    List<Class_PowerOutage> InModelsFT = new List<Class_PowerOutage>();
                    List<Class_PowerOutage> InEmergencyFT = new List<Class_PowerOutage>();
                    if (result.Count > 0)
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            string status = result[i].fault_status;
                            if (status == "In Process")
                            {
                                status = "Status : Scheduled ";
                            }
                            else if (status== "Working")
                            {
                                status = "Status : Work In Progress ";
                            }

                            if (result[i].fault_reason_code == "110")
                            {
                                InModelsFT.Add(new Class_PowerOutage()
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
                                InEmergencyFT.Add(new Class_PowerOutage()
                                {
                                    fault_start_date = Convert.ToDateTime(result[i].fault_start_date).ToString("MMM dd"),
                                    fault_end_date = Convert.ToDateTime(result[i].fault_end_date).ToString("MMM dd"),
                                    fault_start_time = Convert.ToDateTime(result[i].fault_start_time).ToString("hh:mm tt"),
                                    fault_end_time = Convert.ToDateTime(result[i].fault_end_time).ToString("hh:mm tt"),
                                    fault_status = status
                                });
                            }
                        }


                        collectionPSD.ItemsSource = InModelsFT;
                        collectionESD.ItemsSource = InEmergencyFT;
                    }
                }
                
            }
            catch (Exception exx)
            {
                Console.WriteLine(exx.Message);
                DependencyService.Get<IMessage>().Longtime("Getting Errot while fetching Power Outage Info");
            }

            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }
    }
}
