/*
 * Builds the latest-bill screen in code: an amount card, a consumer and meter-reading card, a
 * consumption chart and two action buttons, all inside a scroll view. The fields hold the labels,
 * buttons, chart, spinner and popup that the other half of this partial class fills and drives.
 * Everything sits in one AbsoluteLayout so the centered spinner and the last-payment popup can lie
 * over the body.
 */
namespace DalviTro.Views {
    using DevExpress.XamarinForms.Popup;
    using Microcharts.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Shapes;
    
    
    public partial class LatestBillingPage : ContentPage {
        
        private Label txtamount;
        
        private Label txtbillPeriod;
        
        private Label txtcosumerNO;
        
        private Label txtConsuermName;
        
        private Label txtHp;
        
        private Label txtSD;
        
        private Label txtBillDate;
        
        private Label txtDueDate;
        
        private ScrollView scroller;
        
        private Label lblPresentRD;
        
        private Label lblPastRD;
        
        private Label txtPresentRD;
        
        private Label txtPastRD;
        
        private Label txtconsumtion;
        
        private Button btn_quickPayment;
        
        private ChartView MyLineChart;
        
        private Button btn_viewEbill;
        
        private Button btn_lastPaymentDetails;
        
        private ActivityIndicator activityIndicatior;
        
        private StackLayout Loading;
        
        private Label txt_payemt_name;
        
        private Label txt_payemt_date;
        
        private Label txt_payemt_amount;
        
        private Label txt_payemt_mode;
        
        private Button btn_popclose;
        
        private DXPopup Popup;
        
        /// <summary>
        /// Texts such as the amount, readings and consumer number are placeholders that LoadData
        /// overwrites. Body rows 0 and 1 each hold three views that overlap; their translations
        /// move them into place, e.g. the bill icon moves 35 up over the amount card.
        /// </summary>
        private void InitializeComponent() {
            this.SetBinding(Page.TitleProperty, "Title");
            this.BackgroundImageSource = ImageSource.FromFile("back_img.jpg");

            // Navigation bar title
            var titleLabel = new Label {
                FontFamily = "Univia-Pro",
                FontSize = 16,
                TextColor = (Color)Resource("DrawerTitleTextColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            var titleView = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            titleView.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleView);

            // Bill amount card
            this.txtamount = new Label {
                Margin = new Thickness(0, 20, 0, 0),
                Style = (Style)Resource("MainAmount"),
                Text = "$181.94",
                TextColor = Color.FromHex("#FF812C")
            };
            this.txtbillPeriod = new Label {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resource("SecundaryText"),
                Text = "September 24, 7:32pm"
            };
            var amountLine = new Line {
                Style = (Style)Resource("DivisionLine")
            };
            var amountGrid = new Grid {
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto)
            };
            Place(amountGrid, this.txtamount, 0);
            Place(amountGrid, this.txtbillPeriod, 1);
            Place(amountGrid, amountLine, 2);
            var amountFrame = new Frame {
                Margin = new Thickness(30, 90, 30, 0),
                CornerRadius = 20,
                HeightRequest = 100,
                Content = amountGrid
            };

            var billIcon = new Image {
                HeightRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("ic_latestbilling1"),
                TranslationY = -35,
                WidthRequest = 90
            };

            var eBillLabel = BoldLabel("E-Bill", 15, Color.White);
            var eBillGrid = new Grid {
                Padding = new Thickness(15, 5),
                BackgroundColor = Color.FromHex("#1277E3"),
                RowDefinitions = Rows(GridLength.Star)
            };
            Place(eBillGrid, eBillLabel, 0);
            var eBillTag = new Xamarin.Forms.PancakeView.PancakeView {
                CornerRadius = new CornerRadius(20, 0, 0, 30),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = 30,
                TranslationY = 90,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 70,
                Content = eBillGrid
            };

            // Consumer details
            var consumerGrid = new Grid {
                ColumnDefinitions = Columns(GridLength.Auto, GridLength.Star),
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto)
            };
            Place(consumerGrid, BoldLabel("Consumer No", 14, Color.Silver), 1, 0);
            this.txtcosumerNO = BoldLabel("123", 14, (Color)Resource("NormalText"));
            this.txtcosumerNO.VerticalOptions = LayoutOptions.End;
            Place(consumerGrid, this.txtcosumerNO, 1, 1);
            Place(consumerGrid, BoldLabel("Consumer Name", 14, Color.Silver), 2, 0);
            this.txtConsuermName = BoldLabel("123", 14, (Color)Resource("NormalText"));
            this.txtConsuermName.LineBreakMode = LineBreakMode.WordWrap;
            this.txtConsuermName.VerticalOptions = LayoutOptions.End;
            Place(consumerGrid, this.txtConsuermName, 2, 1);

            var summaryGrid = new Grid {
                ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto)
            };
            Place(summaryGrid, SummaryHeader("H.P/K.W", Color.Silver), 0, 0);
            this.txtHp = SummaryValue((Color)Resource("NormalText"));
            Place(summaryGrid, this.txtHp, 1, 0);
            Place(summaryGrid, SummaryHeader("S.D", Color.Silver), 0, 1);
            this.txtSD = SummaryValue((Color)Resource("NormalText"));
            Place(summaryGrid, this.txtSD, 1, 1);
            Place(summaryGrid, SummaryHeader("Bill-Date", Color.Silver), 0, 2);
            this.txtBillDate = SummaryValue((Color)Resource("NormalText"));
            Place(summaryGrid, this.txtBillDate, 1, 2);
            Place(summaryGrid, SummaryHeader("Due-Date", Color.Pink), 0, 3);
            this.txtDueDate = SummaryValue(Color.Red);
            Place(summaryGrid, this.txtDueDate, 1, 3);

            this.scroller = new ScrollView {
                Padding = new Thickness(5),
                BackgroundColor = Color.WhiteSmoke,
                Orientation = ScrollOrientation.Horizontal,
                Content = summaryGrid
            };
            Place(consumerGrid, this.scroller, 3, 0, 2);

            var consumerLine = new Line {
                Stroke = new SolidColorBrush(Color.Silver),
                StrokeThickness = 0.5,
                X1 = 260
            };
            Grid.SetRow(consumerLine, 1);
            Grid.SetColumn(consumerLine, 0);
            Grid.SetColumnSpan(consumerLine, 2);

            var consumerLayout = new StackLayout {
                Margin = new Thickness(0, -15, 0, 12),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            consumerLayout.Children.Add(consumerGrid);
            consumerLayout.Children.Add(consumerLine);

            // Readings
            var readingsGrid = new Grid {
                ColumnDefinitions = Columns(GridLength.Star, GridLength.Star),
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, new GridLength(60))
            };
            Place(readingsGrid, consumerLayout, 1, 0, 2);

            this.lblPresentRD = BoldLabel("Present Reading", 14, Color.FromHex("#4F4F4F"));
            this.lblPresentRD.Margin = new Thickness(0, -30, 0, 0);
            Place(readingsGrid, this.lblPresentRD, 2, 0);
            this.lblPastRD = BoldLabel("Past Reading", 14, Color.FromHex("#4F4F4F"));
            this.lblPastRD.Margin = new Thickness(0, -5, 0, 0);
            Place(readingsGrid, this.lblPastRD, 3, 0);
            Place(readingsGrid, BoldLabel("Total Consumption", 14, Color.Red), 5, 0);

            this.txtPresentRD = BoldLabel("7758", 16, (Color)Resource("NormalText"));
            this.txtPresentRD.Margin = new Thickness(0, -30, 0, 0);
            this.txtPresentRD.HorizontalOptions = LayoutOptions.End;
            Place(readingsGrid, this.txtPresentRD, 2, 1);
            this.txtPastRD = BoldLabel("-$3.71", 16, Color.FromHex("#2880E5"));
            this.txtPastRD.Margin = new Thickness(0, -5, 0, 0);
            this.txtPastRD.HorizontalOptions = LayoutOptions.End;
            Place(readingsGrid, this.txtPastRD, 3, 1);
            this.txtconsumtion = BoldLabel("-$3.71", 16, Color.Red);
            this.txtconsumtion.HorizontalOptions = LayoutOptions.End;
            Place(readingsGrid, this.txtconsumtion, 5, 1);

            var readingsLine = new Line {
                Margin = new Thickness(0, -5, 0, 15),
                Style = (Style)Resource("DivisionLine")
            };
            Place(readingsGrid, readingsLine, 4, 0, 2);

            this.btn_quickPayment = new Button {
                Margin = new Thickness(5, 5, 5, 10),
                BackgroundColor = Color.FromHex("#CD201F"),
                CornerRadius = 10,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Quick Payment",
                TextColor = Color.White
            };
            this.btn_quickPayment.Clicked += this.btn_quickPayment_Clicked;
            Place(readingsGrid, this.btn_quickPayment, 6, 0, 2);

            var detailsFrame = new Frame {
                Margin = new Thickness(30, -15, 30, 0),
                HeightRequest = 292,
                Content = readingsGrid
            };

            var leftNotch = new Ellipse {
                Fill = new SolidColorBrush(Color.FromHex("#efefef")),
                HeightRequest = 26,
                HorizontalOptions = LayoutOptions.Start,
                StrokeThickness = 0,
                TranslationX = 20,
                TranslationY = -322,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 26
            };
            var rightNotch = new Ellipse {
                Fill = new SolidColorBrush(Color.FromHex("#efefef")),
                HeightRequest = 26,
                HorizontalOptions = LayoutOptions.End,
                StrokeThickness = 0,
                TranslationX = -20,
                TranslationY = -322,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 26
            };

            // Consumption chart
            var chartTitle = new Label {
                CharacterSpacing = 2,
                FontSize = 14,
                Text = "Unit Consumption",
                TextColor = Color.Silver
            };
            this.MyLineChart = new ChartView {
                Margin = new Thickness(0),
                HeightRequest = 260
            };
            var chartGrid = new Grid {
                ColumnDefinitions = Columns(GridLength.Auto, GridLength.Star),
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto)
            };
            Place(chartGrid, chartTitle, 0, 0);
            Place(chartGrid, this.MyLineChart, 1, 0, 2);
            var chartFrame = new Frame {
                Margin = new Thickness(30, 20, 30, 0),
                HeightRequest = 270,
                Content = chartGrid
            };

            // Actions
            this.btn_viewEbill = new Button {
                Margin = new Thickness(10, 5, 10, 20),
                BackgroundColor = Color.FromHex("#1277E3"),
                CornerRadius = 10,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                ImageSource = ImageSource.FromFile("Arrow"),
                Text = "View E-Bill",
                TextColor = Color.White
            };
            this.btn_viewEbill.Clicked += this.btn_viewEbill_Clicked;
            this.btn_lastPaymentDetails = new Button {
                Margin = new Thickness(5, 5, 10, 20),
                BackgroundColor = Color.Black,
                CornerRadius = 10,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                Text = "Last Payment",
                TextColor = Color.White
            };
            this.btn_lastPaymentDetails.Clicked += this.btn_lastPaymentDetails_Clicked;
            var actionsGrid = new Grid {
                Padding = new Thickness(15),
                ColumnDefinitions = Columns(GridLength.Star, GridLength.Star)
            };
            Place(actionsGrid, this.btn_viewEbill, 0, 0);
            Place(actionsGrid, this.btn_lastPaymentDetails, 0, 1);

            // Page body
            var bodyGrid = new Grid {
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto),
                RowSpacing = 0
            };
            Place(bodyGrid, amountFrame, 0);
            Place(bodyGrid, billIcon, 0);
            Place(bodyGrid, eBillTag, 0);
            Place(bodyGrid, detailsFrame, 1);
            Place(bodyGrid, leftNotch, 1);
            Place(bodyGrid, rightNotch, 1);
            Place(bodyGrid, chartFrame, 2);
            Place(bodyGrid, actionsGrid, 4);

            var bodyScroll = new ScrollView { Content = bodyGrid };
            var bodyLayout = new StackLayout();
            bodyLayout.Children.Add(bodyScroll);
            AbsoluteLayout.SetLayoutBounds(bodyLayout, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bodyLayout, AbsoluteLayoutFlags.All);

            // Loading indicator
            this.activityIndicatior = new ActivityIndicator {
                BackgroundColor = Color.Transparent,
                IsRunning = false,
                Color = Color.Orange
            };
            this.Loading = new StackLayout {
                Padding = new Thickness(12)
            };
            this.Loading.Children.Add(this.activityIndicatior);
            AbsoluteLayout.SetLayoutBounds(this.Loading, new Xamarin.Forms.Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(this.Loading, AbsoluteLayoutFlags.PositionProportional);

            // Last payment popup
            var paymentGrid = new Grid {
                ColumnDefinitions = Columns(GridLength.Star, GridLength.Star),
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto)
            };
            var paymentTitle = BoldLabel("Last Payment Details", 16, Color.Black);
            paymentTitle.CharacterSpacing = 2;
            Place(paymentGrid, paymentTitle, 0, 0, 2);
            var paymentLine = new Line {
                Margin = new Thickness(0, -5, 0, 15),
                BackgroundColor = Color.Black,
                Style = (Style)Resource("DivisionLine")
            };
            Place(paymentGrid, paymentLine, 1, 0, 2);
            Place(paymentGrid, BoldLabel("Consumer Name", 14, Color.Silver), 2, 0);
            this.txt_payemt_name = PaymentValue();
            Place(paymentGrid, this.txt_payemt_name, 2, 1);
            Place(paymentGrid, BoldLabel("Payment Date", 14, Color.Silver), 3, 0);
            this.txt_payemt_date = PaymentValue();
            Place(paymentGrid, this.txt_payemt_date, 3, 1);
            Place(paymentGrid, BoldLabel("Paid Amount", 14, Color.Silver), 4, 0);
            this.txt_payemt_amount = PaymentValue();
            Place(paymentGrid, this.txt_payemt_amount, 4, 1);
            Place(paymentGrid, BoldLabel("Payment Mode", 14, Color.Silver), 5, 0);
            this.txt_payemt_mode = PaymentValue();
            Place(paymentGrid, this.txt_payemt_mode, 5, 1);

            var paymentFrame = new Frame {
                Margin = new Thickness(5),
                HeightRequest = 210,
                Content = paymentGrid
            };
            Grid.SetRow(paymentFrame, 2);

            this.btn_popclose = new Button {
                BackgroundColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                Text = "Close",
                TextColor = Color.White
            };
            this.btn_popclose.Clicked += this.btn_popclose_Clicked;

            var popupLayout = new StackLayout {
                HeightRequest = 300,
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 300
            };
            popupLayout.Children.Add(paymentFrame);
            popupLayout.Children.Add(this.btn_popclose);

            this.Popup = new DXPopup {
                AllowScrim = true,
                AllowShadow = true
            };
            this.Popup.SetValue(DXPopup.ContentProperty, popupLayout);

            var root = new AbsoluteLayout();
            root.Children.Add(bodyLayout);
            root.Children.Add(this.Loading);
            root.Children.Add(this.Popup);
            this.Content = root;
        }

        /// <summary>
        /// Looks up an application-wide resource; a missing key throws, so every style and color
        /// named here must be in the app resources.
        /// </summary>
        private static object Resource(string key) {
            return Application.Current.Resources[key];
        }

        private static Label BoldLabel(string text, double fontSize, Color textColor) {
            return new Label {
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSize,
                Text = text,
                TextColor = textColor
            };
        }

        private static Label SummaryHeader(string text, Color textColor) {
            var label = BoldLabel(text, 12, textColor);
            label.Margin = new Thickness(0, 5, 0, 0);
            label.HorizontalTextAlignment = TextAlignment.Center;
            return label;
        }

        private static Label SummaryValue(Color textColor) {
            var label = BoldLabel("123", 13, textColor);
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalOptions = LayoutOptions.End;
            return label;
        }

        private static Label PaymentValue() {
            var label = BoldLabel("", 14, Color.Black);
            label.VerticalOptions = LayoutOptions.End;
            return label;
        }

        private static RowDefinitionCollection Rows(params GridLength[] heights) {
            var rows = new RowDefinitionCollection();
            foreach (var height in heights) {
                rows.Add(new RowDefinition { Height = height });
            }
            return rows;
        }

        private static ColumnDefinitionCollection Columns(params GridLength[] widths) {
            var columns = new ColumnDefinitionCollection();
            foreach (var width in widths) {
                columns.Add(new ColumnDefinition { Width = width });
            }
            return columns;
        }

        /// <summary>
        /// Sets row, column and span, then adds the view; with the defaults it lands in column 0
        /// spanning one column, e.g. Place(g, v, 2) puts v at row 2, column 0.
        /// </summary>
        private static void Place(Grid grid, View view, int row, int column = 0, int columnSpan = 1) {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }
    }
}
