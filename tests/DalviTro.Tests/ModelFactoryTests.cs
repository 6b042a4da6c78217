/*
 * Checks how ModelFactory turns a Forms DataGridView into the native grid's model. One test covers
 * column kinds, captions, widths, row height, edit-form columns and cell data. The other covers
 * row and column definitions, with and without an advanced layout. Each test builds its grid
 * through the Grid helper and its own GridControl, then reads back what ModelFactory produced.
 */
using Com.Devexpress.Dxgrid.Models.Columns;
using DevExpress.XamarinAndroid.Grid;
using GridLength = Xamarin.Forms.GridLength;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.DataGrid.Android;
using Xamarin.Forms;
using Xunit;

namespace DalviTro.Tests
{
    // 001's ModelFactory builds the native grid's model from a Forms DataGridView (display density 2).
    public class ModelFactoryTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own context.
        /// </summary>
        readonly Android.Content.Context context = new Android.Content.Context();

        /// <summary>
        /// The one data row has only Name, Paid and Mode, so columns such as Units, Photo and Note
        /// name fields with no matching property.
        /// </summary>
        static DataGridView Grid(params GridColumn[] columns)
        {
            var grid = new DataGridView { ItemsSource = new[] { new { Name = "Ramesh", Paid = true, Mode = "CASH" } } };
            foreach (var column in columns)
                grid.Columns.Add(column);
            return grid;
        }

        [Fact]
        public void ModelFactoryBuildsOneModelOfTheRightKindPerVisibleColumn()
        {
            // Units is hidden, so five of these six columns should produce models, in the order
            // they were added.
            var grid = Grid(
                new TextColumn { FieldName = "Name", Caption = "Consumer", Width = new GridLength(90), EditFormCaption = "Consumer name", IsReadOnly = true },
                new NumberColumn { FieldName = "Units", IsVisible = false },
                new CheckBoxColumn { FieldName = "Paid" },
                new ImageColumn { FieldName = "Photo" },
                new PickerColumn { FieldName = "Mode", ItemsSource = new[] { "CASH", "BANK" } },
                new TemplateColumn { FieldName = "Note", DisplayTemplate = new DataTemplate(() => new Label()) });
            var native = new GridControl(context);

            // UpdateSettings fills native.Model, which the assertions below read.
            ModelFactory.UpdateSettings(grid, native, context);
            var models = native.Model.Columns;
            var editForm = ModelFactory.GetEditFormColumnModels(grid, context, grid);

            Assert.Collection(models,
                m => Assert.IsType<TextColumnModel>(m),
                m => Assert.IsType<CheckBoxColumnModel>(m),
                m => Assert.IsType<ImageColumnModel>(m),
                m => Assert.IsType<PickerColumnModel>(m),
                m => Assert.IsType<TemplateColumnModel>(m));
            Assert.Equal(new[] { "Consumer", "Paid", "Photo", "Mode", "Note" }, System.Linq.Enumerable.Select(models, m => m.Caption));
            // Width 90 was given, so 180 shows the width being scaled; the CheckBoxColumn had no
            // width and comes out as star.
            Assert.Equal(180, models[0].Width.Value);
            Assert.True(models[1].Width.IsStar);
            Assert.Equal(80, native.Model.RowHeight);
            Assert.Equal(5, ModelFactory.GetGridColumnModels(context, grid, grid).Length);
            Assert.Equal(5, editForm.Count);
            // The edit form prefers EditFormCaption and keeps IsReadOnly, while Paid falls back to
            // its field name.
            Assert.Equal("Consumer name", editForm[0].Caption);
            Assert.True(editForm[0].IsReadOnly);
            Assert.Equal("Paid", editForm[1].Caption);
            Assert.Equal("Ramesh", native.Model.DataProvider.GetCellValue(0, "Name"));
        }

        [Fact]
        public void GetModelTakesRowsAndColumnsFromTheAdvancedLayoutOrOneAutoRow()
        {
            // With no AdvancedColumnLayout there is a single auto-height row and no column
            // definitions at all.
            var plain = ModelFactory.GetModel(Grid(new TextColumn { FieldName = "Name" }, new TextColumn { FieldName = "Mode" }), new GridControl(context), context);

            var row = Assert.Single(plain.RowDefinitions);
            Assert.True(row.IsAuto);
            Assert.Null(plain.ColumnDefinitions);

            var layout = new AdvancedColumnLayout();
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Mode starts at column 1 and spans 3, but the layout has only two columns.
            var grid = Grid(new TextColumn { FieldName = "Name" }, new TextColumn { FieldName = "Mode", Column = 1, ColumnSpan = 3 });
            grid.AdvancedColumnLayout = layout;

            var advanced = ModelFactory.GetModel(grid, new GridControl(context), context);

            Assert.Equal(2, advanced.ColumnDefinitions.Length);
            // The fixed 50 is scaled to 100, while the star width is kept as it is.
            Assert.Equal(100, advanced.ColumnDefinitions[0].Value);
            Assert.True(advanced.ColumnDefinitions[1].IsStar);
            Assert.True(Assert.Single(advanced.RowDefinitions).IsAuto);
            Assert.Equal(1, advanced.Columns[1].ColumnIndex);
            // The span is cut from 3 to 1, so Mode ends at the last defined column.
            Assert.Equal(1, advanced.Columns[1].ColumnSpan);
        }
    }
}
