// Stand-in for Microcharts (not served by any registry): chart entries and the point chart the app draws.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public enum PointMode
    {
        None,
        Circle,
        Square
    }

    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; }

        public float LabelTextSize { get; set; }
    }

    public class PointChart : Chart
    {
        public float PointSize { get; set; }

        public PointMode PointMode { get; set; }
    }
}
