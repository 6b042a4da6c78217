// Stand-in for DevExpress.XamarinForms.Editors (not served by any registry): the error state and look shared by the editors.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/editors", "DevExpress.XamarinForms.Editors")]

namespace DevExpress.XamarinForms.Editors
{
    public abstract class EditBase : View
    {
        /// <summary>
        /// HasError and ErrorText are only stored in this stub; the real editors show ErrorText
        /// beneath the box while HasError is true.
        /// </summary>
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(EditBase), false);
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(EditBase), null);

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        public string LabelText { get; set; }

        [TypeConverter(typeof(FontSizeConverter))]
        public double LabelFontSize { get; set; }

        public Color LabelColor { get; set; }

        public Color TextColor { get; set; }

        public string TextFontFamily { get; set; }

        [TypeConverter(typeof(FontSizeConverter))]
        public double TextFontSize { get; set; }
    }
}
