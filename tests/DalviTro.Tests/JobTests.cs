/*
 * Each test drives the app with Phone.Run command strings such as tap, type, select, scan,
 * refresh, menu, back and yes or no, and then checks the screen text it gets back. Each test
 * starts with a portal and app install of its own, from DeviceTest. The tests read OTPs from the
 * portal's Outbox, not from the app. To check documents, they download whatever address the app
 * last opened. A few tests work on the portal's PortalData directly or build Xamarin.Forms views
 * themselves to check an effect on the native view.
 */
using System.Linq;
using DalviTro.Effects;
using Microsoft.Extensions.DependencyInjection;
using Portal;
using Xamarin.Forms;
using Xunit;

namespace DalviTro.Tests
{
    // One test for each thing a user does, driven through the device against the portal stand-in.
    public class JobTests : DeviceTest
    {
        /// <summary>
        /// One dashboard row for the default login's first linked account; a test checks for it to
        /// prove the dashboard loaded with data, not just that the page opened.
        /// </summary>
        const string Ramesh = "Ramesh Vasant Patel [ 24110000101 ] | 05-12-2026 | 20-12-2026 | ₹. 1243.00 | 158 | 1.0 KW | ₹. 1500.00";

        /// <summary>
        /// The second Phone().Start() reads the same preferences file, which DeviceTest deletes
        /// only when a test is set up or disposed. So the credentials saved by LogIn carry over,
        /// and the new start goes straight to the dashboard.
        /// </summary>
        [Fact]
        public void StartShowsLoginAndSavedCredentialsLogInByThemselves()
        {
            Assert.Contains("== LoginPage ==", Started);
            Assert.Contains("[Log In]", Started);
            LogIn();

            var again = new Phone.Phone().Start();

            Assert.Contains("== Dashboard ==", again);
            Assert.Contains(Ramesh, again);
        }

        [Fact]
        public void LogInReportsFieldErrorsThenLogsIn()
        {
            // Errors come one field at a time: an empty mobile number is reported first, then an
            // empty password. A nine-digit number is rejected as invalid, and a wrong password
            // gives the combined message.
            Assert.Contains("Mobile No:  (error: Please Enter Mobile No)", Run("tap Log In"));
            Assert.Contains("Password:  (error: Please Enter Password)", Run("type UserName 9876543210", "tap Log In"));
            Assert.Contains("Mobile No: 987654321 (error: Please Enter Valid Mobile No)", Run("type UserName 987654321", "type Password ramesh@123", "tap Log In"));
            Assert.Contains("Invalid Mobile No or Password", LogIn("9876543210", "wrong"));

            var screen = LogIn();

            Assert.Contains("== Dashboard ==", screen);
            Assert.Contains(Ramesh, screen);
        }

        [Fact]
        public void NewRegistrationSendsOtpsRegistersAndLogsIn()
        {
            // Registration has two steps on the same button. The first looks up the consumer
            // number and shows the name, and the second sends the contact details, which makes the
            // portal send one OTP by SMS and one by e-mail.
            var details = Run("tap New Registraion", "type txtConsumerNo 24110000305", "tap btnregister");
            Assert.Contains("Kavita Suresh Shah", details);
            Run("type txtmobilenno 9811111111", "type txtemaiiid kavita@mail.example", "type txtpassword kavita@1", "tap btnregister");

            var screen = Run("type txtmobileMPIN " + Otp("SMS to 9811111111"), "type txtEmailMPIN " + Otp("E-mail to kavita@mail.example"), "tap btnMPINVerificaiton");

            Assert.Contains("toast: User Registraion Successfull.", screen);
            Assert.Contains("Kavita Suresh Shah [ 24110000305 ] | 05-12-2026 | 20-12-2026 | ₹. 741.00", screen);
        }

        [Fact]
        public void ResetPasswordWithOtpReturnsToLogin()
        {
            // The OTP is typed along with the new password but not submitted yet. The next step
            // submits it under a different consumer number.
            Run("tap Reset Password", "type txtConsumerNo 24110000101", "tap btnregister");
            Run("type txtmpin " + Otp("SMS to 9876543210"), "type txtpassword newpass1", "type txtpasswordconfirm newpass1");
            // Assert.Contains evaluates its expected string first, so Otp reads the code typed
            // above, before Run submits. With consumer 24110000204 that same code is rejected, so
            // it only holds for the number it was sent for.
            Assert.Contains("MPIN: " + Otp("SMS to 9876543210") + " (error: Wrong OTP Entered.)", Run("type txtConsumerNo 24110000204", "tap btnregister"));

            // Switching back to the original consumer number makes the same, still typed OTP
            // succeed, and the app returns to the login page.
            var screen = Run("type txtConsumerNo 24110000101", "tap btnregister");

            Assert.Contains("toast: Password Updated Successfully", screen);
            Assert.Contains("== LoginPage ==", LastScreen(screen));
            Assert.Contains("== Dashboard ==", LogIn("9876543210", "newpass1"));
        }

        [Fact]
        public void DashboardShowsBannersLinkedBillsTilesAndSwitchesAccount()
        {
            var screen = LogIn();

            Assert.Contains("image: " + Url + "/EBill/PortalAppAPI/Banners/save-energy.jpg", screen);
            Assert.Contains(Ramesh, screen);
            Assert.Contains("Sunita Ramesh Patel [ 24110000102 ] | 05-12-2026 | 20-12-2026 | ₹. 1455.50 | 184 | 2.0 KW | ₹. 2500.00", screen);
            Assert.Contains("Patel Agro Works [ 24110000103 ] | 10-12-2026 | 30-12-2026 | ₹. 1850.00 | 1125 | 7.5 HP | ₹. 4000.00", screen);
            foreach (var tile in new[] { "No Power ?", "Power Outage Information", "Latest Billing Information", "Complaint", "Consumer Group",
                "Payment & Billing History", "Meter Reading Scheduled", "Contact Us", "About Us", "Profile" })
                Assert.Contains("\n" + tile, screen);
            // Picker positions are 1-based: position 2 is the second of the three linked accounts.
            // The page that opens next shows that account's number, so the choice carries over to
            // feature pages.
            Assert.Contains("Change Account: Sunita Ramesh Patel (3 items)", Run("select txtAccount 2"));
            Assert.Contains("24110000102", Run("tap Latest Billing Information"));
        }

        [Fact]
        public void LatestBillingShowsBillChartLastPaymentEBillAndQuickPay()
        {
            LogIn();

            var bill = Run("tap Latest Billing Information");
            // The last chart point, Dec-26 158, equals the units in the dashboard row for this
            // account.
            Assert.Contains("₹ 1243.00\n05-11-2026 to 05-12-2026", bill);
            Assert.Contains("chart: Sep-26 142, Oct-26 135, Nov-26 123, Dec-26 158", bill);
            // Last Payment opens a popup, and it has to be closed before the next tap reaches the
            // page beneath.
            Assert.Contains("Payment Date\n14-11-2026\nPaid Amount\n978.50\nPayment Mode\nCASH", Run("tap Last Payment"));
            Run("tap Close");
            // FetchOpened decodes the download as Latin-1, one character per byte, so the PDF's
            // plain-text fields can be found with Contains.
            var pdf = FetchOpened(Run("tap View E-Bill"));
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Consumer No : 24110000101", pdf);
            Assert.Contains("Amount Payable : Rs. 1243.00", pdf);
            // Quick Payment loads the portal's QuickPay page in a web view with this account's
            // number, name and amount due.
            Assert.Contains("web: Quick Pay Quick Pay Consumer No 24110000101 Name Ramesh Vasant Patel Amount Due Rs. 1243.00", Run("tap Quick Payment"));
        }

        [Fact]
        public void PaymentAndBillingHistoryOpenReceiptAndBillPdfs()
        {
            LogIn();

            var payments = Run("tap Payment & Billing History");
            Assert.Contains("1. 4171261114008 | 14-11-2026 | CASH | ₹ 978.50 | November-2026", payments);
            var receipt = FetchOpened(Run("select collectionListPayment 1"));
            Assert.Contains("Receipt No : 4171261114008", receipt);
            Assert.Contains("Amount Paid : Rs. 978.50", receipt);
            // Selecting position 2 of [Billing History] switches to the bills tab. Bill 2 in that
            // list is the November bill, whose amount matches the payment in the list above.
            var bills = Run("select [Billing History] 2");
            Assert.Contains("1. December-2026", bills);
            var pdf = FetchOpened(Run("select collectionListBill 2"));
            Assert.Contains("Bill Date : 05-11-2026", pdf);
            Assert.Contains("Amount Payable : Rs. 978.50", pdf);
        }

        [Fact]
        public void ConsumerGroupLinksWithOtpAndUnlinks()
        {
            LogIn();
            Assert.Contains("Kavita Suresh Shah", Run("tap Consumer Group", "type txtconsumerNo 24110000305", "tap Proceed To Next Step"));
            // The link OTP goes to the logged-in user's mobile, 9876543210, not to the consumer
            // being added.
            Run("tap btnOTP");

            var linked = Run("type txtOTP " + Otp("SMS to 9876543210"), "tap btnsubmit");
            Assert.Contains("toast: Consumer has been added successfully to tour group", linked);
            Assert.Contains("3. 24110000305 | Kavita Suresh Shah | Child Consumer", linked);

            // Answering no to the unlink prompt keeps the list as it is. The following yes removes
            // entry 1, which is 24110000102.
            Run("select collectionConsumerList 1", "no");
            var unlinked = Run("select collectionConsumerList 1", "yes");
            Assert.Contains("toast: Consumer has been unlink successfully from your group..!", unlinked);
            // LastScreen is needed because earlier screens in the same output still list
            // 24110000102.
            Assert.Contains("1. 24110000103 | Patel Agro Works", LastScreen(unlinked));
            Assert.DoesNotContain("24110000102", LastScreen(unlinked));
        }

        [Fact]
        public void ComplaintPageListsTheConsumersComplaints()
        {
            // A second seeded user, who already has complaint 1002 in process.
            LogIn("9823456780", "anil@123");

            Assert.Contains("1. 1002 | 2026-12-16 18:20:00 | Meter | Meter Not Working | In Process", Run("tap Complaint"));
        }

        [Fact]
        public void NoPowerAndLowVoltageComplaints()
        {
            LogIn();
            Run("tap No Power ?");

            // The new complaint gets the next number after the seeded 1002. A low-voltage
            // complaint sent right after it, for the same consumer, is refused with the in-process
            // message.
            Assert.Contains("toast: Complaint registered successfully. Complaint No : 1003", Run("tap nopower_banner", "yes"));
            Assert.Contains("toast: Complaint already inprocess or open. Please wait for close.", Run("tap lowvoltage_banner", "yes"));
        }

        [Fact]
        public void PowerOutagesSplitIntoPlannedAndEmergency()
        {
            LogIn();

            var screen = Run("tap Power Outage Information");

            // Outages appear in two sections, scheduled and emergency, and each entry has its own
            // status line.
            Assert.Contains("SCHEDULED OUTAGE\n1. Dec 22 | Dec 22 | 10:00 AM | 02:00 PM", screen);
            Assert.Contains("Status : Scheduled", screen);
            Assert.Contains("EMERGENCY ONGOING OUTAGE\n1. Dec 18 | Dec 18 | 08:30 AM | 12:30 PM", screen);
            Assert.Contains("Status : Work In Progress", screen);
        }

        // Cycle 5 (monthly): bill date +30 days, 3 days either side; other cycles (bi-monthly): +60 days, 5 days either side.
        [Theory]
        [InlineData(1, "24110000101", 30, 3)]
        [InlineData(3, "24110000103", 60, 5)]
        public void MeterReadingScheduleWindowFollowsTheCycle(int account, string consumerNo, int days, int spread)
        {
            // The expected dates come from the portal's seed data: the latest bill date among this
            // consumer's bills. So the test stays right if the seed changes.
            var billDate = Portal.Services.GetRequiredService<PortalData>().bills.Where(b => b.cno == consumerNo).Max(b => b.billDate);
            LogIn();

            var screen = Run("select txtAccount " + account, "tap Meter Reading Scheduled");

            Assert.Contains("Your Last Meter Reading Was Done On Dated : " + billDate.ToString("dd-MM-yyyy"), screen);
            // For example, with a cycle-5 bill on 05-12-2026 the window is +27 to +33 days, from
            // 01-01-2027 to 07-01-2027.
            Assert.Contains(billDate.AddDays(days - spread).ToString("dd-MM-yyyy") + " to " + billDate.AddDays(days + spread).ToString("dd-MM-yyyy"), screen);
        }

        [Fact]
        public void ContactUsAndOfficeDetailsWithWebsiteLink()
        {
            LogIn();
            Assert.Contains("1800 555 0100 or 19000", Run("tap Contact Us"));
            // back leaves Contact Us, and menu opens the side menu so that Office Details can be
            // tapped.
            Run("back", "menu");

            var office = Run("tap Office Details");
            Assert.Contains("Anand Town Subdivision", office);
            Assert.Contains("Vidyut Bhavan, Station Road, Anand 388001", office);
            // Tapping the website link hands the address to the browser, which shows up as an
            // open: line.
            Assert.Contains("open: https://www.utility-portal.example/", Run("tap https://www.utility-portal.example/"));
        }

        [Fact]
        public void ProfileChangesMobileEmailAndPassword()
        {
            LogIn();
            var profile = Run("tap Profile");
            Assert.Contains("Ramesh Vasant Patel", profile);
            Assert.Contains("ramesh.patel@mail.example", profile);

            // The OTP is sent to the new number. Changing the number after typing it makes the
            // same code wrong, and putting the number back makes it succeed.
            Run("tap btnmobile", "type txtmobilenoNew 9811122233", "tap btnoptMobile");
            Run("type txtmpinMobile " + Otp("SMS to 9811122233"));
            Assert.Contains("(error: Wrong OTP Entered.)", Run("type txtmobilenoNew 9811199999", "tap btnmobileProceed"));
            Assert.Contains("toast: Mobile No Updated Successfully", Run("type txtmobilenoNew 9811122233", "tap btnmobileProceed"));
            Run("tap Profile", "tap btnemail", "type txtemailidnew new@mail.example", "tap btnOtpEmail");
            Assert.Contains("toast: Email Id Updated Successfully", Run("type txtmpinemail " + Otp("E-mail to new@mail.example"), "tap btnProceedEmail"));
            Assert.Contains("new@mail.example", Run("tap Profile"));

            // Changing the password logs the user out. Logging in with the new mobile and the new
            // password proves that both changes were kept.
            var login = Run("tap btnpassowrd", "type txtnewPassowrd pass2", "type txtconfirmpassowd pass2", "tap btnchangePassowrd");
            Assert.Contains("toast: Password Updated Successfully", login);
            Assert.Contains("== LoginPage ==", LastScreen(login));
            Assert.Contains("== Dashboard ==", LogIn("9811122233", "pass2"));
        }

        [Fact]
        public void AboutUs()
        {
            LogIn();

            Assert.Contains("About the Company", Run("tap About Us"));
        }

        [Fact]
        public void PrivacyPolicyInWebViewHidesProgressWhenLoaded()
        {
            LogIn();

            var screen = Run("menu", "tap Privacy Policy");

            Assert.Contains("web: Privacy Policy Privacy Policy The app uses your consumer number", screen);
            // The progress indicator appears during loading, so only the final screen is checked
            // for its absence.
            Assert.DoesNotContain("[progress", LastScreen(screen));
        }

        [Fact]
        public void ScannedCodeOpensInBrowser()
        {
            LogIn();
            Run("menu", "tap Scan & Pay");

            // A scanned URL is opened in the browser, while plain text gives the invalid-code
            // toast.
            Assert.Contains("open: https://mpay.portal.example/pay?cno=24110000101", Run("scan https://mpay.portal.example/pay?cno=24110000101"));
            Assert.Contains("toast: Invalid QR Code..!", Run("scan Electricity Bill 24110000101"));
        }

        [Fact]
        public void ItemsListRefreshAddAndOpen()
        {
            LogIn();
            Assert.Contains("1. First item | This is an item description.", Run("menu", "tap Items"));
            var refreshed = Run("refresh ItemsListView");
            Assert.Contains("3. Third item", refreshed);
            // A finished refresh shows the third item and no longer shows the refreshing marker.
            Assert.DoesNotContain("(refreshing)", refreshed);

            Assert.Contains("Fourth item | Fourth description", Run("tap Add", "type txtText Fourth item", "type txtDescription Fourth description", "tap Save"));
            var detail = Run("tap Fourth item");
            Assert.Contains("== Fourth item ==", detail);
            Assert.Contains("Fourth description", detail);
        }

        [Fact]
        public void SideMenuReachesEveryMenuPage()
        {
            LogIn();

            Assert.Contains("== Office Details ==", Run("menu", "tap Office Details"));
            Assert.Contains("== Scan & Pay ==", Run("menu", "tap Scan & Pay"));
            Assert.Contains("== Privacy Policy ==", Run("menu", "tap Privacy Policy"));
            Assert.Contains("== Items ==", Run("menu", "tap Items"));
            var dashboard = Run("menu", "tap Dashboard");
            Assert.Contains("== Dashboard ==", dashboard);
            Assert.Contains(Ramesh, dashboard);
        }

        [Fact]
        public void MakeWebRequestGetGivesTheBody()
        {
            // Calls HttpRequestUrlClass directly, without the device, against the portal's fixed
            // privacy page.
            var body = new HttpRequestUrl.HttpRequestUrlClass().MakeWebRequestGET(Url + "/EBill/PortalAppAPI/PrivacyPolicy/PrivacyPolicy.htm");

            Assert.StartsWith("<html><head><title>Privacy Policy</title>", body);
            Assert.Contains("We share them with no one except as the law requires.", body);
        }

        [Fact]
        public void TintColorEffectTintsTheImagesNativeView()
        {
            var image = new Image();
            TintEffect.SetTintColor(image, Color.Red);
            // Reads the native view's filter again on each call. It fails the test unless the view
            // is an ImageView with a PorterDuffColorFilter.
            Android.Graphics.PorterDuffColorFilter Filter() =>
                (Android.Graphics.PorterDuffColorFilter)Assert.IsType<Android.Widget.ImageView>(Phone.NativeView(image)).ColorFilter;
            var red = 0;
            // The button's command records the filter colour at tap time, while the tint is still
            // red, then sets the tint to blue. This lets one run check both the first tint and the
            // change to it.
            var blue = new Button { Text = "Blue", Command = new Command(() => { red = Filter().Color.ToArgb(); TintEffect.SetTintColor(image, Color.Blue); }) };
            Application.Current.MainPage.Navigation.PushAsync(new ContentPage { Content = new StackLayout { Children = { image, blue } } });

            Run("tap Blue");

            // 0xFFFF0000 is opaque red and 0xFF0000FF opaque blue as ARGB. unchecked is needed
            // because both are above int.MaxValue.
            Assert.Equal(unchecked((int)0xFFFF0000), red);
            Assert.Equal(Android.Graphics.PorterDuff.Mode.SrcIn, Filter().Mode);
            Assert.Equal(unchecked((int)0xFF0000FF), Filter().Color.ToArgb());
        }
    }
}
