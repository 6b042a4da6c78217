/*
 * View models that only carry a title, one per page. Each constructor sets Title through
 * BaseViewModel, so a page bound to it shows that text. MainViewModel, LoginViewModel,
 * RegistrationViewModel and ResetPasswordViewModel also serve as the type arguments
 * NavigationService matches when it picks a page.
 */
namespace DalviTro.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        /// <summary>
        /// Binding context of the dashboard page, whose title is bound to Title and so shows this
        /// text.
        /// </summary>
        public AboutViewModel() { Title = "Dashboard"; }
    }

    /// <summary>
    /// As a navigation key, it resets the root to a new login page inside a navigation stack.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel() { Title = "Login"; }
    }

    /// <summary>
    /// As a navigation key, it replaces the root with a MainPage that has no NavigationPage around
    /// it.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        public MainViewModel() { Title = "DalviTro"; }
    }

    /// <summary>
    /// As a navigation key, it pushes a registration page instead of replacing the root.
    /// </summary>
    public class RegistrationViewModel : BaseViewModel
    {
        public RegistrationViewModel() { Title = "New Registration"; }
    }

    public class ResetPasswordViewModel : BaseViewModel
    {
        public ResetPasswordViewModel() { Title = "Reset Password"; }
    }

    public class LatestBillingViewModel : BaseViewModel
    {
        public LatestBillingViewModel() { Title = "Latest Billing Information"; }
    }

    public class PaymentBillingHistotyViewModel : BaseViewModel
    {
        public PaymentBillingHistotyViewModel() { Title = "Payment & Billing History"; }
    }

    public class ConsumerGroupViewModel : BaseViewModel
    {
        public ConsumerGroupViewModel() { Title = "Consumer Group"; }
    }

    public class ProfileViewModel : BaseViewModel
    {
        public ProfileViewModel() { Title = "Profile"; }
    }

    public class NoPowerViewModel : BaseViewModel
    {
        public NoPowerViewModel() { Title = "No Power / Low Voltage"; }
    }

    public class PowerOutageViewModel : BaseViewModel
    {
        public PowerOutageViewModel() { Title = "Power Outage Information"; }
    }

    public class MeterRrdSchViewModel : BaseViewModel
    {
        public MeterRrdSchViewModel() { Title = "Meter Reading Schedule"; }
    }

    public class ContctUsViewModel : BaseViewModel
    {
        public ContctUsViewModel() { Title = "Contact Us"; }
    }

    public class ScanViewModel : BaseViewModel
    {
        public ScanViewModel() { Title = "Scan & Pay"; }
    }

    public class PrivacyPolicyViewModel : BaseViewModel
    {
        public PrivacyPolicyViewModel() { Title = "Privacy Policy"; }
    }
}
