// Stand-in for Syncfusion.SfChart.XForms, which no registry serves: only the members the app
// calls. The chart is a view that holds its axes, legend, series and behaviours and draws nothing.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public ChartAxis PrimaryAxis { get; set; }
        public RangeAxisBase SecondaryAxis { get; set; }
        public ChartLegend Legend { get; set; }
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();
    }

    public abstract class ChartAxis
    {
        public bool ShowMajorGridLines { get; set; } = true;
        public double LabelRotationAngle { get; set; }
        public ChartAxisTitle Title { get; set; }

        /// <summary>
        /// Raised for each label the axis draws, so never here.
        /// </summary>
        public event EventHandler<ChartAxisLabelEventArgs> LabelCreated;
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public abstract class RangeAxisBase : ChartAxis
    {
    }

    public class NumericalAxis : RangeAxisBase
    {
    }

    public class ChartAxisTitle
    {
        public string Text { get; set; }
    }

    public class ChartAxisLabelEventArgs : EventArgs
    {
        public string LabelContent { get; set; }
    }

    /// <summary>
    /// Only Bottom is defined here; Syncfusion's LegendPlacement also has Top, Left and Right.
    /// </summary>
    public enum LegendPlacement
    {
        Bottom
    }

    public class ChartLegend
    {
        public LegendPlacement DockPosition { get; set; }
    }

    public abstract class ChartBehavior
    {
        protected virtual void OnTouchUp(float pointX, float pointY)
        {
        }
    }

    public enum TrackballLabelDisplayMode
    {
        NearestPoint
    }

    public class ChartTrackballLabelStyle
    {
        public Color BackgroundColor { get; set; }
    }

    public class ChartTrackballBehavior : ChartBehavior
    {
        public ChartTrackballLabelStyle LabelStyle { get; set; }
        public TrackballLabelDisplayMode LabelDisplayMode { get; set; }
        public bool ShowLine { get; set; } = true;

        /// <summary>
        /// Shows the trackball at the point; nothing is drawn here.
        /// </summary>
        public void Show(float pointX, float pointY)
        {
        }
    }

    public enum ChartLegendIcon
    {
        SeriesType
    }

    public abstract class ChartSeries
    {
        public string Label { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public ChartLegendIcon LegendIcon { get; set; }
        public Color Color { get; set; }
    }

    public abstract class XyDataSeries : ChartSeries
    {
        public string YBindingPath { get; set; }
    }

    public class ColumnSeries : XyDataSeries
    {
    }

    public class LineSeries : XyDataSeries
    {
    }
}
