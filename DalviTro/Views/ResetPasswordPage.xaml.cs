/*
 * Resets a consumer's password in two steps, using the button's text to track which step is
 * active. On "Proceed", it looks up the consumer's profile and creates a four-digit code. It asks
 * the portal to send that code to the profile's email and mobile, then switches the button to
 * "Register" and shows the code and password fields. On "Register", it checks the entered code and
 * consumer number against what the first step stored, then posts the new password. On the exact
 * success reply it navigates to login.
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
    public partial class ResetPasswordPage : ContentPage
    {
        /// <summary>
        /// Static, so every instance of this page shares it; it holds the code from the last
        /// completed "Proceed" step.
        /// </summary>
        public static Int32 mpin;
        /// <summary>
        /// Consumer number the code was sent for; "Register" requires the field to still match it.
        /// </summary>
        string otpConsumerNo;
        /// <summary>
        /// One client, shared across page instances, for the portal's code-sending request.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        public ResetPasswordPage()
        {
            InitializeComponent();

            BindingContext = new ResetPasswordViewModel();
        }


        /// <summary>
        /// Returns 1000 plus a value from 0 to 8998, so results fall in 1000..9998 and always have
        /// four digits.
        /// </summary>
        public int RandomNumber()
        {
            using (var generator = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                generator.GetBytes(bytes);
                // Example: random uint 9000 gives 9000 % 8999 = 1, so the result is 1001.
                return 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999);
            }
        }

        private async void btnregister_Clicked(object sender, EventArgs e)
        {

            // The button text selects the step, so these literals must match the text set below.
            if (btnregister.Text == "Proceed")
            {
                if (txtConsumerNo.Text == "" || txtConsumerNo.Text == null)
                {
                    txtConsumerNo.HasError = true;
                    return;
                }
                // The spinner is shown here and hidden after the try block, whether it succeeded
                // or a caught exception occurred.
                activityIndicatior.IsEnabled = true;
                activityIndicatior.IsRunning = true;
                activityIndicatior.IsVisible = true;
                ClassRestHTTP restHTTPClass = new ClassRestHTTP();
                Dictionary<string, string> form = new Dictionary<string, string>();
                form.Add("tag", "getProfile");
                form.Add("cno", txtConsumerNo.Text);
                try
                {
                    string responseString = await restHTTPClass.GetConnect(form);
                    // Exact string match; any other reply is treated as profile JSON.
                    if (responseString == "User not found")
                    {
                        txtConsumerNo.HasError = true;
                        txtConsumerNo.ErrorText = "You are not register user.";
                    }
                    else
                    {
                        txtConsumerNo.HasError = false;
                        mpin = RandomNumber();
                        // Anonymous template that tells DeserializeAnonymousType which properties
                        // to read, all as strings.
                        var definition = new { name = "", cno = "", address = "", emailid = "", mobile = "" };
                        var profile = JsonConvert.DeserializeAnonymousType(responseString, definition);
                        // The email is escaped and a missing email becomes empty; the mobile is
                        // appended unescaped.
                        var stringUrl = ClassRestHTTP.Portal + "/genratePDF?tag=OTPAppValidation&otp=" + mpin.ToString() + "&emailid=" + Uri.EscapeDataString(profile.emailid ?? "") + "&mobile=" + profile.mobile;
                        using var otpResponse = await client.GetAsync(stringUrl, HttpCompletionOption.ResponseHeadersRead);
                        // A non-success status throws into the catch, so the page stays on the
                        // "Proceed" step.
                        otpResponse.EnsureSuccessStatusCode();
                        // Recorded only after the send request succeeded.
                        otpConsumerNo = txtConsumerNo.Text;
                        DependencyService.Get<IMessage>().Longtime("OTP Will Be Send To Registered Mobile & Email Id.");                    
                        btnregister.Text = "Register";
                        txtmpin.IsVisible =true;
                        txtpassword.IsVisible = true;
                        txtpasswordconfirm.IsVisible = true;
                    }
                }
                catch
                {
                    // Any failure in the lookup, JSON parse or send ends up here.
                    DependencyService.Get<IMessage>().Longtime("Something Worng Please Try Again Later..!");
                }
                activityIndicatior.IsEnabled = false;
                activityIndicatior.IsRunning = false;
                activityIndicatior.IsVisible = false;
            }
            else if (btnregister.Text == "Register")
            {
                // Only the first empty field is flagged before returning.
                if (txtmpin.Text == "" || txtmpin.Text == null)
                {
                    txtmpin.HasError = true;
                    return;
                }
                else if (txtpassword.Text == "" || txtpassword.Text == null)
                {
                    txtpassword.HasError = true;
                    return;
                }
                else if (txtpasswordconfirm.Text == "" || txtpasswordconfirm.Text == null)
                {
                    txtpasswordconfirm.HasError = true;
                    return;
                }
                // Example: stored 4821, typed "4821", same consumer number: this passes. A
                // non-numeric entry fails TryParse and shows the wrong-code error.
                if (int.TryParse(txtmpin.Text, out int enteredMpin) && enteredMpin == mpin && txtConsumerNo.Text == otpConsumerNo)
                {
                    txtmpin.HasError = false;
                    if (txtpassword.Text == txtpasswordconfirm.Text)
                    {
                        ClassRestHTTP restHTTPClass = new ClassRestHTTP();
                        Dictionary<string, string> form = new Dictionary<string, string>();
                        form.Add("tag", "UpdatePassword");
                        form.Add("cno", txtConsumerNo.Text);
                        form.Add("password", txtpassword.Text);
                        string responseString = await restHTTPClass.GetConnect(form);
                        // Only this exact reply navigates; any other reply is just shown as a
                        // toast.
                        if (responseString == "Password Updated Successfully")
                        {
                            await DependencyService.Get<INavigationService>().NavigateToAsync<LoginViewModel>();
                            
                            DependencyService.Get<IMessage>().Longtime(responseString);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().Longtime(responseString);
                        }
                    }
                    else
                    {
                        // A mismatch flags both password fields.
                        txtpassword.HasError = true;
                        txtpasswordconfirm.HasError = true;
                    }
                }
                else
                {
                    txtmpin.HasError = true;
                    txtmpin.ErrorText = "Wrong OTP Entered.";
                }
            }

        }
    }
}
