/*
 * Converts a Xamarin.Forms DataGridView's settings into the model objects that the native Android
 * grid consumes. GetModel builds the whole GridControlModel: column models from
 * GetGridColumnModels, sizes turned into pixels, view providers, and row and column definitions
 * sized from the cell positions of the visible columns. GetEditFormColumnModels reuses the same
 * column models for the edit form, and UpdateSettings applies a freshly built model and other
 * settings to an existing native grid. GetMaxSpan limits cell spans to the definitions of an
 * advanced layout, when one is set.
 */
namespace DevExpress.XamarinForms.DataGrid.Android {
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.Content;
    using global::Android.Views;
    using Com.Devexpress.Dxgrid.Editform;
    using Com.Devexpress.Dxgrid.Models.Columns;
    using DevExpress.XamarinAndroid.Grid;
    using DevExpress.XamarinForms.DataGrid;
    using DevExpress.XamarinForms.DataGrid.Internal;
    using DevExpress.XamarinForms.DataGrid.Android.EditViewProviders;
    using DevExpress.XamarinForms.DataGrid.Android.Internal;
    using DevExpress.XamarinForms.DataGrid.Android.NativeBridge;
    using Xamarin.Forms;
    using GridLength = DevExpress.XamarinAndroid.Grid.GridLength;
    using LineBreakMode = Xamarin.Forms.LineBreakMode;
    /// <summary>
    /// Has only static members, so it holds no state between calls; every call reads the current
    /// values from the Forms grid.
    /// </summary>
    public class ModelFactory {
        /// <summary>
        /// Returns one entry per visible column, in VisibleColumns order, each pairing a native
        /// column model with its edit-form caption and read-only flag.
        /// </summary>
        public static List<GridEditFormViewInfo> GetEditFormColumnModels(DataGridView formsGrid, Context context, ICellDataProvider dataProvider) {
            var columnViewInfo = new List<GridEditFormViewInfo>();
            // GetGridColumnModels adds exactly one model for each visible column, in the same
            // order, so gridModels[i] belongs to VisibleColumns[i] in the loop below.
            var gridModels = GetGridColumnModels(context, formsGrid, dataProvider);
            for (var i = 0; i < formsGrid.VisibleColumns.Count; i++) {
                var column = formsGrid.VisibleColumns[i];
                // A null or empty EditFormCaption falls back to ActualCaption, so every edit-form
                // field gets a caption.
                var caption = !string.IsNullOrEmpty(column.EditFormCaption) ? column.EditFormCaption : column.ActualCaption;
                columnViewInfo.Add(new GridEditFormViewInfo(gridModels[i], caption, column.ActualIsReadOnly));
            }
            return columnViewInfo;
        }
        /// <summary>
        /// Builds a new native model from the current state of formsGrid; the gridView parameter is
        /// not read here.
        /// </summary>
        public static GridControlModel GetModel(DataGridView formsGrid, GridControl gridView, Context context) {
            var swipeButtons = SwipeHelper.CreateSwipeButtonModels(formsGrid, context);
            // The Forms grid itself is passed as the cell data provider, so the column models'
            // edit and picker providers read cell values through the grid.
            var gridModels = GetGridColumnModels(context, formsGrid, formsGrid);
            // Heights, the row height and the border thickness are device-independent in Forms and
            // are converted to pixels through the context; colors go through DXToNative and are
            // cast to int. The group row and group summary providers are only created when their
            // templates are set, and each full-swipe side is enabled by its own flag in
            // FullSwipeMode.
            var result = new GridControlModel(new DataProvider(formsGrid), gridModels, swipeButtons, 
                FormsToNativeConverter.ToNativeCellAppearanceBase(context, formsGrid, formsGrid.GetActualTotalSummaryStyle()), FormsToNativeConverter.ToNativeAppearanceBase(context, formsGrid.GetActualGroupRowStyle())) {
                BorderThickness = FormsToNativeConverter.ToRect(context, formsGrid.BorderThickness),
                BorderColor = (int)formsGrid.BorderColor.DXToNative(),
                IndicatorColor = (int)formsGrid.IndicatorColor.DXToNative(),
                RowHeight = (int)context.DXToPixels(formsGrid.RowHeight),
                GroupRowHeight = (int)context.DXToPixels(formsGrid.GroupRowHeight),
                IsGridHeaderVisible = formsGrid.IsColumnHeaderVisible,
                GridHeaderHeight = (int)context.DXToPixels(formsGrid.ColumnHeaderHeight),
                IsGridFooterVisible = formsGrid.IsTotalSummaryVisible,
                GridFooterHeight = (int)context.DXToPixels(formsGrid.TotalSummaryHeight),
                IsLoadMoreEnabled = formsGrid.IsLoadMoreEnabled,
                IsPullToRefreshEnabled = formsGrid.IsPullToRefreshEnabled,
                IsCascadeUpdateEnabled = formsGrid.AllowCascadeUpdate,
                IsCascadeTreeCreationEnabled = formsGrid.AllowCascadeTreeCreation,
                IsHorizontalVirtualizationEnabled = formsGrid.AllowVirtualHorizontalScrolling,
                ColumnHeaderViewProvider = new ColumnHeaderViewProvider(context, formsGrid),
                TotalSummaryViewProvider = new TotalSummaryViewProvider(context, formsGrid),
                DragPreviewTemplateProvider = new DragPreviewTemplateProvider(context, formsGrid),
                GroupRowViewProvider = formsGrid.GroupRowTemplate != null ? new GroupRowViewProvider(context, formsGrid) : null,
                GroupRowSummaryViewProvider = formsGrid.GroupSummaryTemplate != null ? new GroupRowSummaryViewProvider(context, formsGrid) : null,
                GroupRowValueViewProvider = new GroupRowValueViewProvider(context, formsGrid),
                AllowEndFullSwipe = formsGrid.FullSwipeMode.HasFlag(FullSwipeMode.End),
                AllowStartFullSwipe = formsGrid.FullSwipeMode.HasFlag(FullSwipeMode.Start),
                VerticalScrollBarVisibility = formsGrid.IsVerticalScrollBarVisible,
                HorizontalScrollBarVisibility = formsGrid.IsHorizontalScrollBarVisible,
                RowDragPreviewShadowColor = (int)formsGrid.RowDragPreviewShadowColor.DXToNative(),
            };
            // These counts are the size of the cell layout: for each visible column, its start
            // index plus its span, taking the largest value.
            var maxColCount = 0;
            var maxRowCount = 0;
            var hasColSpan = false;
            for (var i = 0; i < formsGrid.VisibleColumns.Count; i++) {
                var col = formsGrid.VisibleColumns[i];
                // The flag is set only by a RowSpan above 1; ColumnSpan plays no part in it.
                if (col.RowSpan > 1) hasColSpan = true;
                // The lambdas delay reading the definitions, so GetMaxSpan never touches
                // AdvancedColumnLayout when it is null.
                var maxSpan = GetMaxSpan(formsGrid, () => formsGrid.AdvancedColumnLayout.ColumnDefinitions, col.Column, col.ColumnSpan);
                maxColCount = System.Math.Max(maxColCount, col.Column + maxSpan);
                var maxRowSpan = GetMaxSpan(formsGrid, () => formsGrid.AdvancedColumnLayout.RowDefinitions, col.Row, col.RowSpan);
                maxRowCount = System.Math.Max(maxRowCount, col.Row + maxRowSpan);
            }
            // With no advanced layout and a single column of cells, the native grid gets one
            // auto-sized row per row of cells and no column definitions. For example, three
            // columns all at Row 0 and Column 0 with spans of 1 give maxColCount = 1 and
            // maxRowCount = 1, so one auto row is used.
            if(formsGrid.AdvancedColumnLayout == null && maxColCount == 1 && (!hasColSpan || maxRowCount == 1)) {
                // Arguments are value, minimum, maximum, star flag and auto flag, so each row here
                // is auto-sized with no star weight.
                result.SetRowDefinitions(Enumerable.Range(0, maxRowCount).Select(i => new GridLength(1, 0, int.MaxValue, false, true)).ToArray());
                result.SetColumnDefinitions(null);
            } else {
                // Otherwise both axes use explicit definitions, either taken from
                // AdvancedColumnLayout or generated from the computed counts.
                result.SetRowDefinitions(GetGridRowDefinitions(context, formsGrid, maxRowCount));
                result.SetColumnDefinitions(GetGridColumnDefinitions(context, formsGrid, maxColCount));
            }
            return result;
        }

        /// <summary>
        /// Pushes the current Forms settings onto an already created native grid, replacing its
        /// whole model with a new one from GetModel.
        /// </summary>
        public static void UpdateSettings(DataGridView formsGrid, GridControl nativeGrid, Context context) {
            // The Forms selection is kept as a row handle, so it is mapped to a visible index
            // before it becomes the native focused row.
            nativeGrid.FocusedRowIndex = formsGrid.GetVisibleIndexByRowHandle(formsGrid.SelectedRowHandle);
            nativeGrid.SetGridAction(new GridAction(formsGrid, context));
            nativeGrid.SetGridControlModel(ModelFactory.GetModel(formsGrid, nativeGrid, context));
            nativeGrid.SetUpdateShouldRequestCustomCellStyle(formsGrid.ShouldRaiseCustomCellStyle);
            nativeGrid.SetFilterRowVisible(formsGrid.ShowAutoFilterRow);
            // The filter row height is converted to pixels with the native grid's own context, not
            // the context parameter.
            nativeGrid.SetFilterRowHeight((int)NativeExtensions.DXToPixels(nativeGrid.Context, formsGrid.AutoFilterRowHeight));
            nativeGrid.SetShowFilterIcon(formsGrid.ShowFilterIcon);
            nativeGrid.SetFilterIconColor((int)formsGrid.GetActualCellStyle().FilterIconColor.DXToNative());
            nativeGrid.SetReduceHeightToContent(formsGrid.ReduceHeightToContent);
        }
        /// <summary>
        /// Returns a span of at least 1. When an advanced layout exists, the span is also cut so
        /// that it does not run past the last definition. Example: with 3 column definitions, index
        /// 2 and span 4 give min(3, 6) - 2 = 1. A span of 0 or less becomes 1 before that check.
        /// </summary>
        static int GetMaxSpan(DataGridView grid, System.Func<System.Collections.IList> getList, int index, int span) {
            span = System.Math.Max(1, span);
            // Without an advanced layout there are no definitions to clip against, so only the
            // lower bound of 1 applies.
            if(grid.AdvancedColumnLayout == null) return span;
            return System.Math.Min(getList().Count, index + span) - index;
        }
        /// <summary>
        /// maxColumnsCount is used only when there are no advanced column definitions; otherwise
        /// one entry is made per definition.
        /// </summary>
        static GridLength[] GetGridColumnDefinitions(Context context, DataGridView formsGrid, int maxColumnsCount) {
            var result = new List<GridLength>();
            if (formsGrid.AdvancedColumnLayout != null && formsGrid.AdvancedColumnLayout.ColumnDefinitions != null) {
                foreach (var columnDef in formsGrid.AdvancedColumnLayout.ColumnDefinitions) {
                    // Star widths keep their value as a proportional weight, while absolute widths
                    // are converted to pixels; each width is allowed from 0 to int.MaxValue.
                    var width = columnDef.Width.IsStar ? columnDef.Width.Value : context.DXToPixels(columnDef.Width.Value);
                    result.Add(new GridLength(width, 0, int.MaxValue, columnDef.Width.IsStar));
                }
            } else {
                // Generated columns share the space equally as star columns of weight 1, each with
                // a minimum of 50 that is not converted through DXToPixels.
                for (var i = 0; i < maxColumnsCount; i++)
                    result.Add(new GridLength(1, 50, int.MaxValue, true, false));
            }
            return result.ToArray();
        }
        /// <summary>
        /// Mirrors GetGridColumnDefinitions for rows, but also passes the auto flag of each
        /// definition on to the native length.
        /// </summary>
        static GridLength[] GetGridRowDefinitions(Context context, DataGridView formsGrid, int maxRowsCount) {
            var result = new List<GridLength>();
            if (formsGrid.AdvancedColumnLayout != null && formsGrid.AdvancedColumnLayout.RowDefinitions != null) {
                foreach (var rowDef in formsGrid.AdvancedColumnLayout.RowDefinitions) {
                    // Star heights stay as weights, and fixed or auto heights go through
                    // DXToPixels.
                    var height = rowDef.Height.IsStar ? rowDef.Height.Value : context.DXToPixels(rowDef.Height.Value);
                    result.Add(new GridLength(height, 0, int.MaxValue, rowDef.Height.IsStar, rowDef.Height.IsAuto));
                }
            } else {
                // Generated rows are auto-sized rather than star rows, so each one takes the
                // height of its content.
                for (var i = 0; i < maxRowsCount; i++)
                    result.Add(new GridLength(1, 0, int.MaxValue, false, true));
            }
            return result.ToArray();
        }
        /// <summary>
        /// Maps each visible column, in order, to a native column model chosen by its Forms column
        /// type, then copies the shared appearance, alignment, placement and filter settings onto
        /// it.
        /// </summary>
        public static GridColumnModel[] GetGridColumnModels(Context context, DataGridView formsGrid, ICellDataProvider dataProvider) {
            List<GridColumnModel> result = new List<GridColumnModel>();
            foreach (var column in formsGrid.VisibleColumns) {
                var width = column.ToGridLength(context);
                GridColumnModel columnModel;
                // Columns that are not TextColumnBase use the default value of
                // LineBreakModeProperty, so every branch has a line break mode to pass on.
                var lineBreakMode = column is TextColumnBase ? ((TextColumnBase)column).LineBreakMode : (LineBreakMode)TextColumnBase.LineBreakModeProperty.DefaultValue;
                var templateColumn = column as TemplateColumn;
                // The type checks run in order and the first match wins, so a type that derives
                // from a type listed later is handled by its own branch first.
                if (templateColumn != null) {
                    IViewProvider viewProvider = null;
                    // Template columns always get a template edit view, even when no display
                    // template is set.
                    IEditViewProvider editViewProvider = new TemplateEditViewProvider(context, formsGrid, dataProvider, templateColumn);
                    // A DataTemplateSelector gets the selector provider, which is given a
                    // TextCellViewProvider; a plain template gets TemplateViewProvider; with no
                    // display template, viewProvider stays null.
                    if (templateColumn.DisplayTemplate is DataTemplateSelector) {
                        var editTemplateViewProvider = new TextCellViewProvider();
                        viewProvider = new TemplateSelectorViewProvider(context, formsGrid, dataProvider, templateColumn, editTemplateViewProvider);
                    } else if (templateColumn.DisplayTemplate != null) {
                        viewProvider = new TemplateViewProvider(context, formsGrid, templateColumn);
                    }
                    columnModel = new TemplateColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), 
                        column.FixedStyle.ToFixedStyle(), lineBreakMode.ToNativeLineBreakMode(), viewProvider, editViewProvider);
                } else if (column is CheckBoxColumn) {
                    // Check box columns get their own model and still get an in-place editor
                    // through XamarinEditViewProvider.
                    columnModel = new CheckBoxColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else if (column is ImageColumn) {
                    // Image columns are the only branch that sets neither an EditViewProvider nor
                    // a picker data provider.
                    columnModel = new ImageColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle());
                } else if (column is NumberColumn) {
                    // The number, date, combo box, auto-complete, time and text branches all build
                    // the same TextColumnModel with a XamarinEditViewProvider, reading the line
                    // break mode directly from TextColumnBase.
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(), 
                        ((TextColumnBase)column).LineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else if (column is DateColumn) {
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(),
                        ((TextColumnBase)column).LineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else if (column is ComboBoxColumn) {
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(),
                        ((TextColumnBase)column).LineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else if (column is PickerColumn) {
                    // Picker columns take their values from a PickerDataProvider built on the
                    // column and the cell data provider, instead of an EditViewProvider.
                    columnModel = new PickerColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(),
                        new PickerDataProvider(context, (PickerColumn)column, dataProvider), lineBreakMode.ToNativeLineBreakMode());
                } else if (column is AutoCompleteColumn) {
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(),
                        ((TextColumnBase)column).LineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else if (column is TimeColumn) {
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(), ((TextColumnBase)column).LineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else if (column is TextColumn) {
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), column.FixedStyle.ToFixedStyle(),
                        ((TextColumnBase)column).LineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                } else {
                    // Any other column type falls back to a text model, using the line break mode
                    // chosen above.
                    columnModel = new TextColumnModel(column.FieldName, column.ActualCaption, width, column.SortOrder.ToColumnSortOrder(), 
                        column.FixedStyle.ToFixedStyle(), lineBreakMode.ToNativeLineBreakMode()) {
                        EditViewProvider = new XamarinEditViewProvider(context, formsGrid, column, dataProvider),
                    };
                }
                columnModel.CustomAppearanceProvider = new CustomAppearanceProvider(formsGrid, column);
                // result.Count is read before this column is added, so it equals the column's
                // position among the visible columns; for the third column it is 2.
                columnModel.CellAppearance = FormsToNativeConverter.ToNativeCellAppearance(context, formsGrid, formsGrid.GetActualCellStyle(result.Count), column);
                var headerStyle = formsGrid.GetActualHeaderStyle(column);
                columnModel.SetHeaderAppearance(FormsToNativeConverter.ToNativeCellAppearanceBase(context, formsGrid, headerStyle));
                columnModel.HeaderCaptionLineBreakMode = column.HeaderCaptionLineBreakMode.ToNativeLineBreakMode();
                columnModel.HorizontalContentAlignment = column.HorizontalContentAlignment.ToContentAlignment();
                columnModel.VerticalContentAlignment = column.VerticalContentAlignment.ToContentAlignment();
                columnModel.RowIndex = column.Row;
                // Only the column index is clamped to 0 or more; the row index is passed through
                // unchanged.
                columnModel.ColumnIndex = System.Math.Max(0, column.Column);
                // Spans use the same limits as the layout counts in GetModel, so the cell size
                // each model asks for matches the definitions built there. The column span is
                // computed from the unclamped Column value.
                columnModel.RowSpan = GetMaxSpan(formsGrid, () => formsGrid.AdvancedColumnLayout.RowDefinitions, column.Row, column.RowSpan);
                columnModel.ColumnSpan = GetMaxSpan(formsGrid, () => formsGrid.AdvancedColumnLayout.ColumnDefinitions, column.Column, column.ColumnSpan);
                columnModel.AllowAutoFilter = column.AllowAutoFilter;
                // The filter icon is shown only when auto filtering is allowed for the column,
                // whatever ShowFilterIcon says.
                columnModel.SetShowFilterIcon((column.AllowAutoFilter ? column.ShowFilterIcon : false).ToBoolean());
                result.Add(columnModel);
            }
            // The array is in the same order as VisibleColumns, which GetEditFormColumnModels
            // depends on.
            return result.ToArray();
        }
    }
}
