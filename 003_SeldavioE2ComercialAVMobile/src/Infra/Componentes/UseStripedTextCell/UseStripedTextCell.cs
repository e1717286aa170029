/*
 * A TextCell subclass that adds no members or behavior.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedTextCell
{
    using Xamarin.Forms;

    public class UseStripedTextCell : TextCell
    {
        public UseStripedTextCell()
        {
        }
    }
}
