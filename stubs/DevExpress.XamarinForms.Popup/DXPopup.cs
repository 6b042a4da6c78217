// Stand-in for DevExpress.XamarinForms.Popup (not served by any registry): DXPopup shows its Content while IsOpen.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/popup", "DevExpress.XamarinForms.Popup")]

namespace DevExpress.XamarinForms.Popup
{
    public class DXPopup : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DXPopup), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DXPopup)bindable).IsVisible = (bool)newValue);

        public DXPopup()
        {
            IsVisible = false;
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Stored only: unlike the DevExpress popup, no dimming scrim or shadow is ever drawn.
        /// </summary>
        public bool AllowScrim { get; set; }

        public bool AllowShadow { get; set; }
    }
}
