/*
 * Fetches and shows the office details for the currently selected consumer number. The constructor
 * binds a new DataGridViewModel and starts the request, and the JSON reply fills four labels. Any
 * failure is reported through the IMessage service instead.
 */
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
            // GetLocation is async void, so the constructor returns before the labels are filled;
            // they update once the reply arrives.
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
                var json = await api.GetConnect(param);
                var definition = new { subdiv_name = "", subdiv_address = "", subdiv_contactno = "", subdiv_emailid = "" };
                var office = JsonConvert.DeserializeAnonymousType(json, definition);
                // A name of "North" shows as "North Subdivision". A null name throws here, which
                // routes to the catch block.
                txtofficeName.Text = office.subdiv_name.ToString()+" Subdivision";
                txtofficeAddress.Text = office.subdiv_address;
                txtEmailID.Text = office.subdiv_emailid;
                txtContactNo.Text = office.subdiv_contactno;
            }
            catch
            {
                // This catch covers both request and parse failures, so the labels keep their
                // previous text.
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Office Details.");
            }
        }
    }
}
