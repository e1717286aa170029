/*
 * Renders one row of the service request list as a five-row grid of captions and values, each
 * bound to a property of the row's HistoricoSolicitacoesMobileDTO. The protocol label is bound
 * through a converter, and the start date through a date converter. When the binding context
 * changes, the row keeps a typed reference to its item. A tap on the protocol label uses that
 * reference to push a HistoricoAtendimento page for the row's CodigoAtendWeb.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.View.Protocolo;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.HistoricoSolicitacoes
{
    public class HistoricoSolicitacoesViewCell : UseStripedViewCell
    {
        UseLabel lbProtocolo;
        UseLabel lbIniciadoEm;
        UseLabel lbRequerente;
        UseLabel lbServico;
        UseLabel lbDescricao;
        UseLabel lbSituacao;

        Grid gridDadosView;

        /// <summary>
        /// Holds the row's current item for lbProtocolo_Clicked. It is null until the first
        /// non-null binding context arrives.
        /// </summary>
        HistoricoSolicitacoesMobileDTO protocolo;

        public HistoricoSolicitacoesViewCell()
        {
            initComponent();

            StackLayout viewLocal = new StackLayout {
                Style = ThemeStyle.StackContent,
                Children = {
                   gridDadosView
                }
            };
            View = viewLocal;

            // The handler runs each time the list assigns an item to this cell, so protocolo
            // follows the row being shown.
            BindingContextChanged += HistoricoSolicitacoesViewCell_BindingContextChanged;
        }

        void HistoricoSolicitacoesViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            // A null context is ignored, so protocolo keeps the previous item. A context of any
            // other type throws InvalidCastException at the cast.
            if (BindingContext == null) return;
            protocolo = (HistoricoSolicitacoesMobileDTO)BindingContext;
        }

        private void initComponent()
        {
            lbProtocolo = new UseLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Medium),
                FontAttributes = FontAttributes.Italic,
                TextColor = VariaveisTheme.CorTheme,
            };
            // The text comes from CodigoAtendWeb after it passes through AtendProtocoloConverter,
            // not from the raw value.
            lbProtocolo.SetBinding(UseLabel.TextProperty, "CodigoAtendWeb",
                converter: new AtendProtocoloConverter());
            // The label's Clicked event is the only way this row starts navigation.
            lbProtocolo.Clicked += lbProtocolo_Clicked;

            lbIniciadoEm = new UseLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            // DataSol is shown in the format held in VariaveisAmbiente.SIMPLE_DATE_FORMAT.
            lbIniciadoEm.SetBinding(UseLabel.TextProperty, "DataSol",
                converter: new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT));

            // Set to End so the status sits at the far side of the stack it shares with the
            // protocol label.
            lbSituacao = new UseLabel
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
            };
            lbSituacao.SetBinding(UseLabel.TextProperty, "NomeSituacao");

            // NoWrap keeps the value on one line, so a long name does not make the row taller; the
            // extra text is cut off.
            lbRequerente = new UseLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = Utils.FontSize(NamedSize.Small),
            };
            lbRequerente.SetBinding(UseLabel.TextProperty, "Requerente");

            lbServico = new UseLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = Utils.FontSize(NamedSize.Small),
            };
            lbServico.SetBinding(UseLabel.TextProperty, "NomeServico");

            lbDescricao = new UseLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.NoWrap,
            };
            lbDescricao.SetBinding(UseLabel.TextProperty, "Descricao");

            // There are five rows sized to their content and two columns split 4:6. For example,
            // in a 300-unit-wide cell the captions get 120 and the values 180, before column
            // spacing. Each child is added as (view, column, row).
            gridDadosView = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(4, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(6, GridUnitType.Star)}
                },
                Children =
                {
                    { new UseLabel {Text = "Protocolo: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Fill }, 0, 0 },
                    { new StackLayout {
                        // Protocol and status share the value cell of the first row and are laid
                        // out horizontally.
                        Style = ThemeStyle.StackPadraoExpandFill,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            lbProtocolo,
                            lbSituacao
                        }
                    }, 1, 0 },
                    { new UseLabel {Text = "Requerente: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Fill }, 0, 1 },
                    { lbRequerente , 1, 1 },
                    { new UseLabel {Text = "Iniciado em: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Fill }, 0, 2 },
                    { lbIniciadoEm, 1, 2 },
                    { new UseLabel {Text = "Serviço: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Fill }, 0, 3 },
                    { lbServico, 1, 3 },
                    { new UseLabel {Text = "Descrição: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Fill }, 0, 4 },
                    { lbDescricao, 1, 4 }
                }
            };
        }

        private void lbProtocolo_Clicked(object sender, EventArgs e)
        {
            // The page is pushed onto the navigation of the current page, and PushAsync is not
            // awaited, so the handler returns before the push is done.
            App.currentApp.GetCurrentPage().Navigation.PushAsync(new HistoricoAtendimento(true, protocolo.CodigoAtendWeb));
        }
    }
}
