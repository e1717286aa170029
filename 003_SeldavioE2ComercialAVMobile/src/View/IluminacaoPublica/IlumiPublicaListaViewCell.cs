/*
 * Defines the row shown for each lighting contact: labels bound by property name to an
 * IlumiPublicaModel's NomeCidade, NomeResponsavel and TelefoneResponsavel, placed in a two-column
 * grid with the phone icon and number on the right. The constructor builds the controls, then the
 * grid, then assigns the grid as the cell's View, so each step finds the fields the previous one
 * set. Clicking either the icon or the phone label dials the text currently bound to the phone
 * label.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.IluminacaoPublica
{
    public class IlumiPublicaListaViewCell : UseStripedViewCell
    {
        UseLabel lbNomeCidade;
        UseLabel lbResponsavel;
        UseLabel lbResponsavelNome;
        UseLabel lbTelefone;
        UseImage imgTelefone;
        Grid grid;
        public IlumiPublicaListaViewCell()
        {
            initComponent();
            initLayout();
            View = grid;
        }
        private void initComponent()
        {
            lbNomeCidade = new UseLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Bold,
                FontSize = Utils.FontSize(NamedSize.Large),
            };

            // Bindings use property-name strings and resolve against the row's BindingContext
            // supplied by the list view. If a model property is renamed, the label stays blank
            // with no compile error.
            lbNomeCidade.SetBinding(Label.TextProperty, "NomeCidade");

            lbResponsavel = new UseLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Micro),
                Text = "Responsável pela iluminação:"
            };

            lbResponsavelNome = new UseLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Micro)
            };

            lbResponsavelNome.SetBinding(Label.TextProperty, "NomeResponsavel");

            imgTelefone = new UseImage(true)
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ImgTelefone"
            };

            imgTelefone.Clicked += imgTelefone_Clicked;

            lbTelefone = new UseLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                FontSize = Utils.FontSize(NamedSize.Micro),
                TextColor = VariaveisTheme.CorTheme,
                FontAttributes = FontAttributes.Italic
            };

            lbTelefone.SetBinding(Label.TextProperty, "TelefoneResponsavel");
            lbTelefone.Clicked += lbTelefone_Clicked;
        }

        private void initLayout()
        {

            // The single Auto row sizes to the taller of the two stacks, and the columns split the
            // width 7:3 by star sizing. For a row 300 units wide, padding of 5 on each side leaves
            // 290, which gives 203 to the text column and 87 to the phone column.
            grid = new Grid
            {
                Padding = 5,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{
                        Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition{
                        Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            var stackLabel = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    lbNomeCidade,
                    lbResponsavel,
                    lbResponsavelNome
                }
            };

            var stackTelefone = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    imgTelefone,
                    lbTelefone
                }
            };

            // Grid.Children.Add takes the view, then the column, then the row: the city text goes
            // to column 0 and the phone stack to column 1, both in row 0.
            grid.Children.Add(stackLabel, 0, 0);
            grid.Children.Add(stackTelefone, 1, 0);

        }

        /// <summary>
        /// Reads the number from lbTelefone rather than from the model, so it dials whatever the
        /// binding last put into this row's label.
        /// </summary>
        void imgTelefone_Clicked(object sender, EventArgs e)
        {
            new Utils().DiscarNumeroTelefone(lbTelefone.Text);
        }

        /// <summary>
        /// Performs the same action as the icon handler, so tapping the printed number also dials
        /// it.
        /// </summary>
        private void lbTelefone_Clicked(object sender, EventArgs e)
        {
            new Utils().DiscarNumeroTelefone(lbTelefone.Text);
        }
    }


}
