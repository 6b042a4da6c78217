// Stand-in for DevExpress.XamarinForms.Editors (not served by any registry): ComboBoxEdit, its selection kept in step through ValueMember.
using System;
using System.Collections;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Editors
{
    public abstract class ItemsEditBase : EditBase
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsEditBase), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ItemsEditBase)bindable).OnItemsSourceChanged());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        protected virtual void OnItemsSourceChanged()
        {
        }
    }

    public class ComboBoxEdit : ItemsEditBase
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ComboBoxEdit)bindable).OnSelectedItemChanged(oldValue, newValue));
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ComboBoxEdit)bindable).OnSelectedValueChanged(newValue));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ComboBoxEdit), -1, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ComboBoxEdit)bindable).OnSelectedIndexChanged((int)newValue));

        bool syncing;

        /// <summary>
        /// Only stored in this stub, unlike the real ComboBoxEdit, which shows this property of
        /// each item as its text; the selection sync below reads ValueMember only.
        /// </summary>
        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        /// <summary>
        /// The drop-down icon and item font settings are only stored, since this stub has no
        /// drop-down list to apply them to.
        /// </summary>
        public Color DropDownIconColor { get; set; }

        [TypeConverter(typeof(FontSizeConverter))]
        public double DropDownItemFontSize { get; set; }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public event EventHandler SelectionChanged;

        protected override void OnItemsSourceChanged()
        {
            var item = FindByValue(SelectedValue);
            Select(SelectedItem, item, SelectedValue, IndexOf(item));
        }

        void OnSelectedItemChanged(object oldItem, object item)
        {
            if (!syncing)
                Select(oldItem, item, Member(item, ValueMember), IndexOf(item));
        }

        void OnSelectedValueChanged(object value)
        {
            if (syncing)
                return;
            var item = FindByValue(value);
            Select(SelectedItem, item, value, IndexOf(item));
        }

        void OnSelectedIndexChanged(int index)
        {
            if (syncing)
                return;
            var item = ItemAt(index);
            Select(SelectedItem, item, Member(item, ValueMember), item == null ? -1 : index);
        }

        void Select(object oldItem, object item, object value, int index)
        {
            syncing = true;
            SelectedItem = item;
            SelectedValue = value;
            SelectedIndex = index;
            syncing = false;
            if (!Equals(oldItem, item))
                SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        static object Member(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
                return item;
            return item.GetType().GetProperty(member)?.GetValue(item);
        }

        object FindByValue(object value)
        {
            if (value == null || ItemsSource == null)
                return null;
            foreach (var item in ItemsSource)
                if (Equals(Member(item, ValueMember), value))
                    return item;
            return null;
        }

        int IndexOf(object item)
        {
            var index = 0;
            if (item != null && ItemsSource != null)
                foreach (var x in ItemsSource)
                {
                    if (Equals(x, item))
                        return index;
                    index++;
                }
            return -1;
        }

        object ItemAt(int index)
        {
            if (index >= 0 && ItemsSource != null)
                foreach (var x in ItemsSource)
                    if (index-- == 0)
                        return x;
            return null;
        }
    }
}
