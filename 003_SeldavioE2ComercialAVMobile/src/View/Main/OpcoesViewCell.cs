/*
 * Draws one menu entry as a horizontal row of separator line, icon and description. It switches
 * which of those show based on the bound MenuItemOpcoes. All three views are created once in
 * initComponent and kept in fields, and the binding-context handler reuses them for every item the
 * cell displays. The description text comes from a binding to Title, while the icon, visibility
 * and boldness are set by hand in the handler.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Main
{
    public class OpcoesViewCell : ViewCell
    {
        UseLabel lbDescricao;
        Infra.Componentes.UseImage.UseImage imgIcone;
        Infra.Componentes.UseLine.UseLine lineSeparador;

        public OpcoesViewCell()
        {
            // Must run first, since the fields it fills are added to mainStack right after.
            initComponent();

            StackLayout mainStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20,
                Padding = 5
            };

            mainStack.Children.Add(lineSeparador);
            mainStack.Children.Add(imgIcone);
            mainStack.Children.Add(lbDescricao);

            View = mainStack;

            BindingContextChanged += OpcoesViewCell_BindingContextChanged;
        }

        void OpcoesViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext == null)
                return;

            // This is a direct cast, so a non-null context of any other type throws
            // InvalidCastException here.
            MenuItemOpcoes item = (MenuItemOpcoes)BindingContext;

            // The icon is assigned even for separators and titles, where it is then hidden.
            imgIcone.Source = item.IconSource;

            // IsSeparador is tested before IsTitulo, so an item with both flags set shows only the
            // line.
            if (item.IsSeparador)
            {
                lbDescricao.IsVisible = false;
                imgIcone.IsVisible = false;
                lineSeparador.IsVisible = true;
            }
            else if (item.IsTitulo)
            {
                lbDescricao.IsVisible = true;
                imgIcone.IsVisible = false;
                lineSeparador.IsVisible = false;
                // Boldness is set explicitly in both visible branches because a reused cell may
                // carry the weight left by its previous item.
                lbDescricao.FontAttributes = FontAttributes.Bold;
            }
            else
            {
                lbDescricao.IsVisible = true;
                imgIcone.IsVisible = true;
                lineSeparador.IsVisible = false;
                lbDescricao.FontAttributes = FontAttributes.None;
            }
        }

        void initComponent()
        {
            //Text
            lbDescricao = new UseLabel()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                InputTransparent = true
            };
            // Binds to the context's Title, so the text follows the bound item without the handler
            // touching it.
            lbDescricao.SetBinding(Label.TextProperty, "Title");

            //Imagem
            imgIcone = new Infra.Componentes.UseImage.UseImage(true)
            {
                HeightRequest = App.IsTablet ? 50 : 30,
                WidthRequest = App.IsTablet ? 50 : 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true,
            };

            //Linha
            lineSeparador = new Infra.Componentes.UseLine.UseLine()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
