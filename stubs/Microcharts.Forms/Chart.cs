// Stand-in for the Microcharts chart library: the chart's data only; with no renderer here,
// nothing is drawn.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public class Entry
    {
        public Entry(float value)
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
        public IEnumerable<Entry> Entries { get; set; }
    }

    public class LineChart : Chart
    {
    }
}

namespace Microcharts.Forms
{
    public class ChartView : Xamarin.Forms.View
    {
        public Chart Chart { get; set; }
    }
}
