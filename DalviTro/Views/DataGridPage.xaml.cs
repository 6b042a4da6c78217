using DalviTro.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalviTro.Services;
using static DalviTro.ViewModels.DataGridViewModel;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataGridPage : ContentPage
    {
        public DataGridPage()
        {
            InitializeComponent();
            BindingContext = new DataGridViewModel();
            GetLocation();
        }

        public async void GetLocation()
        {
            ClassRestHTTP api = new ClassRestHTTP();
            Dictionary<string, string> param = new Dictionary<string, string>
            {
                {"tag","getOfficeLocation" },
                {"cno",Settings.SelectedConsumerNo },
            };
            try
            {
                var contactdetail = await api.GetConnect(param);
                var template = new { subdiv_name = "", subdiv_address = "", subdiv_contactno = "", subdiv_emailid = "" };
                var json_data = JsonConvert.DeserializeAnonymousType(contactdetail, template);
                txtofficeName.Text = json_data.subdiv_name.ToString()+" Subdivision";
                txtofficeAddress.Text = json_data.subdiv_address;
                txtEmailID.Text = json_data.subdiv_emailid;
                txtContactNo.Text = json_data.subdiv_contactno;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Office Details.");
            }
        }
    }
}
