// Stand-in for the grid helpers of DevExpress.XamarinForms.Grid.Android (not served by any registry) that 001's
// ModelFactory calls: conversions from the Forms grid to the native one, and providers that keep what they are given.
using System.Linq;
using Android.Content;
using Com.Devexpress.Dxgrid.Models;
using DevExpress.XamarinAndroid.Grid;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.DataGrid.Internal;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;
using LineBreakMode = Xamarin.Forms.LineBreakMode;
using NativeColumnSortOrder = Com.Devexpress.Dxgrid.Models.ColumnSortOrder;
using NativeFixedStyle = Com.Devexpress.Dxgrid.Models.FixedStyle;
using NativeGridLength = DevExpress.XamarinAndroid.Grid.GridLength;
using NativeLineBreakMode = Com.Devexpress.Dxgrid.Models.LineBreakMode;
using Rect = Android.Graphics.Rect;

namespace DevExpress.XamarinForms.DataGrid.Android.Internal
{
    public static class NativeExtensions
    {
        public static double DXToPixels(this Context context, double value) => value * context.Resources.DisplayMetrics.Density;

        public static int DXToNative(this Color color) => color.IsDefault ? 0 : color.ToAndroid().ToArgb();

        public static NativeColumnSortOrder ToColumnSortOrder(this ColumnSortOrder sortOrder) => sortOrder switch
        {
            ColumnSortOrder.Ascending => NativeColumnSortOrder.Ascending,
            ColumnSortOrder.Descending => NativeColumnSortOrder.Descending,
            _ => NativeColumnSortOrder.None
        };

        public static NativeFixedStyle ToFixedStyle(this FixedStyle fixedStyle) => fixedStyle switch
        {
            FixedStyle.Start => NativeFixedStyle.Start,
            FixedStyle.End => NativeFixedStyle.End,
            _ => NativeFixedStyle.None
        };

        public static NativeLineBreakMode ToNativeLineBreakMode(this LineBreakMode mode) => mode switch
        {
            LineBreakMode.WordWrap => NativeLineBreakMode.WordWrap,
            LineBreakMode.CharacterWrap => NativeLineBreakMode.CharacterWrap,
            LineBreakMode.HeadTruncation => NativeLineBreakMode.HeadTruncation,
            LineBreakMode.TailTruncation => NativeLineBreakMode.TailTruncation,
            LineBreakMode.MiddleTruncation => NativeLineBreakMode.MiddleTruncation,
            _ => NativeLineBreakMode.NoWrap
        };

        public static ContentAlignment ToContentAlignment(this TextAlignment alignment) => alignment switch
        {
            TextAlignment.Center => ContentAlignment.Center,
            TextAlignment.End => ContentAlignment.End,
            _ => ContentAlignment.Start
        };

        public static Java.Lang.Boolean ToBoolean(this bool value) => new Java.Lang.Boolean(value);

        public static NativeGridLength ToGridLength(this GridColumn column, Context context)
        {
            var width = column.Width;
            if (width.IsStar)
                return new NativeGridLength(width.Value, 0, int.MaxValue, true);
            if (width.IsAuto)
                return new NativeGridLength(0, 0, int.MaxValue, false, true);
            return new NativeGridLength(context.DXToPixels(width.Value), 0, int.MaxValue, false);
        }
    }

    public static class FormsToNativeConverter
    {
        public static Rect ToRect(Context context, Thickness thickness) =>
            new Rect((int)context.DXToPixels(thickness.Left), (int)context.DXToPixels(thickness.Top),
                (int)context.DXToPixels(thickness.Right), (int)context.DXToPixels(thickness.Bottom));

        public static AppearanceBase ToNativeAppearanceBase(Context context, StyleBase style) =>
            new AppearanceBase { BackgroundColor = style.BackgroundColor.DXToNative(), BorderColor = style.BorderColor.DXToNative() };

        public static CellAppearanceBase ToNativeCellAppearanceBase(Context context, DataGridView grid, CellStyleBase style) =>
            Fill(new CellAppearanceBase(), context, style);

        public static CellAppearance ToNativeCellAppearance(Context context, DataGridView grid, CellStyle style, GridColumn column)
        {
            var appearance = Fill(new CellAppearance(), context, style);
            appearance.FilterIconColor = style.FilterIconColor.DXToNative();
            return appearance;
        }

        static T Fill<T>(T appearance, Context context, CellStyleBase style) where T : CellAppearanceBase
        {
            appearance.BackgroundColor = style.BackgroundColor.DXToNative();
            appearance.BorderColor = style.BorderColor.DXToNative();
            appearance.FontColor = style.FontColor.DXToNative();
            appearance.FontSize = (float)context.DXToPixels(style.FontSize);
            appearance.FontFamily = style.FontFamily;
            appearance.IsBold = style.FontAttributes.HasFlag(FontAttributes.Bold);
            appearance.IsItalic = style.FontAttributes.HasFlag(FontAttributes.Italic);
            appearance.HorizontalLineThickness = (int)context.DXToPixels(style.HorizontalLineThickness);
            return appearance;
        }
    }

    public static class SwipeHelper
    {
        // The dashboard's grid has no swipe items, so there are no swipe buttons to build.
        public static SwipeButtonModel[] CreateSwipeButtonModels(DataGridView grid, Context context) => new SwipeButtonModel[0];
    }
}

namespace DevExpress.XamarinForms.DataGrid.Android.NativeBridge
{
    public class DataProvider : IGridDataProvider
    {
        public DataProvider(ICellDataProvider cells)
        {
            Cells = cells;
        }

        public ICellDataProvider Cells { get; }

        public int RowCount => Cells.RowCount;

        public object GetCellValue(int rowIndex, string fieldName) => Cells.GetCellValue(rowIndex, fieldName);
    }

    public class GridAction : IGridAction
    {
        public GridAction(DataGridView grid, Context context)
        {
            Grid = grid;
            Context = context;
        }

        public DataGridView Grid { get; }
        public Context Context { get; }
    }

    public class CustomAppearanceProvider : ICustomAppearanceProvider
    {
        public CustomAppearanceProvider(DataGridView grid, GridColumn column)
        {
            Grid = grid;
            Column = column;
        }

        public DataGridView Grid { get; }
        public GridColumn Column { get; }
    }

    public class PickerDataProvider : IPickerDataProvider
    {
        public PickerDataProvider(Context context, PickerColumn column, ICellDataProvider dataProvider)
        {
            Context = context;
            Column = column;
            DataProvider = dataProvider;
        }

        public Context Context { get; }
        public PickerColumn Column { get; }
        public ICellDataProvider DataProvider { get; }
    }
}

namespace DevExpress.XamarinForms.DataGrid.Android
{
    public abstract class GridViewProvider : IViewProvider
    {
        protected GridViewProvider(Context context, DataGridView grid)
        {
            Context = context;
            Grid = grid;
        }

        public Context Context { get; }
        public DataGridView Grid { get; }
    }

    public class ColumnHeaderViewProvider : GridViewProvider
    {
        public ColumnHeaderViewProvider(Context context, DataGridView grid) : base(context, grid)
        {
        }
    }

    public class TotalSummaryViewProvider : GridViewProvider
    {
        public TotalSummaryViewProvider(Context context, DataGridView grid) : base(context, grid)
        {
        }
    }

    public class DragPreviewTemplateProvider : GridViewProvider
    {
        public DragPreviewTemplateProvider(Context context, DataGridView grid) : base(context, grid)
        {
        }
    }

    public class GroupRowViewProvider : GridViewProvider
    {
        public GroupRowViewProvider(Context context, DataGridView grid) : base(context, grid)
        {
        }
    }

    public class GroupRowSummaryViewProvider : GridViewProvider
    {
        public GroupRowSummaryViewProvider(Context context, DataGridView grid) : base(context, grid)
        {
        }
    }

    public class GroupRowValueViewProvider : GridViewProvider
    {
        public GroupRowValueViewProvider(Context context, DataGridView grid) : base(context, grid)
        {
        }
    }

    public class TemplateViewProvider : GridViewProvider
    {
        public TemplateViewProvider(Context context, DataGridView grid, TemplateColumn column) : base(context, grid)
        {
            Column = column;
        }

        public TemplateColumn Column { get; }
    }

    public class TemplateSelectorViewProvider : GridViewProvider
    {
        public TemplateSelectorViewProvider(Context context, DataGridView grid, ICellDataProvider dataProvider, TemplateColumn column, IViewProvider fallbackProvider)
            : base(context, grid)
        {
            DataProvider = dataProvider;
            Column = column;
            FallbackProvider = fallbackProvider;
        }

        public ICellDataProvider DataProvider { get; }
        public TemplateColumn Column { get; }
        public IViewProvider FallbackProvider { get; }
    }

    public class TextCellViewProvider : IViewProvider
    {
    }
}

namespace DevExpress.XamarinForms.DataGrid.Android.EditViewProviders
{
    public abstract class EditViewProvider : IEditViewProvider
    {
        protected EditViewProvider(Context context, DataGridView grid, GridColumn column, ICellDataProvider dataProvider)
        {
            Context = context;
            Grid = grid;
            Column = column;
            DataProvider = dataProvider;
        }

        public Context Context { get; }
        public DataGridView Grid { get; }
        public GridColumn Column { get; }
        public ICellDataProvider DataProvider { get; }
    }

    public class TemplateEditViewProvider : EditViewProvider
    {
        public TemplateEditViewProvider(Context context, DataGridView grid, ICellDataProvider dataProvider, TemplateColumn column)
            : base(context, grid, column, dataProvider)
        {
        }
    }

    public class XamarinEditViewProvider : EditViewProvider
    {
        public XamarinEditViewProvider(Context context, DataGridView grid, GridColumn column, ICellDataProvider dataProvider)
            : base(context, grid, column, dataProvider)
        {
        }
    }
}
