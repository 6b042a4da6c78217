/*
 * Builds the dashboard's visual tree in code. A background image sits under a grid holding the
 * banner carousel and a scrolling area, which contains the menu tiles and the billing grid. The
 * account selector sits in a coloured strip below. Controls the logic part reads later are stored
 * in fields, so InitializeComponent must run before those fields are used.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Data;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Navigation;
using DevExpress.Data; // Required to use the AutoFilterCondition enumeration.
using System.Threading.Tasks;
using DalviTro.Models;
using DalviTro.Views.Templates;
using System.Xml.Serialization;
namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        List<string> listAccount=new List<string>();

        CarouselView MainCarouselView;
        ImageButton btnNoPower;
        ImageButton btnPowerOtage;
        ImageButton btn_latesetBilling;
        ImageButton btn_complaint;
        ImageButton btn_consumerGroup;
        ImageButton btn_paymentBillingHistory;
        ImageButton btnmeterreadingSch;
        ImageButton btn_contactus;
        ImageButton btnaboutus;
        ImageButton btn_profile;
        DataGridView grid;
        DevExpress.XamarinForms.Editors.ComboBoxEdit txtAccount;

        /// <summary>
        /// Theme colours are looked up in the application resources by key and cast to Color, so a
        /// missing key throws while the page is built.
        /// </summary>
        void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("Title"));
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            BackgroundColor = (Color)Application.Current.Resources["NormalBackgroundColor"];
            NavigationPage.SetTitleView(this, new DrawerTitleView());

            Color primaryColor = (Color)Application.Current.Resources["Primary"];
            Color normalTextColor = (Color)Application.Current.Resources["NormalText"];
            Color lightBlueColor = Color.FromHex("#E2ECF7");

            var backgroundImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "back_img.jpg"
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);

            MainCarouselView = new CarouselView { Margin = new Thickness(0) };
            MainCarouselView.ItemTemplate = CreateBannerTemplate();
            Grid.SetRow(MainCarouselView, 0);

            var carouselGrid = new Grid();
            carouselGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(140) });
            carouselGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            carouselGrid.Children.Add(MainCarouselView);

            var dashboardLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Univia-Pro",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "Dashboard",
                TextColor = normalTextColor
            };
            var dashboardLayout = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 25),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(dashboardLayout, 1);
            dashboardLayout.Children.Add(dashboardLabel);

            var menuGrid = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 5,
                RowSpacing = 5
            };
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            btnNoPower = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(0, 0, btnNoPower, "ic_nopower", "No Power ?", Color.FromHex("#CC0000"), btnNoPower_Clicked));
            btnPowerOtage = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(0, 1, btnPowerOtage, "ic_poweroutage", "Power Outage Information", Color.Gray, btnPowerOtage_Clicked));
            btn_latesetBilling = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(0, 2, btn_latesetBilling, "ic_latestbilling", "Latest Billing Information", Color.FromHex("#BF9000"), btn_latesetBilling_Clicked));
            btn_complaint = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(1, 0, btn_complaint, "ic_complaint", "Complaint", Color.FromHex("#E69138"), btn_complaint_Clicked));
            btn_consumerGroup = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(1, 1, btn_consumerGroup, "ic_consumergroup", "Consumer Group", Color.FromHex("#6AA84F"), btn_consumerGroup_Clicked));
            btn_paymentBillingHistory = new ImageButton { HeightRequest = 50, WidthRequest = 50 };
            menuGrid.Children.Add(CreateMenuTile(1, 2, btn_paymentBillingHistory, "ic_billinghistory", "Payment & Billing History", primaryColor, btn_paymentBillingHistory_Clicked));
            btnmeterreadingSch = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(2, 0, btnmeterreadingSch, "ic_meterreadingSch", "Meter Reading Scheduled ", Color.FromHex("#A64D79"), btnmeterreadingSch_Clicked));
            btn_contactus = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(2, 1, btn_contactus, "ic_contactus", "Contact Us", Color.FromHex("#3D85C6"), btn_contactus_Clicked));
            btnaboutus = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(2, 2, btnaboutus, "ic_aboutus", "About Us", Color.FromHex("#674EA7"), btnaboutus_Clicked));
            btn_profile = new ImageButton();
            menuGrid.Children.Add(CreateMenuTile(3, 0, btn_profile, "ic_userprofile", "Profile", Color.FromHex("#45818E"), btn_profile_Clicked));

            var menuLayout = new StackLayout
            {
                Padding = new Thickness(10, 25, 10, 0),
                Orientation = StackOrientation.Vertical
            };
            menuLayout.Children.Add(dashboardLayout);
            menuLayout.Children.Add(menuGrid);
            var menuFrame = new Frame
            {
                Padding = new Thickness(0, 0, 0, 10),
                Content = menuLayout
            };

            var billingLabel = new Label
            {
                Padding = new Thickness(0, 20, 0, 15),
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Univia-Pro",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "Latest Billing Information",
                TextColor = normalTextColor
            };

            grid = new DataGridView
            {
                Margin = new Thickness(5, 0, 5, 0),
                AllowVirtualHorizontalScrolling = true,
                BackgroundColor = lightBlueColor,
                IsVerticalScrollBarVisible = true,
                ShowAutoFilterRow = true,
                ColumnHeaderStyle = new ColumnHeaderStyle
                {
                    BackgroundColor = Color.FromHex("#3D85C6"),
                    BorderColor = lightBlueColor,
                    FontAttributes = FontAttributes.Bold,
                    FontColor = Color.White,
                    FontSize = 16,
                    HorizontalLineThickness = 2
                }
            };
            TextColumn consumerColumn = CreateBillColumn("cons_no", "CONSUMER NAME [ NO ]", 120);
            consumerColumn.AllowAutoFilter = true;
            consumerColumn.AutoFilterValue = "";
            consumerColumn.FixedStyle = FixedStyle.Start;
            grid.Columns.Add(consumerColumn);
            grid.Columns.Add(CreateBillColumn("bill_date", "BILL DATE", 90));
            grid.Columns.Add(CreateBillColumn("due_date", "DUE DATE", 90));
            grid.Columns.Add(CreateBillColumn("total_amt_due", "BILL AMOUNT", 90));
            grid.Columns.Add(CreateBillColumn("reading_diff_active", "CONSU.UNIT", 90));
            grid.Columns.Add(CreateBillColumn("hp_kv", "H.P./K.W.", 90));
            grid.Columns.Add(CreateBillColumn("sd", "S.D. BALANCE", 90));

            var billingLayout = new StackLayout();
            billingLayout.Children.Add(billingLabel);
            billingLayout.Children.Add(grid);
            var billingFrame = new Frame
            {
                Padding = new Thickness(0, 0, 0, 20),
                BackgroundColor = lightBlueColor,
                HeightRequest = 400,
                Content = billingLayout
            };
            var billingSection = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 10),
                Orientation = StackOrientation.Vertical
            };
            billingSection.Children.Add(billingFrame);

            var scrollContent = new StackLayout();
            scrollContent.Children.Add(menuFrame);
            scrollContent.Children.Add(billingSection);
            var scrollView = new ScrollView { Content = scrollContent };
            Grid.SetRow(scrollView, 1);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(carouselGrid);
            mainGrid.Children.Add(scrollView);

            var backgroundLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            backgroundLayout.Children.Add(backgroundImage);
            backgroundLayout.Children.Add(mainGrid);

            var topLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start
            };
            topLayout.Children.Add(backgroundLayout);

            txtAccount = new DevExpress.XamarinForms.Editors.ComboBoxEdit
            {
                Margin = new Thickness(0, 5, 0, 10),
                DisplayMember = "consumerName",
                DropDownIconColor = Color.White,
                DropDownItemFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(DevExpress.XamarinForms.Editors.ComboBoxEdit)),
                LabelColor = Color.White,
                LabelFontSize = Device.GetNamedSize(NamedSize.Caption, typeof(DevExpress.XamarinForms.Editors.ComboBoxEdit)),
                LabelText = "Change Account",
                TextColor = Color.White,
                TextFontFamily = "Univia-Pro",
                TextFontSize = 12,
                ValueMember = "consumerNo"
            };
            Grid.SetRow(txtAccount, 0);
            Grid.SetColumn(txtAccount, 0);
            txtAccount.SetBinding(DevExpress.XamarinForms.Editors.ItemsEditBase.ItemsSourceProperty, new Binding("."));
            txtAccount.SelectionChanged += txtAccount_SelectionChanged;

            var accountGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            accountGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(65) });
            accountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(310) });
            accountGrid.Children.Add(txtAccount);

            var accountLayout = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = primaryColor,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End
            };
            accountLayout.Children.Add(accountGrid);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(topLayout);
            rootLayout.Children.Add(accountLayout);
            Content = rootLayout;
        }

        /// <summary>
        /// Builds one tile for a grid cell. The handler is attached both to a tap anywhere on the
        /// tile and to the icon button's click, so either one runs the same navigation.
        /// </summary>
        StackLayout CreateMenuTile(int row, int column, ImageButton button, string icon, string text, Color color, EventHandler clicked)
        {
            var tile = new StackLayout { Padding = new Thickness(20, 0, 20, 0) };
            Grid.SetRow(tile, row);
            Grid.SetColumn(tile, column);
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += clicked;
            tile.GestureRecognizers.Add(tapGesture);

            button.BackgroundColor = Color.Transparent;
            button.Clicked += clicked;
            button.Source = icon;
            tile.Children.Add(new Frame
            {
                BackgroundColor = color,
                CornerRadius = 10,
                HeightRequest = 30,
                WidthRequest = 30,
                Content = button
            });
            tile.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                TextColor = color,
                VerticalTextAlignment = TextAlignment.Center
            });
            return tile;
        }

        /// <summary>
        /// The column shows data only when FieldName equals a billingDetails property name; the
        /// auto-filter matches exact values.
        /// </summary>
        TextColumn CreateBillColumn(string fieldName, string caption, double width)
        {
            return new TextColumn
            {
                Width = new GridLength(width),
                HorizontalContentAlignment = TextAlignment.Center,
                AutoFilterCondition = AutoFilterCondition.Equals,
                Caption = caption,
                FieldName = fieldName,
                HeaderFontAttributes = FontAttributes.Bold,
                HeaderFontFamily = "Univia-Pro",
                HeaderFontSize = 8
            };
        }
    }
}
