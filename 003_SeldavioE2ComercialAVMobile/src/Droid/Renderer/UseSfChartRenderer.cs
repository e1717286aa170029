/*
 * Rewrites the native Syncfusion chart labels for UseChart. On each LabelsGenerated event, only
 * the data point under the trackball keeps its label, wrapped in consumption text with a kWh
 * suffix, and every other label is hidden. A static helper turns a Java Date into a DateTime.
 */
using System;
using Android.Content;
using Java.Util;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfChart.XForms.Droid;
using Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseChart;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(UseChart), typeof(UseSfChartRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    /// <summary>
    /// Chart rendererssss
    /// </summary>
    public class UseSfChartRenderer : SfChartRenderer
    {

        /// <summary>
        /// The element being rendered, kept so the label handler can reach its behaviors.
        /// </summary>
        UseChart chart;
        protected override void OnElementChanged(ElementChangedEventArgs<SfChart> e)
        {
            base.OnElementChanged(e);


            chart = e.NewElement as UseChart;

            // Removing before adding keeps reattachment from stacking handlers; an element that is
            // not a UseChart leaves the handler off.
            Control.LabelsGenerated -= nativeControl_LabelsGenerated;
            if (chart != null)
                Control.LabelsGenerated += nativeControl_LabelsGenerated;

        }

        private void nativeControl_LabelsGenerated(object sender, Com.Syncfusion.Charts.SfChart.LabelsGeneratedEventArgs e)
        {
            var dataPoints = e.P1;

            // The first chart behavior is read as the trackball; its X/Y location picks which
            // point keeps its label.
            var trackball = this.chart.ChartBehaviors[0] as ChartTrackballBehaviorExt;

            for (int i = 0; i < dataPoints.Count; i++)
            {

                var pt = dataPoints[i];


                // The point's X value is used directly as a string in the label text.
                String xValue = (String)pt.ChartDataPoint.GetX();



                // Only the point under the trackball keeps a label; all others are hidden.
                if (pt.Series.GetDataPointIndex(trackball.XLocation, trackball.YLocation) == pt.DataPointIndex)
                {
                    // Set the desired string value to label text
                    if (pt.Series is Com.Syncfusion.Charts.ColumnSeries)
                    {
                        // Example: label "120" at X "Jan" becomes "Consumo em Jan: 120kWh"; line
                        // series get the "Período" format instead.
                        pt.Label = "Consumo em " + xValue + ": " + pt.Label + "kWh";
                    }
                    else if (pt.Series is Com.Syncfusion.Charts.LineSeries)
                    {
                        pt.Label = "Período: " + xValue + " - Consumo: " + pt.Label + "kWh";

                    }


                }
                else
                {
                    // Every point not under the trackball is hidden rather than relabeled.
                    pt.Visible = false;

                }
            }

        }

        /// <summary>
        /// A null input returns the current local time. Otherwise Date.Time, in milliseconds since
        /// the Unix epoch, is added to a UTC epoch; for example, 60000 gives one minute past the
        /// epoch, with Kind Utc.
        /// </summary>
        public static DateTime ConvertToDateTime(Object date)
        {
            if (date == null)
            {
                return DateTime.Now;
            }
            DateTime offset = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return offset.AddMilliseconds(((Date)date).Time);
        }


    }
}
