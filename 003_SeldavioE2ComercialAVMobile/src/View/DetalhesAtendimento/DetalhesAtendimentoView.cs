/*
 * Shows the details of one service request as a read-only form bound to a DetalhesHistoricoDto.
 * The constructor sets the DTO as BindingContext and calls initComponent. That method creates the
 * value labels, binds each one to a DTO property and lays them out in a two-column grid of
 * captions and values. The constructor then hides the reply row when the DTO has no Retorno text
 * and wraps the grid under a title inside a scroll view. Tapping the protocol label opens the
 * request history for that protocol code.
 */
using System;
using Xamarin.Forms;

using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.View.Protocolo;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;

namespace Seldavio.E2.Comercial.AV.Mobile.View.DetalhesAtendimento
{
    public class DetalhesAtendimentoView : UseContentPage
    {
        private UseLabel lbProtocolo; 
        private UseLabel lbStatus; 
        private UseLabel lbRequerente;
        private UseLabel lbServico;
        private UseLabel lbDescricao;
        private UseLabel lbData;
        private UseLabel lbResposta;
        private UseLabel lbTituloResposta;
        private Grid gridDadosAtendimento;

        /// <summary>
        /// _titulo is shown only in the UseTitle header. Every other text comes from bindings on
        /// the DTO.
        /// </summary>
        public DetalhesAtendimentoView(string _titulo, DetalhesHistoricoDto _modelDTO) : base(TipoTitulo.ApelidoUC)
        {
            BindingContext = _modelDTO;
            initComponent();
            // initComponent must run before these two lines because it creates the labels. When
            // Retorno is null or empty, both the caption and the value are hidden, leaving that
            // grid row with no visible content.
            lbTituloResposta.IsVisible = !string.IsNullOrEmpty(_modelDTO.Retorno);
            lbResposta.IsVisible = !string.IsNullOrEmpty(_modelDTO.Retorno); 
            Content = new ScrollView() {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout() {
                    Style = ThemeStyle.StackContent,
                    Children = {
                        new UseTitle(_titulo, false),
                        new StackLayout() {
                            Style = ThemeStyle.StackContentPadding,
                            Children = {
                                gridDadosAtendimento
                            }
                        },
                    }
                }
            };
        }

        private void initComponent()
        {
           // The protocol label is italic and uses the theme color, which sets it apart as the
           // tappable item on the form.
           lbProtocolo = new UseLabel() {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Medium),
                FontAttributes= FontAttributes.Italic,
                TextColor = VariaveisTheme.CorTheme
           };
            // The raw CodigoAtendWeb value passes through AtendProtocoloConverter before display.
            // The Clicked handler uses the unconverted code from the DTO.
            lbProtocolo.SetBinding(Label.TextProperty, new Binding("CodigoAtendWeb", converter: new AtendProtocoloConverter()));
            lbProtocolo.Clicked += LbProtocolo_Clicked;
            // Status is end-aligned, so it sits at the right of the same cell as the protocol.
            lbStatus = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            lbStatus.SetBinding(Label.TextProperty, new Binding("NomeStatus"));
            
            lbRequerente = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.WordWrap       
            };
            lbRequerente.SetBinding(Label.TextProperty, new Binding("Requerente"));
            lbServico = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                FontSize = Utils.FontSize(NamedSize.Small),
                LineBreakMode = LineBreakMode.WordWrap
            };
            lbServico.SetBinding(Label.TextProperty, new Binding("NomeServico"));
            lbDescricao = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lbDescricao.SetBinding(Label.TextProperty, new Binding("Solicitacao"));
            lbResposta = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lbResposta.SetBinding(Label.TextProperty, new Binding("Retorno"));
            lbData = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap
            };
            // The converter is given the pattern day/month/four-digit year for DataHora.
            lbData.SetBinding(Label.TextProperty, new Binding("DataHora", converter: new DateTimeConverter("dd/MM/yyyy")));

            // The reply caption is top-aligned so it lines up with the first line of a long,
            // wrapping reply.
            lbTituloResposta = new UseLabel() { Text = "Resposta: ", FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, YAlign = TextAlignment.Start };

            // The first column is a fixed 120 units wide for captions, and the second takes all
            // remaining width for values.
            gridDadosAtendimento = new Grid
            {
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(120,GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // The protocol and status labels share the value cell of the first row.
            var stackLayout = new StackLayout
            {
                Style = ThemeStyle.StackPadraoExpandFill,
                Orientation = StackOrientation.Horizontal,
                Children = { lbProtocolo, lbStatus},
            };

           
            // Each row puts a caption in column 0 and its bound value in column 1. The Serviço and
            // Descrição captions are top-aligned because their values wrap over several lines.
            gridDadosAtendimento.Children.Add(new UseLabel() { Text = "Protocolo: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, YAlign = TextAlignment.Center }, 0, 0);
            gridDadosAtendimento.Children.Add(stackLayout, 1, 0);
            gridDadosAtendimento.Children.Add(new UseLabel() { Text = "Data: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, YAlign = TextAlignment.Center}, 0, 1);
            gridDadosAtendimento.Children.Add(lbData, 1, 1);
            gridDadosAtendimento.Children.Add(new UseLabel() { Text = "Requerente: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, YAlign = TextAlignment.Center }, 0, 2);
            gridDadosAtendimento.Children.Add(lbRequerente, 1, 2);
            gridDadosAtendimento.Children.Add(new UseLabel() { Text = "Serviço: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, YAlign = TextAlignment.Start}, 0, 3);
            gridDadosAtendimento.Children.Add(lbServico, 1, 3);
            gridDadosAtendimento.Children.Add(new UseLabel() { Text = "Descrição: ", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, YAlign = TextAlignment.Start }, 0, 4);
            gridDadosAtendimento.Children.Add(lbDescricao, 1, 4);
            // The reply goes in the last row, and its visibility has already been decided by the
            // constructor.
            gridDadosAtendimento.Children.Add(lbTituloResposta, 0, 5);
            gridDadosAtendimento.Children.Add(lbResposta, 1, 5);
        }

        /// <summary>
        /// The handler is async void, so any exception thrown by the navigation is not caught here.
        /// </summary>
        private async void LbProtocolo_Clicked(object sender, EventArgs e)
        {
            // The first argument is true only when a consumer unit is logged in. The protocol code
            // is read back from the DTO set as BindingContext in the constructor.
            await App.MainPageView.OpenInNavigation(new HistoricoAtendimento((VariaveisAmbiente.UCLogada != null), (BindingContext as DetalhesHistoricoDto).CodigoAtendWeb), false);
        }
    }
}
