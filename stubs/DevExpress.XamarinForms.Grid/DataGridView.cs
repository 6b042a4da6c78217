// Stand-in for DevExpress.XamarinForms.Grid (not served by any registry): the Forms DataGridView with what the app's
// dashboard and 001's ModelFactory use; rows are the ItemsSource items, cells their properties read by name.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.XamarinForms.DataGrid.Internal;
using Xamarin.Forms;

namespace DevExpress.Data
{
    public enum AutoFilterCondition
    {
        Default,
        Like,
        Equals,
        Contains,
        StartsWith
    }
}

namespace DevExpress.XamarinForms.DataGrid.Internal
{
    public interface ICellDataProvider
    {
        int RowCount { get; }
        object GetCellValue(int rowHandle, string fieldName);
    }
}

namespace DevExpress.XamarinForms.DataGrid
{
    [System.Flags]
    public enum FullSwipeMode
    {
        None = 0,
        Start = 1,
        End = 2,
        Both = Start | End
    }

    public class AdvancedColumnLayout
    {
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    }

    /// <summary>
    /// Rows are read straight from ItemsSource in source order; column SortOrder and auto-filter
    /// values are stored but never applied, unlike the real grid, which sorts and filters rows by
    /// them.
    /// </summary>
    public class DataGridView : View, ICellDataProvider
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DataGridView));
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(DataGridView), false, BindingMode.TwoWay);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public IReadOnlyList<GridColumn> VisibleColumns => Columns.Where(c => c.IsVisible).ToList();
        public AdvancedColumnLayout AdvancedColumnLayout { get; set; }
        public FullSwipeMode FullSwipeMode { get; set; }
        public DataTemplate GroupRowTemplate { get; set; }
        public DataTemplate GroupSummaryTemplate { get; set; }
        public int SelectedRowHandle { get; set; } = -1;

        public CellStyle CellStyle { get; set; }
        public ColumnHeaderStyle ColumnHeaderStyle { get; set; }
        public TotalSummaryStyle TotalSummaryStyle { get; set; }
        public GroupRowStyle GroupRowStyle { get; set; }
        public Thickness BorderThickness { get; set; } = new Thickness(1);
        public Color BorderColor { get; set; } = Color.LightGray;
        public Color IndicatorColor { get; set; } = Color.FromHex("#2196F3");
        public Color RowDragPreviewShadowColor { get; set; } = Color.FromRgba(0, 0, 0, 0.3);
        public double RowHeight { get; set; } = 40;
        public double GroupRowHeight { get; set; } = 40;
        public bool IsColumnHeaderVisible { get; set; } = true;
        public double ColumnHeaderHeight { get; set; } = 48;
        public bool IsTotalSummaryVisible { get; set; }
        public double TotalSummaryHeight { get; set; } = 40;
        public bool ShowAutoFilterRow { get; set; }
        public double AutoFilterRowHeight { get; set; } = 48;
        public bool ShowFilterIcon { get; set; }
        public bool ReduceHeightToContent { get; set; }
        public bool ShouldRaiseCustomCellStyle { get; set; }
        public bool IsLoadMoreEnabled { get; set; }
        public bool IsPullToRefreshEnabled { get; set; }
        public bool AllowCascadeUpdate { get; set; } = true;
        public bool AllowCascadeTreeCreation { get; set; } = true;
        public bool AllowVirtualHorizontalScrolling { get; set; }
        public bool IsVerticalScrollBarVisible { get; set; }
        public bool IsHorizontalScrollBarVisible { get; set; }

        public int RowCount => ItemsSource == null ? 0 : ItemsSource is ICollection collection ? collection.Count : ItemsSource.Cast<object>().Count();

        public object GetItem(int rowHandle) => ItemsSource is IList list ? list[rowHandle] : ItemsSource.Cast<object>().ElementAt(rowHandle);

        public object GetCellValue(int rowHandle, string fieldName)
        {
            var item = GetItem(rowHandle);
            return TypeDescriptor.GetProperties(item)[fieldName]?.GetValue(item);
        }

        /// <summary>
        /// Gives back any in-range handle unchanged because rows keep ItemsSource order here; in
        /// the real grid, sorting, grouping and filtering can make the visible index differ from
        /// the handle.
        /// </summary>
        public int GetVisibleIndexByRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? rowHandle : -1;

        public CellStyle GetActualCellStyle() => CellStyle ?? new CellStyle();

        public CellStyle GetActualCellStyle(int rowHandle) => GetActualCellStyle();

        public TotalSummaryStyle GetActualTotalSummaryStyle() => TotalSummaryStyle ?? new TotalSummaryStyle();

        public GroupRowStyle GetActualGroupRowStyle() => GroupRowStyle ?? new GroupRowStyle();

        public ColumnHeaderStyle GetActualHeaderStyle(GridColumn column)
        {
            var style = ColumnHeaderStyle ?? new ColumnHeaderStyle();
            return new ColumnHeaderStyle
            {
                BackgroundColor = style.BackgroundColor,
                BorderColor = style.BorderColor,
                FontAttributes = column.HeaderFontAttributes ?? style.FontAttributes,
                FontColor = style.FontColor,
                FontFamily = column.HeaderFontFamily ?? style.FontFamily,
                FontSize = column.HeaderFontSize ?? style.FontSize,
                HorizontalLineThickness = style.HorizontalLineThickness
            };
        }
    }
}
