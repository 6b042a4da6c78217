// Stand-in for DevExpress.XamarinForms.CollectionView (not served by any registry): DXCollectionView with pull to refresh.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.CollectionView
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    public class DXCollectionView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DXCollectionView), null);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(DXCollectionView), false, BindingMode.TwoWay);
        public static readonly BindableProperty PullToRefreshCommandProperty = BindableProperty.Create(nameof(PullToRefreshCommand), typeof(ICommand), typeof(DXCollectionView), null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public ICommand PullToRefreshCommand
        {
            get { return (ICommand)GetValue(PullToRefreshCommandProperty); }
            set { SetValue(PullToRefreshCommandProperty, value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public bool IsPullToRefreshEnabled { get; set; }

        /// <summary>
        /// The real view starts a refresh when the user pulls the list down; in this stub only a
        /// call to this method sets IsRefreshing and runs the command.
        /// </summary>
        public void PullToRefresh()
        {
            if (!IsPullToRefreshEnabled)
                return;
            IsRefreshing = true;
            if (PullToRefreshCommand != null && PullToRefreshCommand.CanExecute(null))
                PullToRefreshCommand.Execute(null);
        }
    }
}
