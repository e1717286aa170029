/*
 * A ViewCell subclass that adds no members or behavior.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell
{
    using Xamarin.Forms;

    public class UseStripedViewCell : ViewCell
    {
        public UseStripedViewCell()
        {
        }
    }
}
