/*
 * Backs the profile screen: on construction it loads the current consumer's details from the REST
 * service into the form, and three popups let the user change the mobile number, email or
 * password. Mobile and email changes run in two steps. An OTP button generates a four-digit code,
 * sends it to the new address through the portal URL and remembers which address it went to.
 * Typing the matching code reveals the proceed button, which posts the update and pops the page.
 * Both flows share the static mpin, so the latest code requested is the only one accepted. The
 * password change posts directly, then clears the stored login settings and opens the login page.
 */
using DevExpress.XamarinForms.Editors;
using DalviTro.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Last OTP generated by either flow; being static, it is shared by every ProfilePage
        /// instance and outlives the page.
        /// </summary>
        public static int mpin;
        /// <summary>
        /// Address each OTP was sent to, checked by the proceed handlers against the current
        /// contents of the input box.
        /// </summary>
        string otpMobile, otpEmail;
        /// <summary>
        /// One HttpClient for all instances, used only for the OTP send requests.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        public ProfilePage()
        {
            InitializeComponent();
            this.BindingContext = new ViewModels.ProfileViewModel();
            getProfile();
        }
        /// <summary>
        /// Fetches the profile with tag getProfile for Settings.ConsumerNo and copies it into the
        /// form. The anonymous template fixes the JSON property names it reads, including
        /// consuerName. Any failure, from the request or from parsing, is caught and reported with
        /// one toast, and the fields keep whatever they held before.
        /// </summary>
        public async void getProfile()
        {
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> parameters = new Dictionary<string, string>() { { "tag", "getProfile" }, { "cno", Settings.ConsumerNo }, };
            try
            {
                var jsonData = await restHTTPClass.GetConnect(parameters);
                var definition = new { consumerNo = "", consuerName = "", mobile = "", emailid = "", address1 = "", address2 = "" };

                var ProfileDetails = JsonConvert.DeserializeAnonymousType(jsonData, definition);
                txtconsumerno.Text = ProfileDetails.consumerNo;
                txtname.Text = ProfileDetails.consuerName;
                lblmobile.Text = ProfileDetails.mobile;
                txtemailid.Text = ProfileDetails.emailid;
                // Both address lines are joined with a single space, so an empty second line
                // leaves a trailing space.
                txtaddress.Text = ProfileDetails.address1 + " " + ProfileDetails.address2;
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Profile.");
            }
        }
        private void btnmobile_Clicked(object sender, EventArgs e)
        {
            PopupMobile.IsOpen = true;
        }

        private void btn_popclose_Clicked(object sender, EventArgs e)
        {
            PopupMobile.IsOpen = false;
        }

        private void btn_popcloseEmail_Clicked(object sender, EventArgs e)
        {
            PopupEmail.IsOpen = false;
        }

        private void btnemail_Clicked(object sender, EventArgs e)
        {
            PopupEmail.IsOpen = true;
        }

        private void btnpassowrd_Clicked(object sender, EventArgs e)
        {
            PopupPassword.IsOpen = true;
        }

        private void btn_popclosepassword_Clicked(object sender, EventArgs e)
        {
            PopupPassword.IsOpen = false;
        }

        /// <summary>
        /// Draws four bytes from the cryptographic generator and reduces the unsigned value modulo
        /// 8999, giving 1000 to 9998. For example, a raw value of 9000 gives 1000 + 1 = 1001.
        /// </summary>
        public int RandomNumber()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                return 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999);
            }
        }
        private async void btnoptMobile_Clicked(object sender, EventArgs e)
        {
            // Null and empty both count as missing; whitespace-only text passes.
            if (txtmobilenoNew.Text == null || txtmobilenoNew.Text == "")
            {
                txtmobilenoNew.HasError = true;
                txtmobilenoNew.ErrorText = "Please Enter New Mobile No";
            }
            else
            {
                txtmobilenoNew.HasError = false;
                txtmpinMobile.IsVisible = true;
                // Overwrites any code from an earlier mobile or email request, so only the newest
                // code validates.
                mpin = RandomNumber();
                // The code and the number travel as query parameters, with the number appended
                // exactly as typed.
                string baseUri = ClassRestHTTP.Portal + "/genratePDF?tag=OTPAppValidationMobile&otp=" + mpin.ToString() + "&mobile=" + txtmobilenoNew.Text;
                otpMobile = txtmobilenoNew.Text;
                // Only the response headers are awaited and the body is never read; disposing the
                // response releases the connection. The toast below appears once the headers
                // arrive, whatever the status code.
                using var response = await client.GetAsync(baseUri, HttpCompletionOption.ResponseHeadersRead);
                DependencyService.Get<IMessage>().Longtime("OTP Will Be Send To Your New Mobile No.");
            }
        }

        private async void btnmobileProceed_Clicked(object sender, EventArgs e)
        {
            // Rejects the update when the number box no longer holds otpMobile, the number the
            // code was sent to.
            if (txtmobilenoNew.Text != otpMobile)
            {
                txtmpinMobile.HasError = true;
                txtmpinMobile.ErrorText = "Wrong OTP Entered.";
                return;
            }
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> parameters = new Dictionary<string, string>() { { "tag", "UpdateMobile" }, { "cno", Settings.ConsumerNo }, { "mobile", txtmobilenoNew.Text }, };
            // The server's reply text is shown verbatim as the toast.
            var jsonData = await restHTTPClass.GetConnect(parameters);
            DependencyService.Get<IMessage>().Longtime(jsonData);
            PopupMobile.IsOpen = false;
            await Navigation.PopAsync();
        }

        private void txtmpinMobile_TextChanged(object sender, EventArgs e)
        {
            // An empty box is ignored, leaving the previous error and button state unchanged.
            // Non-numeric text fails TryParse and is treated like a wrong code.
            if (txtmpinMobile.Text != "")
            {
                if (int.TryParse(txtmpinMobile.Text, out int enteredMpin) && enteredMpin == mpin)
                {
                    txtmpinMobile.HasError = false;
                    btnmobileProceed.IsVisible = true;
                }
                else
                {
                    txtmpinMobile.HasError = true;
                    btnmobileProceed.IsVisible = false;
                    txtmpinMobile.ErrorText = "Wrong OTP Entered.";
                }
            }
        }
        private async void btnOtpEmail_Clicked(object sender, EventArgs e)
        {
            if (txtemailidnew.Text == null || txtemailidnew.Text == "")
            {
                txtemailidnew.HasError = true;
                txtemailidnew.ErrorText = "Please Enter New Email Id";
            }
            else
            {
                txtemailidnew.HasError = false;
                txtmpinemail.IsVisible = true;
                mpin = RandomNumber();
                // The email is escaped with Uri.EscapeDataString so characters such as @ or +
                // reach the server intact as one parameter value.
                string baseUri = ClassRestHTTP.Portal + "/genratePDF?tag=OTPAppValidationEmail&otp=" + mpin.ToString() + "&emailid=" + Uri.EscapeDataString(txtemailidnew.Text);
                otpEmail = txtemailidnew.Text;
                using var response = await client.GetAsync(baseUri, HttpCompletionOption.ResponseHeadersRead);
                DependencyService.Get<IMessage>().Longtime("OTP Will Be Send To Your New Email Id.");
            }
        }

        private void txtmpinemail_TextChanged(object sender, EventArgs e)
        {
            // Same check as the mobile handler, compared against the same shared mpin.
            if (txtmpinemail.Text != "")
            {
                if (int.TryParse(txtmpinemail.Text, out int enteredMpin) && enteredMpin == mpin)
                {
                    txtmpinemail.HasError = false;
                    btnProceedEmail.IsVisible = true;
                }
                else
                {
                    txtmpinemail.HasError = true;
                    txtmpinemail.ErrorText = "Wrong OTP Entered.";
                    btnProceedEmail.IsVisible = false;
                }
            }
        }

        private async void btnProceedEmail_Clicked(object sender, EventArgs e)
        {
            // Rejects the update when the email box no longer holds otpEmail, the address the code
            // was sent to.
            if (txtemailidnew.Text != otpEmail)
            {
                txtmpinemail.HasError = true;
                txtmpinemail.ErrorText = "Wrong OTP Entered.";
                return;
            }
            ClassRestHTTP restHTTPClass = new ClassRestHTTP();
            Dictionary<string, string> parameters = new Dictionary<string, string>() { { "tag", "UpdateEmail" }, { "cno", Settings.ConsumerNo }, { "email", txtemailidnew.Text }, };
            // As in the mobile flow, the server's reply text becomes the toast before the popup
            // closes and the page is popped.
            var jsonData = await restHTTPClass.GetConnect(parameters);
            DependencyService.Get<IMessage>().Longtime(jsonData);
            PopupEmail.IsOpen = false;
            await Navigation.PopAsync();
        }

        private async void btnchangePassowrd_Clicked(object sender, EventArgs e)
        {
            // Checks run in order: new password, then confirmation, then equality, so only the
            // first failing rule is flagged.
            if (txtnewPassowrd.Text == null || txtnewPassowrd.Text == "")
            {
                txtnewPassowrd.HasError = true;
                txtnewPassowrd.ErrorText = "Please Enter New Passowrd.";
            }
            else if (txtconfirmpassowd.Text == null || txtconfirmpassowd.Text == "")
            {
                txtconfirmpassowd.HasError = true;
                txtconfirmpassowd.ErrorText = "Please Enter New Passowrd.";
            }
            else
            {
                txtconfirmpassowd.HasError = false;
                txtnewPassowrd.HasError = false;
                if (txtnewPassowrd.Text == txtconfirmpassowd.Text)
                {
                    txtconfirmpassowd.HasError = false;
                    txtnewPassowrd.HasError = false;
                    ClassRestHTTP restHTTPClass = new ClassRestHTTP();
                    // Beyond being non-empty and matching, the password goes through no further
                    // check before it is sent.
                    Dictionary<string, string> parameters = new Dictionary<string, string>() { { "tag", "UpdatePassword" }, { "cno", Settings.ConsumerNo }, { "password", txtnewPassowrd.Text }, };
                    var jsonData = await restHTTPClass.GetConnect(parameters);
                    DependencyService.Get<IMessage>().Longtime(jsonData);
                    PopupPassword.IsOpen = false;
                    // Clearing the stored credentials forces a fresh login with the new password.
                    // LoginPage is pushed on top of the current navigation stack rather than
                    // replacing it.
                    Settings.Mobileno = "";
                    Settings.Password = "";
                    Settings.ConsumerNo = "";
                    Settings.SelectedConsumerNo = "";
                    Settings.EmailID = "";
                    await Navigation.PushAsync(new LoginPage());
                }
                else
                {
                    // On a mismatch both fields are flagged and nothing is sent.
                    txtconfirmpassowd.HasError = true;
                    txtnewPassowrd.HasError = true;
                    DependencyService.Get<IMessage>().Longtime("Password not matching");
                }
            }
        }
    }
}
