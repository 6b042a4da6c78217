// Stand-in for DevExpress.XamarinAndroid.Grid (not served by any registry): the native Android grid, which keeps the
// model and settings it is given (no drawing here).
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Com.Devexpress.Dxgrid.Models;
using Com.Devexpress.Dxgrid.Models.Columns;
using DevExpress.XamarinAndroid.Grid;

namespace DevExpress.XamarinAndroid.Grid
{
    public interface IGridDataProvider
    {
        int RowCount { get; }
        object GetCellValue(int rowIndex, string fieldName);
    }

    public interface IGridAction
    {
    }

    public interface IViewProvider
    {
    }

    public interface IEditViewProvider
    {
    }

    public interface ICustomAppearanceProvider
    {
    }

    public interface IPickerDataProvider
    {
    }

    public class GridLength
    {
        public GridLength(double value, int min, int max, bool isStar, bool isAuto = false)
        {
            Value = value;
            Min = min;
            Max = max;
            IsStar = isStar;
            IsAuto = isAuto;
        }

        public double Value { get; }
        public int Min { get; }
        public int Max { get; }
        public bool IsStar { get; }
        public bool IsAuto { get; }
    }

    public class GridControlModel
    {
        public GridControlModel(IGridDataProvider dataProvider, IReadOnlyList<GridColumnModel> columns, IReadOnlyList<SwipeButtonModel> swipeButtons,
            CellAppearanceBase totalSummaryAppearance, AppearanceBase groupRowAppearance)
        {
            DataProvider = dataProvider;
            Columns = columns;
            SwipeButtons = swipeButtons;
            TotalSummaryAppearance = totalSummaryAppearance;
            GroupRowAppearance = groupRowAppearance;
        }

        public IGridDataProvider DataProvider { get; }
        public IReadOnlyList<GridColumnModel> Columns { get; }
        public IReadOnlyList<SwipeButtonModel> SwipeButtons { get; }
        public CellAppearanceBase TotalSummaryAppearance { get; }
        public AppearanceBase GroupRowAppearance { get; }
        public GridLength[] RowDefinitions { get; private set; }
        public GridLength[] ColumnDefinitions { get; private set; }

        public Rect BorderThickness { get; set; }
        public int BorderColor { get; set; }
        public int IndicatorColor { get; set; }
        public int RowDragPreviewShadowColor { get; set; }
        public int RowHeight { get; set; }
        public int GroupRowHeight { get; set; }
        public bool IsGridHeaderVisible { get; set; }
        public int GridHeaderHeight { get; set; }
        public bool IsGridFooterVisible { get; set; }
        public int GridFooterHeight { get; set; }
        public bool IsLoadMoreEnabled { get; set; }
        public bool IsPullToRefreshEnabled { get; set; }
        public bool IsCascadeUpdateEnabled { get; set; }
        public bool IsCascadeTreeCreationEnabled { get; set; }
        public bool IsHorizontalVirtualizationEnabled { get; set; }
        public bool AllowStartFullSwipe { get; set; }
        public bool AllowEndFullSwipe { get; set; }
        public bool VerticalScrollBarVisibility { get; set; }
        public bool HorizontalScrollBarVisibility { get; set; }
        public IViewProvider ColumnHeaderViewProvider { get; set; }
        public IViewProvider TotalSummaryViewProvider { get; set; }
        public IViewProvider DragPreviewTemplateProvider { get; set; }
        public IViewProvider GroupRowViewProvider { get; set; }
        public IViewProvider GroupRowSummaryViewProvider { get; set; }
        public IViewProvider GroupRowValueViewProvider { get; set; }

        public void SetRowDefinitions(GridLength[] definitions) => RowDefinitions = definitions;

        public void SetColumnDefinitions(GridLength[] definitions) => ColumnDefinitions = definitions;
    }

    public class GridControl : ViewGroup
    {
        public GridControl(Context context) : base(context)
        {
        }

        public int FocusedRowIndex { get; set; }
        public GridControlModel Model { get; private set; }
        public IGridAction GridAction { get; private set; }
        public bool ShouldRequestCustomCellStyle { get; private set; }
        public bool FilterRowVisible { get; private set; }
        public int FilterRowHeight { get; private set; }
        public bool ShowFilterIcon { get; private set; }
        public int FilterIconColor { get; private set; }
        public bool ReduceHeightToContent { get; private set; }

        public void SetGridAction(IGridAction action) => GridAction = action;

        public void SetGridControlModel(GridControlModel model) => Model = model;

        public void SetUpdateShouldRequestCustomCellStyle(bool value) => ShouldRequestCustomCellStyle = value;

        public void SetFilterRowVisible(bool value) => FilterRowVisible = value;

        public void SetFilterRowHeight(int value) => FilterRowHeight = value;

        public void SetShowFilterIcon(bool value) => ShowFilterIcon = value;

        public void SetFilterIconColor(int value) => FilterIconColor = value;

        public void SetReduceHeightToContent(bool value) => ReduceHeightToContent = value;
    }
}

namespace Com.Devexpress.Dxgrid.Models
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public enum FixedStyle
    {
        None,
        Start,
        End
    }

    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        HeadTruncation,
        TailTruncation,
        MiddleTruncation
    }

    public enum ContentAlignment
    {
        Start,
        Center,
        End
    }

    public class AppearanceBase
    {
        public int BackgroundColor { get; set; }
        public int BorderColor { get; set; }
    }

    public class CellAppearanceBase : AppearanceBase
    {
        public int FontColor { get; set; }
        public float FontSize { get; set; }
        public string FontFamily { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public int HorizontalLineThickness { get; set; }
    }

    public class CellAppearance : CellAppearanceBase
    {
        public int FilterIconColor { get; set; }
    }

    public class SwipeButtonModel
    {
    }
}

namespace Com.Devexpress.Dxgrid.Models.Columns
{
    public abstract class GridColumnModel
    {
        protected GridColumnModel(string fieldName, string caption, GridLength width, ColumnSortOrder sortOrder, FixedStyle fixedStyle)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            SortOrder = sortOrder;
            FixedStyle = fixedStyle;
        }

        public string FieldName { get; }
        public string Caption { get; }
        public GridLength Width { get; }
        public ColumnSortOrder SortOrder { get; }
        public FixedStyle FixedStyle { get; }
        public LineBreakMode LineBreakMode { get; protected set; }
        public ICustomAppearanceProvider CustomAppearanceProvider { get; set; }
        public IEditViewProvider EditViewProvider { get; set; }
        public CellAppearance CellAppearance { get; set; }
        public CellAppearanceBase HeaderAppearance { get; private set; }
        public LineBreakMode HeaderCaptionLineBreakMode { get; set; }
        public ContentAlignment HorizontalContentAlignment { get; set; }
        public ContentAlignment VerticalContentAlignment { get; set; }
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public int RowSpan { get; set; }
        public int ColumnSpan { get; set; }
        public bool AllowAutoFilter { get; set; }
        public Java.Lang.Boolean ShowFilterIcon { get; private set; }

        public void SetHeaderAppearance(CellAppearanceBase appearance) => HeaderAppearance = appearance;

        public void SetShowFilterIcon(Java.Lang.Boolean value) => ShowFilterIcon = value;
    }

    public class TextColumnModel : GridColumnModel
    {
        public TextColumnModel(string fieldName, string caption, GridLength width, ColumnSortOrder sortOrder, FixedStyle fixedStyle, LineBreakMode lineBreakMode)
            : base(fieldName, caption, width, sortOrder, fixedStyle)
        {
            LineBreakMode = lineBreakMode;
        }
    }

    public class TemplateColumnModel : GridColumnModel
    {
        public TemplateColumnModel(string fieldName, string caption, GridLength width, ColumnSortOrder sortOrder, FixedStyle fixedStyle, LineBreakMode lineBreakMode,
            IViewProvider viewProvider, IEditViewProvider editViewProvider)
            : base(fieldName, caption, width, sortOrder, fixedStyle)
        {
            LineBreakMode = lineBreakMode;
            ViewProvider = viewProvider;
            EditViewProvider = editViewProvider;
        }

        public IViewProvider ViewProvider { get; }
    }

    public class CheckBoxColumnModel : GridColumnModel
    {
        public CheckBoxColumnModel(string fieldName, string caption, GridLength width, ColumnSortOrder sortOrder, FixedStyle fixedStyle)
            : base(fieldName, caption, width, sortOrder, fixedStyle)
        {
        }
    }

    public class ImageColumnModel : GridColumnModel
    {
        public ImageColumnModel(string fieldName, string caption, GridLength width, ColumnSortOrder sortOrder, FixedStyle fixedStyle)
            : base(fieldName, caption, width, sortOrder, fixedStyle)
        {
        }
    }

    public class PickerColumnModel : GridColumnModel
    {
        public PickerColumnModel(string fieldName, string caption, GridLength width, ColumnSortOrder sortOrder, FixedStyle fixedStyle,
            IPickerDataProvider pickerDataProvider, LineBreakMode lineBreakMode)
            : base(fieldName, caption, width, sortOrder, fixedStyle)
        {
            PickerDataProvider = pickerDataProvider;
            LineBreakMode = lineBreakMode;
        }

        public IPickerDataProvider PickerDataProvider { get; }
    }
}

namespace Com.Devexpress.Dxgrid.Editform
{
    public class GridEditFormViewInfo
    {
        public GridEditFormViewInfo(GridColumnModel columnModel, string caption, bool isReadOnly)
        {
            ColumnModel = columnModel;
            Caption = caption;
            IsReadOnly = isReadOnly;
        }

        public GridColumnModel ColumnModel { get; }
        public string Caption { get; }
        public bool IsReadOnly { get; }
    }
}
