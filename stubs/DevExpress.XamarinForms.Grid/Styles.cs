// Stand-in for DevExpress.XamarinForms.Grid (not served by any registry): the grid's style objects.
using Xamarin.Forms;

namespace DevExpress.XamarinForms.DataGrid
{
    public class StyleBase
    {
        public Color BackgroundColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.LightGray;
    }

    public class CellStyleBase : StyleBase
    {
        public FontAttributes FontAttributes { get; set; }
        public string FontFamily { get; set; }
        public Color FontColor { get; set; } = Color.Black;
        public double FontSize { get; set; } = 14;
        public double HorizontalLineThickness { get; set; } = 1;
    }

    public class CellStyle : CellStyleBase
    {
        public Color FilterIconColor { get; set; } = Color.Gray;
    }

    public class ColumnHeaderStyle : CellStyleBase
    {
    }

    public class TotalSummaryStyle : CellStyleBase
    {
    }

    public class GroupRowStyle : StyleBase
    {
    }
}
