/*
 * Runs a two-stage consumer registration form. First, a consumer number is looked up on the
 * server, and the returned name and addresses fill the form and reveal the mobile, email and
 * password fields. Then one-time codes are sent to the mobile and email, and once both are
 * verified the registration request goes out, followed by an automatic login. The register
 * button's Text doubles as the stage marker, "Proceed" for lookup and "Register" for sending
 * codes; reset and clear-icon handlers put it back to "Proceed". The generated codes sit in static
 * fields shared by CheckMobile and the verification handler, and server replies are matched
 * against exact message strings, with any other reply parsed as JSON.
 */
using DevExpress.XamarinForms.Editors;
using DalviTro.Services;
using DalviTro.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        // HttpClient Object created
        static HttpClient client = new HttpClient();

        //MpinMobile value initialised
        public static int mpinMobile=0;
        /// <summary>
        /// Both codes start at zero and are replaced only when CheckMobile reaches its success
        /// branch; btnMPINVerificaiton_Clicked compares the typed values against them.
        /// </summary>
        public static int mpinEmail=0;

        
        // Url Created
        public static string URL = ClassRestHTTP.URL;
        
        // Constructor defined
        public RegistrationPage()
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model, while the handlers
            // below read and write the controls directly.
            BindingContext=new RegistrationViewModel();
        }

        // click event to validate consumer no
        private async void txtConsumerNo_Completed(object sender, System.EventArgs e)
        {
            // The indicator stays visible while the lookup request is pending and is hidden again
            // after whichever branch runs.
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            var HttpSvc = new ClassRestHTTP();
            // The tag selects the server-side check, and the consumer number is trimmed of
            // surrounding whitespace before sending.
            Dictionary<string, string> data = new Dictionary<string, string>()
                                        {
                                            {"tag", "checkConsumerRegistraion"},
                                            {"cno", txtConsumerNo.Text.Trim()},
                                        };
            var response = await HttpSvc.GetConnect(data);
            // Only these two exact reply strings count as errors; any other reply, including a
            // different error text, falls through to JSON parsing.
            if (response == "Consumer No Already Exists..!")
            {
                txtConsumerNo.HasError = true;
                txtConsumerNo.ErrorText = response;
            }
            else if (response == "Invalid Consumer No..!")
            {
                txtConsumerNo.HasError = true;
                txtConsumerNo.ErrorText = response;
            }
            else
            {
               
                // The anonymous object only supplies the shape, so JSON keys must be
                // consumer_name, address1 and address2, for example
                // {"consumer_name":"A","address1":"B","address2":"C"}.
                var definition = new {consumer_name = "",address1="",address2="" };
                var consumer = JsonConvert.DeserializeAnonymousType(response, definition);
                txtConsumerNo.HasError = false;

                txtconsumername.Text = consumer.consumer_name;
                txtAddress1.Text = consumer.address1;
                txtAddress2.Text = consumer.address2;

                // Revealing the remaining fields and switching the button to "Register" makes the
                // next click send codes instead of repeating the lookup.
                frmdetails.IsVisible = true;
                txtemaiiid.IsVisible = true;
                txtpassword.IsVisible = true;
                txtmobilenno.IsVisible = true;
                btnregister.Text = "Register";
            }
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }


        // Event on Rest Button
        void btnReset_Clicked(object sender, System.EventArgs e)
        {
            // Returns the page to the first stage, with the same steps as
            // txtConsumerNo_ClearIconClicked.
            txtConsumerNo.HasError = false;
            frmdetails.IsVisible = false;
            txtconsumername.Text = "";
            txtConsumerNo.Text = "";
            txtAddress1.Text = "";
            txtAddress2.Text = "";
            txtemaiiid.Text = "";
            txtmobilenno.Text = "";
            txtpassword.Text = "";
            // "Proceed" makes btnregister_Clicked perform the consumer lookup again.
            btnregister.Text = "Proceed";
            frmdetails.IsVisible = false;
            txtemaiiid.IsVisible = false;
            txtmobilenno.IsVisible = false;
            txtpassword.IsVisible = false;
        }


        // public method define to validate mobile no
        public async void CheckMobile()
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            var HttpSvc = new ClassRestHTTP();
            // Asks the server whether this mobile number is already registered.
            Dictionary<string, string> data = new Dictionary<string, string>()
                                        {
                                            {"tag", "checkMobile"},
                                             {"mobile", txtmobilenno.Text.Trim()},
                                        };
            var response = await HttpSvc.GetConnect(data);
            // Any reply other than this exact string is treated as the number being available.
            if (response == "Mobile No Already Register..!")
            {
                txtmobilenno.HasError = true;
                txtmobilenno.ErrorText = response;
            }
            else
            {
                // Fresh codes are generated on every call, so only the most recently sent pair can
                // match during verification.
                mpinMobile = RandomNumber();
                using HttpResponseMessage mobileOtpResponse = await client.GetAsync(ClassRestHTTP.Portal + "/genratePDF?tag=OTPAppValidationMobile&otp=" + mpinMobile.ToString() + "&mobile=" + txtmobilenno.Text, HttpCompletionOption.ResponseHeadersRead);

                mpinEmail = RandomNumber();
                using HttpResponseMessage emailOtpResponse = await client.GetAsync(ClassRestHTTP.Portal + "/genratePDF?tag=OTPAppValidationEmail&otp="+ mpinEmail.ToString()+"&emailid="+Uri.EscapeDataString(txtemaiiid.Text), HttpCompletionOption.ResponseHeadersRead);
                // The message and popup follow once both requests complete, whatever status they
                // return, because the responses are only disposed.
                DependencyService.Get<IMessage>().Longtime("OTP Will Be Send To Mobile No & Email Id.");
                // The popup collects both codes, which btnMPINVerificaiton_Clicked then checks.
                popupMpin.IsOpen = true;
                txtmobilenno.HasError = false;
            }
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }


        // Click Event on Register Button
        private async void btnregister_Clicked(object sender, System.EventArgs e)
        {
            // The button's current Text decides whether this click sends codes or looks up the
            // consumer number.
            if (btnregister.Text == "Register")
            {
                // Fields are checked in the order consumer number, mobile, email, password; the
                // first empty one is flagged and the handler stops, and each branch clears the
                // flag left by the field before it.
                if (txtConsumerNo.Text == "" || txtConsumerNo.Text == null)
                {
                    txtConsumerNo.HasError = true;
                    return;
                }
                if (txtmobilenno.Text == "" || txtmobilenno.Text == null)
                {
                    txtmobilenno.HasError = true;
                    txtConsumerNo.HasError = false;
                    return;
                }
                if (txtemaiiid.Text == "" || txtemaiiid.Text == null)
                {
                    txtmobilenno.HasError = false;
                    txtemaiiid.HasError = true;
                    return;
                }
                if (txtpassword.Text == "" || txtpassword.Text == null)
                {
                    txtemaiiid.HasError = false;
                    txtpassword.HasError = true;
                    return;
                }
                txtConsumerNo.HasError = false;
                txtmobilenno.HasError = false;
                txtemaiiid.HasError = false;
                txtpassword.HasError = false;
                // CheckMobile is async void and is not awaited, so this handler returns while the
                // check is still running.
                CheckMobile();
            }
            else if (btnregister.Text == "Proceed")
            {
                activityIndicatior.IsEnabled = true;
                activityIndicatior.IsRunning = true;
                activityIndicatior.IsVisible = true;
                // A lookup happens only at exactly 11 characters, counted before trimming; "
                // 1234567890 " is 12 long, so the indicator turns off with no error shown.
                if (txtConsumerNo.Text != null && txtConsumerNo.Text.Length == 11)
                {
                    var HttpSvc = new ClassRestHTTP();
                    Dictionary<string, string> data = new Dictionary<string, string>()
                                        {
                                            {"tag", "checkConsumerRegistraion"},
                                            {"cno", txtConsumerNo.Text.Trim()},
                                        };
                    // Same lookup and reply handling as txtConsumerNo_Completed.
                    var response = await HttpSvc.GetConnect(data);
                    if (response == "Consumer No Already Exists..!")
                    {
                        txtConsumerNo.HasError = true;
                        txtConsumerNo.ErrorText = response;
                    }
                    else if (response == "Invalid Consumer No..!")
                    {
                        txtConsumerNo.HasError = true;
                        txtConsumerNo.ErrorText = response;
                    }
                    else
                    {
                        var definition = new { consumer_name = "", address1 = "", address2 = "" };
                        var consumer = JsonConvert.DeserializeAnonymousType(response, definition);
                        txtConsumerNo.HasError = false;
                        txtconsumername.Text = consumer.consumer_name;
                        txtAddress1.Text = consumer.address1;
                        txtAddress2.Text = consumer.address2;
                        frmdetails.IsVisible = true;
                        txtemaiiid.IsVisible = true;
                        txtmobilenno.IsVisible = true;
                        txtpassword.IsVisible = true;
                        btnregister.Text = "Register";
                    }
                }
                activityIndicatior.IsEnabled = false;
                activityIndicatior.IsRunning = false;
                activityIndicatior.IsVisible = false;
            }

        }
        


        // Public method define to generate random number
        public int RandomNumber()
        {
            // Four random bytes are read as an unsigned 32-bit value; modulo 8999 gives 0 to 8998,
            // and adding 1000 gives a four-digit code from 1000 to 9998, so a value of 9000
            // becomes 1 and then 1001.
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                random.GetBytes(bytes);
                return 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999);
            }
        }


        // Click Event on Closing Popup
        private void btn_popclosepassword_Clicked(object sender, System.EventArgs e)
        {
            // Closing the popup keeps the stored codes, but pressing Register again runs
            // CheckMobile, which replaces them.
            popupMpin.IsOpen = false;
        }

        private void txtmobilenno_TextChanged(object sender, System.EventArgs e)
        {
           
        }

        /// <summary>
        /// Performs the same full reset to the first stage as btnReset_Clicked.
        /// </summary>
        private void txtConsumerNo_ClearIconClicked(object sender, System.ComponentModel.HandledEventArgs e)
        {
            txtConsumerNo.HasError = false;
            frmdetails.IsVisible = false;
            txtconsumername.Text = "";
            txtConsumerNo.Text = "";
            txtAddress1.Text = "";
            txtAddress2.Text = "";
            txtemaiiid.Text = "";
            txtmobilenno.Text = "";
            txtpassword.Text = "";
            btnregister.Text = "Proceed";
            frmdetails.IsVisible = false;
            txtemaiiid.IsVisible = false;
            txtmobilenno.IsVisible = false;
            txtpassword.IsVisible = false;
        }

        // public method to login after validating
        public async void login()
        {

            // Mobile and password are sent as typed, without the trimming applied in the
            // registration request.
            var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                                {new KeyValuePair<string,string>("tag","login"),
                    new KeyValuePair<string,string>("mobile",txtmobilenno.Text),
                    new KeyValuePair<string,string>("password",txtpassword.Text) }
                                );
            HttpResponseMessage response = await client.PostAsync(URL, content);
            string result = await response.Content.ReadAsStringAsync();

            // This exact reply only hides the indicator and leaves the user on this page.
            if (result == "User not found")
            {
                activityIndicatior.IsEnabled = false;
                activityIndicatior.IsRunning = false;
                activityIndicatior.IsVisible = false;
            }
            else
            {
                // The JSON keys must be mobile, password, consumerNo and emailid; their values are
                // stored in Settings before navigation.
                var definition = new { mobile = "", password = "",consumerNo="",emailid="" };
                var user = JsonConvert.DeserializeAnonymousType(result, definition);
                Settings.Mobileno = user.mobile;
                Settings.Password = user.password;
                Settings.ConsumerNo = user.consumerNo;
                Settings.EmailID = user.emailid;
                // Navigation goes through the dependency-resolved service, targeting the page
                // bound to MainViewModel.
                await DependencyService.Get<INavigationService>().NavigateToAsync<MainViewModel>();
            }
        }



        // Click event on Validate MPIN
        private async void btnMPINVerificaiton_Clicked(object sender, EventArgs e)
        {
            activityIndicatior.IsEnabled = true;
            activityIndicatior.IsRunning = true;
            activityIndicatior.IsVisible = true;
            // The email code is checked first, and the mobile code is only examined once the email
            // code matches; a null Text passes this test, fails TryParse and is flagged.
            if (txtEmailMPIN.Text != "")
            {
                // Parsing is numeric, so "01234" becomes 1234 and matches a stored code of 1234.
                if (int.TryParse(txtEmailMPIN.Text, out int enteredEmailMpin) && enteredEmailMpin == mpinEmail)
                {
                    txtEmailMPIN.HasError = false;
                    // An empty mobile code field ends the handler without flagging an error.
                    if (txtmobileMPIN.Text!="")
                    {
                        if (int.TryParse(txtmobileMPIN.Text, out int enteredMobileMpin) && enteredMobileMpin == mpinMobile)
                        {
                            txtmobileMPIN.HasError = false;
                            var HttpSvc = new ClassRestHTTP();
                            // Name and addresses lose apostrophes and commas, so "O'Neil, Road" is
                            // sent as "ONeil Road"; the other values are only trimmed.
                            Dictionary<string, string> data = new Dictionary<string, string>()
                                        {
                                            {"tag", "NewRegistraion"},
                                            {"cno", txtConsumerNo.Text.Trim()},
                                            { "name",txtconsumername.Text.Trim().Replace("'","").Replace(",","")},
                                            { "mobileno", txtmobilenno.Text.Trim()},
                                            { "emailid", txtemaiiid.Text.Trim()},
                                            { "password", txtpassword.Text.Trim()},
                                            { "address1", txtAddress1.Text.Trim().Replace("'","").Replace(",","")},
                                            { "address2", txtAddress2.Text.Trim().Replace("'","").Replace(",","")},
                                        };
                            var response = await HttpSvc.GetConnect(data);
                            // Only this exact reply closes the popup and logs in with the entered
                            // mobile and password; any other reply is shown as a message and the
                            // popup stays open.
                            if (response== "User Registered")
                            {
                                popupMpin.IsOpen = false;
                                DependencyService.Get<IMessage>().Longtime("User Registraion Successfull.");
                                // login is async void and is not awaited, so the indicator is
                                // hidden below before the login request finishes.
                                login();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().Longtime(response);
                            }
                        }
                        else
                        {
                            txtmobileMPIN.HasError = true;
                            txtmobileMPIN.ErrorText = "Wrong OTP Entered.";
                        }
                    }
                }
                else
                {
                    txtEmailMPIN.HasError = true;
                    txtEmailMPIN.ErrorText = "Wrong OTP Entered.";
                }
            
            }
            // Reached on every path, after the registration request returns when one was made.
            activityIndicatior.IsEnabled = false;
            activityIndicatior.IsRunning = false;
            activityIndicatior.IsVisible = false;
        }
    }
}
