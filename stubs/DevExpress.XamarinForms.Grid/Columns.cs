// Stand-in for DevExpress.XamarinForms.Grid (not served by any registry): the grid's column kinds.
using System.Collections;
using DevExpress.Data;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.DataGrid
{
    public enum FixedStyle
    {
        None,
        Start,
        End
    }

    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>
    /// The stub grid uses only IsVisible and the header font settings of a column; the real grid
    /// also places columns by Width, Row, Column and the spans.
    /// </summary>
    public abstract class GridColumn : BindableObject
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public string ActualCaption => string.IsNullOrEmpty(Caption) ? FieldName : Caption;
        public string EditFormCaption { get; set; }
        public bool IsReadOnly { get; set; }
        public bool ActualIsReadOnly => IsReadOnly;
        public bool IsVisible { get; set; } = true;
        public GridLength Width { get; set; } = GridLength.Star;
        public ColumnSortOrder SortOrder { get; set; }
        public FixedStyle FixedStyle { get; set; }
        public LineBreakMode HeaderCaptionLineBreakMode { get; set; } = LineBreakMode.WordWrap;
        public TextAlignment HorizontalContentAlignment { get; set; } = TextAlignment.Start;
        public TextAlignment VerticalContentAlignment { get; set; } = TextAlignment.Center;
        public int Row { get; set; }
        public int Column { get; set; }
        public int RowSpan { get; set; } = 1;
        public int ColumnSpan { get; set; } = 1;
        public bool AllowAutoFilter { get; set; } = true;
        public object AutoFilterValue { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public bool ShowFilterIcon { get; set; } = true;
        public FontAttributes? HeaderFontAttributes { get; set; }
        public string HeaderFontFamily { get; set; }
        public double? HeaderFontSize { get; set; }
    }

    public abstract class TextColumnBase : GridColumn
    {
        public static readonly BindableProperty LineBreakModeProperty =
            BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(TextColumnBase), LineBreakMode.TailTruncation);

        public LineBreakMode LineBreakMode
        {
            get => (LineBreakMode)GetValue(LineBreakModeProperty);
            set => SetValue(LineBreakModeProperty, value);
        }
    }

    public class TextColumn : TextColumnBase
    {
    }

    public class NumberColumn : TextColumnBase
    {
    }

    public class DateColumn : TextColumnBase
    {
    }

    public class TimeColumn : TextColumnBase
    {
    }

    public class ComboBoxColumn : TextColumnBase
    {
    }

    public class AutoCompleteColumn : TextColumnBase
    {
    }

    public class PickerColumn : TextColumnBase
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class CheckBoxColumn : GridColumn
    {
    }

    public class ImageColumn : GridColumn
    {
    }

    public class TemplateColumn : GridColumn
    {
        public DataTemplate DisplayTemplate { get; set; }
    }
}
