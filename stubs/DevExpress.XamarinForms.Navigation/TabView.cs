// Stand-in for DevExpress.XamarinForms.Navigation (not served by any registry): TabView shows the content of the selected TabViewItem.
using System.Collections.Generic;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/navigation", "DevExpress.XamarinForms.Navigation")]

namespace DevExpress.XamarinForms.Navigation
{
    public class TabViewItem : ContentView
    {
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabViewItem), null);

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }
    }

    [ContentProperty("Items")]
    public class TabView : Layout<TabViewItem>
    {
        public static readonly BindableProperty SelectedItemIndexProperty = BindableProperty.Create(nameof(SelectedItemIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TabView)bindable).ShowSelected());

        public IList<TabViewItem> Items
        {
            get { return Children; }
        }

        public int SelectedItemIndex
        {
            get { return (int)GetValue(SelectedItemIndexProperty); }
            set { SetValue(SelectedItemIndexProperty, value); }
        }

        public GridLength ItemHeaderWidth { get; set; }

        protected override void OnAdded(TabViewItem view)
        {
            base.OnAdded(view);
            ShowSelected();
        }

        protected override void OnRemoved(TabViewItem view)
        {
            base.OnRemoved(view);
            ShowSelected();
        }

        /// <summary>
        /// Every visible item fills the whole area with no header strip, so HeaderText and
        /// ItemHeaderWidth go unused here; the real TabView shows a header for each item.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (var item in Children)
                if (item.IsVisible)
                    LayoutChildIntoBoundingRegion(item, new Rectangle(x, y, width, height));
        }

        void ShowSelected()
        {
            for (var i = 0; i < Children.Count; i++)
                Children[i].IsVisible = i == SelectedItemIndex;
        }
    }
}
