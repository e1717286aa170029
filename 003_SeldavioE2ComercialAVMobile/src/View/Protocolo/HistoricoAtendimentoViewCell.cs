/*
 * Row template for a service-history list. It is a two-column grid, with fixed captions on the
 * left and bound values on the right, placed in a padded stack. The values bind to the row item's
 * Data, NomeTipo, Solicitacao and Observacao properties, and Data goes through a
 * DateTimeConverter. initComponent must run before the constructor adds gridDadosView to the
 * container.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Protocolo
{
    public class HistoricoAtendimentoViewCell : UseStripedViewCell
    {
        UseLabel lbData;
        UseLabel lbTipo;
        UseLabel lbDescricao;
        UseLabel lbResposta;
        Grid gridDadosView;

        public HistoricoAtendimentoViewCell()
        {
            // Creates the labels and gridDadosView that the container below adds, so it has to
            // come first.
            initComponent();

            var viewContainer = new StackLayout()
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            viewContainer.Children.Add(gridDadosView);
            View = viewContainer;
        }

        void initComponent()
        {
            #region Components

            lbData = new UseLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Medium)
            };
            // The converter turns Data into day/month/four-digit-year followed by 24-hour hours
            // and minutes.
            lbData.SetBinding(Label.TextProperty, "Data", BindingMode.Default, new DateTimeConverter("dd/MM/yyyy HH:mm"));

            lbTipo = new UseLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            lbTipo.SetBinding(Label.TextProperty, "NomeTipo");

            lbDescricao = new UseLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            lbDescricao.SetBinding(Label.TextProperty, "Solicitacao");

            lbResposta = new UseLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            lbResposta.SetBinding(Label.TextProperty, "Observacao");
            #endregion

            #region Container
            // Auto rows take the height of their tallest child, so a long description or answer
            // makes its row taller. The 4:6 star widths split the row 40% to 60%; for example, 300
            // units of width give 120 to the captions and 180 to the values.
            gridDadosView = new Grid()
            {
                RowDefinitions =
                {
                  new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                  new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                  new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                  new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                  new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)}
                },
                ColumnDefinitions =
                {
                  new ColumnDefinition{Width=new GridLength(4,GridUnitType.Star)},
                  new ColumnDefinition{Width=new GridLength(6,GridUnitType.Star)}
                }
            };

            // This caption uses the medium size to match lbData, while the other captions keep the
            // label's default size.
            gridDadosView.Children.Add(new UseLabel
            {
                Text = "Data: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Medium)
            }
            , 0, 0);
            gridDadosView.Children.Add(lbData, 1, 0);

            gridDadosView.Children.Add(new UseLabel
            {
                Text = "Tipo: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            }
            , 0, 1);
            gridDadosView.Children.Add(lbTipo, 1, 1);

            gridDadosView.Children.Add(new UseLabel
            {
                Text = "Descrição: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            }
            , 0, 2);
            gridDadosView.Children.Add(lbDescricao, 1, 2);

            // The Resposta caption is bold to set the answer apart from the request fields above
            // it.
            gridDadosView.Children.Add(new UseLabel
            {
                Text = "Resposta: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Bold
            }
            , 0, 3);
            gridDadosView.Children.Add(lbResposta, 1, 3);
            #endregion
        }
    }
}
