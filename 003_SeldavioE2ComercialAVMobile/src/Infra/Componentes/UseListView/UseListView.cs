/*
 * List view that hides row separators and uses the theme's view background color.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView
{
    public class UseListView : ListView
    {
        public UseListView()
        {
            this.SeparatorVisibility = SeparatorVisibility.None;
            this.BackgroundColor = VariaveisTheme.BackgroundViewColor;
        }
    }
}
