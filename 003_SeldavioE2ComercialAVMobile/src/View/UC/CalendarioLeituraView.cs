/*
 * Shows a read-only table of upcoming meter-reading dates for a consumer unit from a list of
 * CalendarioLeituraMobileDTO passed in by the caller. CalendarioLeituraView builds an intro label
 * and a list view whose header grid holds the column titles. Each row is rendered by
 * CalendarioLeituraViewCell, which binds three labels to the item's CompetenciaStr, LeituraStr and
 * ApresentacaoStr properties. Header and cell use the same 3:4:4 star columns, so titles line up
 * with the values. Selecting a row is cleared at once, so the list works only as a display.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;

using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.UC
{
    public class CalendarioLeituraView : UseContentPage
    {
        #region Components
        UseLabel lbTitulo;
        UseListView listaCalendario;
        #endregion Components

        #region Attributes
        /// <summary>
        /// Kept as given and used directly as ItemsSource. A List does not raise change
        /// notifications, so later changes to it are not shown.
        /// </summary>
        List<CalendarioLeituraMobileDTO> model;
        #endregion Attributes

        public CalendarioLeituraView(List<CalendarioLeituraMobileDTO> _model) : base(TipoTitulo.ApelidoUC)
        {
            this.Padding = 0;
            model = _model;
            // Builds lbTitulo and listaCalendario first, because the layout below places those
            // fields.
            this.initComponent();

            this.Content = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Calendário de leitura", false),
                    new StackLayout()
                    {
                        Style = ThemeStyle.StackContentPadding,
                        Children =
                        {
                            lbTitulo,
                            new StackLayout()
                            {
                                Padding = new Thickness(0,20,0,0),
                                Style = ThemeStyle.StackContent,
                                Children =
                                {
                                    listaCalendario
                                }
                            }
                        }
                    }
                }
            };
        }

        private void initComponent()
        {
            lbTitulo = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Saiba a data das próximas leituras em sua Unidade Consumidora",
                FontSize = Utils.FontSize(NamedSize.Small)
            };

            // Rows may have different heights, and each item gets its own
            // CalendarioLeituraViewCell bound to that item.
            this.listaCalendario = new UseListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = model,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(CalendarioLeituraViewCell))
            };

            // Selection is cancelled in the handler, so rows cannot stay highlighted.
            listaCalendario.ItemSelected += listaCalendario_ItemSelected;

            listaCalendario.Header = getHeader();

        }

        /// <summary>
        /// Builds one auto-height row of bold titles, "Mês", "Leitura" and "Apresentação", in a
        /// grid. The columns match the cell grid so each title sits over its value.
        /// </summary>
        private Grid getHeader()
        {
            Grid gridHeader = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Star widths 3:4:4 split the width into elevenths, e.g. 330 units give 90, 120 and
            // 120.
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });

            gridHeader.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            UseLabel lblTitMes = new UseLabel()
            {
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Mês",
                FontAttributes = FontAttributes.Bold
            };

            // Children.Add(view, column, row): month title in column 0 of the only row.
            gridHeader.Children.Add(lblTitMes, 0, 0);


            UseLabel lblTitLeitura = new UseLabel()
            {
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Leitura",
                FontAttributes = FontAttributes.Bold
            };

            gridHeader.Children.Add(lblTitLeitura, 1, 0);

            UseLabel lblTitApresentacao = new UseLabel()
            {
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Apresentação",
                FontAttributes = FontAttributes.Bold
            };

            gridHeader.Children.Add(lblTitApresentacao, 2, 0);

            return gridHeader;
        }

        /// <summary>
        /// Clears the selection right after a tap. Setting SelectedItem to null raises ItemSelected
        /// again with a null item, which the early return ignores.
        /// </summary>
        private void listaCalendario_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((UseListView)sender).SelectedItem = null;
        }
    }

    /// <summary>
    /// Row template for the calendar list, a grid with the same 3:4:4 columns as the header.
    /// </summary>
    public class CalendarioLeituraViewCell : UseStripedViewCell
    {
        Grid gridDadosLeitura;

        public CalendarioLeituraViewCell()
        {
            this.initComponent();
            // The grid is the cell's whole content; values come from bindings on the row's item.
            this.View = this.gridDadosLeitura;
        }


        private void initComponent()
        {
            // Padding of 5 on all sides of each row.
            gridDadosLeitura = new Grid()
            {
                Padding = 5
            };

            gridDadosLeitura.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            gridDadosLeitura.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
            gridDadosLeitura.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
            gridDadosLeitura.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            UseLabel lblMes = new UseLabel()
            {
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            // Month column shows the item's CompetenciaStr; the item must expose this exact
            // property name or the label stays empty.
            lblMes.SetBinding(UseLabel.TextProperty, "CompetenciaStr");

            gridDadosLeitura.Children.Add(lblMes, 0, 0);

            UseLabel lblLeitura = new UseLabel()
            {
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            // Reading-date column, bound to LeituraStr.
            lblLeitura.SetBinding(UseLabel.TextProperty, "LeituraStr");

            gridDadosLeitura.Children.Add(lblLeitura, 1, 0);

            UseLabel lblApresentacao = new UseLabel()
            {
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            // Presentation column, bound to ApresentacaoStr and placed in the third column.
            lblApresentacao.SetBinding(UseLabel.TextProperty, "ApresentacaoStr");

            gridDadosLeitura.Children.Add(lblApresentacao, 2, 0);
        }
    }
}
