/*
 * SfChart subclass that only has a default constructor and adds no behavior.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseChart
{
    public class UseChart : Syncfusion.SfChart.XForms.SfChart
    {
        public UseChart() : base()
        {
            
        }
    }
}
