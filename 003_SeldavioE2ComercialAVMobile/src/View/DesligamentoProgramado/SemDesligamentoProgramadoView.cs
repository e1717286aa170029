/*
 * Static page shown when there is no scheduled outage: it sets the title type from the client flag
 * (nickname title for clients, cooperative-name title otherwise) and displays the section title
 * above a single padded message. It keeps no state and makes no data calls.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.DesligamentoProgramado
{
    public class SemDesligamentoProgramadoView : UseContentPage
    {
        public SemDesligamentoProgramadoView(bool _cliente) : base(TipoTitulo.Personalizado)
        {
            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            // Page padding is zeroed so the title can reach the edges, and the spacing comes from
            // the inner stack's Thickness instead: 10 on the left and right, 20 on top and 10 at
            // the bottom.
            this.Padding = 0;
            var layoutUnidadeUsuario = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Desligamentos programados"),
                    new StackLayout
                    {
                        Style = ThemeStyle.StackContent,
                        Padding = new Thickness(10, 20, 10, 10),
                        Children =
                        {
                            new UseLabel
                            {
                                Text = "Não há nenhum desligamento programado.",
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            }
                        }
                    }
                }
            };

            this.Content = layoutUnidadeUsuario;
        }
    }
}
