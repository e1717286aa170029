/*
 * Draws one side-menu row as an icon and a text label side by side. The label follows the item's
 * Title through a data binding. The icon is copied by hand each time the cell's BindingContext
 * changes, so the two are updated in different ways.
 */
using System;


using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;

namespace Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Main
{
    public class OpcoesViewCell : ViewCell
    {
        UseLabel lbDescricao;
        UseImage imgIcone;

        public OpcoesViewCell()
        {
            initComponent();

            var layEntrada = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20,
                Padding = 5,
                Children =
                {
                    imgIcone,
                    lbDescricao
                }
            };

            View = layEntrada;
            // The handler writes into imgIcone, which initComponent has already created before
            // this subscription.
            BindingContextChanged += OpcoesViewCell_BindingContextChanged;
        }

        private void OpcoesViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            // A null context leaves the current icon as it is instead of failing the cast below.
            if (BindingContext == null)
            {
                return;
            }

            // This direct cast throws if the list supplies any item that is not a MenuItemOpcoes.
            var itemMenu = (MenuItemOpcoes)BindingContext;
            imgIcone.Source = itemMenu.IconSource;
        }

        void initComponent()
        {
            lbDescricao = new UseLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                InputTransparent = true
            };
            lbDescricao.SetBinding(Label.TextProperty, "Title");

            // Icons are 50 units square when App.IsTablet is true and 30 units square otherwise.
            imgIcone = new UseImage(true)
            {
                HeightRequest = App.IsTablet ? 50 : 30,
                WidthRequest = App.IsTablet ? 50 : 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
        }
    }
}
