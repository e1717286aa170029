/*
 * Chart trackball behavior that records where a touch is released and shows the trackball at that
 * point.
 */
using Syncfusion.SfChart.XForms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseChart
{
    public class ChartTrackballBehaviorExt : Syncfusion.SfChart.XForms.ChartTrackballBehavior
    {
        public float XLocation { get; set; }
        public float YLocation { get; set; }

        public ChartTrackballBehaviorExt() : base()
        {

        }

        protected override void OnTouchUp(float x, float y)
        {
            XLocation = x;
            YLocation = y;
            // The coordinates are saved before Show, so readers see the last touch-up location.
            base.Show(x, y);
        }
    }
}
