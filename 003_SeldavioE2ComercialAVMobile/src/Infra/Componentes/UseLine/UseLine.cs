/*
 * Draws a one-unit-high, half-opaque separator box in the theme line color; without an access
 * modifier, the class is internal to its assembly.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine
{
    class UseLine : BoxView
    {

        public UseLine()
        {
            this.Color = VariaveisTheme.CorLine;
            this.HeightRequest = 1;
            this.Opacity = 0.5;
        }
    }
}
