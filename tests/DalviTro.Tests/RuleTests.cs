/*
 * Drives the app through scripted commands and checks the text it shows when input is wrong, data
 * is missing or the portal stops answering. Each script is a '|'-separated list of "tap", "type",
 * "select", "back" and "menu" commands, which Run from DeviceTest executes. Successive Run calls
 * within one test continue on the same screen. Some rules are checked directly on a page or on the
 * HTTP helper, without a script.
 */
using System.Threading.Tasks;
using DalviTro.Views;
using Xunit;

namespace DalviTro.Tests
{
    // The rules, branches and error paths the pages rest on.
    public class RuleTests : DeviceTest
    {
        /// <summary>
        /// The trailing '|' lets further commands be appended straight after the log-in steps.
        /// </summary>
        const string LogInAsRamesh = "type UserName 9876543210|type Password ramesh@123|tap Log In|";

        /// <summary>
        /// Each case pairs the field text expected on the final screen with a script that ends on a
        /// wrong code. The cases cover registration, password reset, consumer group and the
        /// profile's mobile and email changes, once with "1" and once with "abc".
        /// </summary>
        [Theory]
        [InlineData("Email MPIN : 1 (error: Wrong OTP Entered.)", "tap New Registraion|type txtConsumerNo 24110000305|tap btnregister|type txtmobilenno 9811111111|"
            + "type txtemaiiid kavita@mail.example|type txtpassword kavita@1|tap btnregister|type txtEmailMPIN 1|tap btnMPINVerificaiton")]
        [InlineData("MPIN: 1 (error: Wrong OTP Entered.)", "tap Reset Password|type txtConsumerNo 24110000101|tap btnregister|type txtmpin 1|"
            + "type txtpassword newpass1|type txtpasswordconfirm newpass1|tap btnregister")]
        [InlineData("OTP: 1 (error: Wrong OTP Entered.)", LogInAsRamesh + "tap Consumer Group|type txtconsumerNo 24110000305|tap Proceed To Next Step|tap btnOTP|type txtOTP 1")]
        [InlineData("MPIN : 1 (error: Wrong OTP Entered.)", LogInAsRamesh + "tap Profile|tap btnmobile|type txtmobilenoNew 9811122233|tap btnoptMobile|type txtmpinMobile 1")]
        [InlineData("Email MPIN : abc (error: Wrong OTP Entered.)", "tap New Registraion|type txtConsumerNo 24110000305|tap btnregister|type txtmobilenno 9811111111|"
            + "type txtemaiiid kavita@mail.example|type txtpassword kavita@1|tap btnregister|type txtEmailMPIN abc|tap btnMPINVerificaiton")]
        [InlineData("MPIN: abc (error: Wrong OTP Entered.)", "tap Reset Password|type txtConsumerNo 24110000101|tap btnregister|type txtmpin abc|"
            + "type txtpassword newpass1|type txtpasswordconfirm newpass1|tap btnregister")]
        [InlineData("MPIN : abc (error: Wrong OTP Entered.)", LogInAsRamesh + "tap Profile|tap btnmobile|type txtmobilenoNew 9811122233|tap btnoptMobile|type txtmpinMobile abc")]
        [InlineData("MPIN : abc (error: Wrong OTP Entered.)", LogInAsRamesh + "tap Profile|tap btnemail|type txtemailidnew new@mail.example|tap btnOtpEmail|type txtmpinemail abc")]
        public void WrongOtpIsRefused(string error, string commands)
        {
            var screen = Run(commands.Split('|'));

            // The error must be on the last screen, and no success text may appear anywhere in the
            // run.
            Assert.Contains(error, LastScreen(screen));
            Assert.DoesNotContain("toast: User Registraion", screen);
            Assert.DoesNotContain("Updated Successfully", screen);
        }

        // The portal stops answering: each page says so and the app goes on.
        [Theory]
        [InlineData("", "type UserName 9876543210|type Password ramesh@123|tap Log In|tap Reset Password|type txtConsumerNo 24110000101|tap btnregister")]
        [InlineData(LogInAsRamesh, "tap Meter Reading Scheduled|back|tap No Power ?|back|tap Payment & Billing History|back|tap Consumer Group|back|"
            + "tap Latest Billing Information|back|tap Complaint|back|tap Profile|back|menu|tap Office Details|menu|tap Dashboard")]
        public void PagesReportAPortalThatDoesNotAnswer(string before, string after)
        {
            // before may be "", and LogInAsRamesh ends in '|'; dropping empty entries keeps either
            // from becoming a blank command.
            Run(before.Split('|', System.StringSplitOptions.RemoveEmptyEntries));
            // Blocks until the portal has stopped, so every command in after meets a portal that
            // does not answer.
            Task.Run(() => Portal.StopAsync()).Wait();

            var screen = Run(after.Split('|'));

            // Each page must report the failure with a toast rather than end in a crash.
            Assert.DoesNotContain("crash:", screen);
            Assert.Contains("toast: ", screen);
        }

        [Fact]
        public void RegistrationRefusesRegisteredAndUnknownConsumerNo()
        {
            Run("tap New Registraion");

            // 24110000101 is already registered and 24110000999 is unknown, so each gets its own
            // message.
            Assert.Contains("Consumer No: 24110000101 (error: Consumer No Already Exists..!)", Run("type txtConsumerNo 24110000101", "tap btnregister"));
            Assert.Contains("Consumer No: 24110000999 (error: Invalid Consumer No..!)", Run("type txtConsumerNo 24110000999", "tap btnregister"));
        }

        [Fact]
        public void PayModeLettersAreNamed()
        {
            // getPaymode is called on a page created directly, with no script run.
            var page = new PaymentBillingHistotyPage();

            // Each letter maps to a mode name, except "X", which comes back as "X".
            Assert.Equal(new[] { "BANK", "CASH", "DEMAND DRAFT", "ECS", "INSTA PAY", "REGISTER AND PAY", "CREDIT/DEBIT CARD", "NET BANKING", "MOBILE", "RTGS", "X" },
                System.Array.ConvertAll(new[] { "B", "C", "D", "E", "I", "L", "M", "N", "O", "R", "X" }, page.getPaymode));
        }

        [Fact]
        public void LatestBillingHidesZeroReadings()
        {
            LogIn();

            // Account 3 has zero present and past readings, so both rows are left out while Total
            // Consumption still shows 1125.
            var screen = Run("select txtAccount 3", "tap Latest Billing Information");

            Assert.Contains("24110000103", screen);
            Assert.DoesNotContain("Present Reading", screen);
            Assert.DoesNotContain("Past Reading", screen);
            Assert.Contains("Total Consumption\n1125", screen);
        }

        [Fact]
        public void PowerOutageWithNoneInTheSubdivisionShowsEmptyLists()
        {
            // This user's subdivision has no outages.
            LogIn("9823456780", "anil@123");

            var screen = Run("tap Power Outage Information");

            Assert.Contains("EMERGENCY ONGOING OUTAGE", screen);
            // Neither a numbered entry nor a toast may appear, so an empty list is not treated as
            // an error.
            Assert.DoesNotContain("1. ", screen);
            Assert.DoesNotContain("toast:", screen);
        }

        [Fact]
        public void MakeWebRequestGetGivesTheErrorsMessage()
        {
            // Nothing listens on port 1 of the loopback address, so the request fails and the
            // method returns the error's message.
            Assert.StartsWith("Connection refused", new HttpRequestUrl.HttpRequestUrlClass().MakeWebRequestGET("http://127.0.0.1:1/"));
        }
    }
}
