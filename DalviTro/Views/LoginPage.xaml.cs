/*
 * Login screen that posts a mobile number and password as form data to the REST endpoint and
 * stores the returned account details in Settings. On construction and on every login click,
 * CheckConnection first checks network access. If online, it tries an automatic login with the
 * credentials saved in Settings. If offline, it offers to quit the app. A successful CheckLogin
 * saves the account fields and navigates to the main view model, and the other buttons navigate to
 * registration or password reset.
 */
using DalviTro.Services;
using DalviTro.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// One client shared by every LoginPage instance, so repeated logins reuse it instead of
        /// creating a new client per request.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Read once when the type is initialised; later reassignment of ClassRestHTTP.URL does not
        /// update this field.
        /// </summary>
        public static string URL = ClassRestHTTP.URL;


        public LoginPage()
        {
            InitializeComponent();
            this.BindingContext = new LoginViewModel();
            // Runs without being awaited, so the page finishes constructing while the connectivity
            // check and any automatic login continue.
            CheckConnection();
        }

        private async void CheckConnection()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Replays the stored credentials, so a user saved by an earlier successful login
                // is signed in without typing.
                CheckLogin(Settings.Mobileno, Settings.Password, "chk");
            }
            else
            {
                if (await DisplayAlert("Alert", "No Internet Access..!\n Do you want to exit..??", "Yes", "No"))
                {
                    // Ends the whole process with exit code 0 when the user answers Yes.
                    System.Environment.Exit(0);
                }
                else
                {
                }
            }
        }

        void btnLogin_Clicked(object sender, EventArgs e)
        {
            // When online, this also fires an automatic login with the stored Settings credentials
            // before the field checks below run.
            CheckConnection();
            // Replaces the process-wide certificate callback on each click; it accepts a
            // certificate only when no SSL policy errors are reported.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback
                (
                    ServerCertificateValidationCallback
                );
            if (UserName.Text == null)
            {

                UserName.HasError = true;
                UserName.ErrorText = "Please Enter Mobile No";

            }
            else if (Password.Text == null)
            {
                Password.HasError = true;
                Password.ErrorText = "Please Enter Password";
            }
            else
            {
                UserName.HasError = false;
                Password.HasError = false;
                // The mobile number must be exactly 10 characters; for example, 9 or 11 characters
                // takes the else branch and hides the spinner.
                if (UserName.Text.Length == 10)
                {
                    CheckLogin(UserName.Text, Password.Text, "btn");
                }
                else
                {
                    lblmsg.IsVisible = false;
                    UserName.HasError = true;
                    UserName.ErrorText = "Please Enter Valid Mobile No";
                    activityIndicatior.IsEnabled = false;
                    activityIndicatior.IsRunning = false;
                    activityIndicatior.IsVisible = false;
                }
            }

        }

        public async void CheckLogin(string username, string password, string src)
        {
            // Continues unless both values are empty strings. A null pair also passes, because
            // null is not equal to "".
            if (username != "" || password != "")
            {
                activityIndicatior.IsEnabled = true;
                activityIndicatior.IsRunning = true;
                activityIndicatior.IsVisible = true;


                var values = new Dictionary<string, string>
                    {
                        { "tag", "login" },
                        { "mobile", username },
                        { "password", password }

                    };

                try
                {
                    var content = new FormUrlEncodedContent(values);
                    var response = await client.PostAsync(URL, content);
                    var result = await response.Content.ReadAsStringAsync();


                    // The server signals a failed login with this exact plain-text body; any other
                    // body is treated as account JSON.
                    if (result == "User not found")
                    {
                        activityIndicatior.IsEnabled = false;
                        activityIndicatior.IsRunning = false;
                        activityIndicatior.IsVisible = false;
                        lblmsg.Text = "Invalid Mobile No or Password";
                        lblmsg.IsVisible = true;
                    }

                    else
                    {

                        // Template for DeserializeAnonymousType; JSON properties are matched to
                        // these four string members by name.
                        var definition = new { mobile = "", password = "", consumerNo = "", emailid = "" };

                        var resultObject = JsonConvert.DeserializeAnonymousType(result, definition);

                        // Saving these values lets the next CheckConnection log in automatically
                        // with them.
                        Settings.Mobileno = resultObject.mobile;
                        Settings.Password = resultObject.password;
                        Settings.ConsumerNo = resultObject.consumerNo;
                        Settings.EmailID = resultObject.emailid;

                        await DependencyService.Get<INavigationService>().NavigateToAsync<MainViewModel>();

                    }
                }
                catch
                {
                    activityIndicatior.IsEnabled = false;
                    activityIndicatior.IsRunning = false;
                    activityIndicatior.IsVisible = false;
                    DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
                }
            }
            else
            {
                // Reached only when both credentials are empty strings; it re-enables the input
                // fields.
                Password.IsEnabled = true;
                UserName.IsEnabled = true;
            }

        }

        public static bool ServerCertificateValidationCallback(
      Object sender,
      System.Security.Cryptography.X509Certificates.X509Certificate cert,
      System.Security.Cryptography.X509Certificates.X509Chain chain,
      System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
        }

        private void UserName_TextChanged(object sender, EventArgs e)
        {
            // Flags only overlong input while typing. Input shorter than 10 characters is rejected
            // later, in btnLogin_Clicked.
            if (UserName.Text.Length > 10)
            {
                UserName.HasError = true;
                UserName.ErrorText = "Please Enter Valid Mobile No";
            }
            else
            {
                UserName.HasError = false;
            }
        }

        private void btnClear_Clicked(object sender, EventArgs e)
        {
            // Resetting the text and HasError together removes any stale error shown under the
            // fields.
            UserName.Text = "";
            UserName.HasError = false;
            Password.Text = "";
            Password.HasError = false;
        }

        private async void btnNewRegistration_Clicked(object sender, EventArgs e)
        {
            await DependencyService.Get<INavigationService>().NavigateToAsync<RegistrationViewModel>();
        }
        private async void btnResetPassword_Clicked(object sender, EventArgs e)
        {
            await DependencyService.Get<INavigationService>().NavigateToAsync<ResetPasswordViewModel>();
        }

    }

}
