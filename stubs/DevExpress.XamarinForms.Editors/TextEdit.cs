// Stand-in for DevExpress.XamarinForms.Editors (not served by any registry): TextEdit and PasswordEdit.
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Editors
{
    public enum IconVisibility
    {
        Auto,
        Always,
        Never
    }

    public abstract class TextEditBase : EditBase
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEditBase), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TextEditBase)bindable).TextChanged?.Invoke(bindable, EventArgs.Empty));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string PlaceholderText { get; set; }

        public string Prefix { get; set; }

        public Keyboard Keyboard { get; set; } = Keyboard.Default;

        public IconVisibility ClearIconVisibility { get; set; }

        public event EventHandler TextChanged;

        public event EventHandler Completed;

        public event EventHandler<System.ComponentModel.HandledEventArgs> ClearIconClicked;

        /// <summary>
        /// The real editor raises Completed when the user presses return; this stub raises it only
        /// through this call.
        /// </summary>
        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }

        public void SendClearIconClicked()
        {
            var args = new System.ComponentModel.HandledEventArgs();
            ClearIconClicked?.Invoke(this, args);
            if (!args.Handled)
                Text = string.Empty;
        }
    }

    public class TextEdit : TextEditBase
    {
    }

    /// <summary>
    /// Identical to TextEdit in this stub, while the real PasswordEdit hides the typed characters.
    /// </summary>
    public class PasswordEdit : TextEditBase
    {
    }
}
