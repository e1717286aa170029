/*
 * Xamarin.Forms pages that list a user's service requests and the history of one protocol.
 * AtendimentoView loads the latest N requests through ProtocoloController.GetHistoricoAtendimento,
 * where N comes from a picker offering 5, 10, 15 or 20. Tapping a row copies its
 * HistoricoAtendimentoWebMobileDTO into a DetalhesHistoricoDto and pushes DetalhesAtendimentoView.
 * Each row is drawn by AtendimentoViewCell, whose protocol label pushes HistoricoAtendimento for
 * that row's CodigoAtendWeb. HistoricoAtendimento loads the protocol's entries through
 * GetDadosProtocoloWebMobile. Both loaders show a loading indicator, hide it in finally, report
 * failures through UseMsgError, and swap the list for a message when the result is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.View.DetalhesAtendimento;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Protocolo
{
    /// <summary>
    /// Page listing recent service requests, with a picker that sets how many are fetched and rows
    /// that open a detail page.
    /// </summary>
    public class AtendimentoView : UseContentPage
    {
        UseLabel lbTitulo;
        UseLabel lbInfoRegistros;
        UsePicker pickerQuantidade;
        UseListView listaAtendimentos;
        StackLayout stackContent;

        /// <summary>
        /// Chooses the title type: true uses TipoTitulo.ApelidoUC, false uses TipoTitulo.NomeCoop.
        /// </summary>
        private bool cliente;
        /// <summary>
        /// The base is built with TipoTitulo.Personalizado and then switched by SetTipoTitle.
        /// buscaAtendimentos is async void, so the constructor returns before any data arrives and
        /// the list fills in later.
        /// </summary>
        public AtendimentoView(bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            cliente = _cliente;

            if (cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            this.Padding = 0;

            // initComponent must run before initLayout, because initLayout puts these fields into
            // StackLayouts; reversing the order would add null children.
            initComponent();
            initLayout();

            this.Content = stackContent;
            // The initial count of 5 matches the first entry of listaQuantidade, which is also the
            // picker's initial Value, so the list and the picker agree.
            buscaAtendimentos(5);
        }

        List<EnumDado> listaQuantidade
        {
            get
            {
                return new List<EnumDado>()
                {
                    new EnumDado(){ Id = "5", Descricao = "5 últimos" },
                    new EnumDado(){ Id = "10", Descricao = "10 últimos" },
                    new EnumDado(){ Id = "15", Descricao = "15 últimos" },
                    new EnumDado(){ Id = "20", Descricao = "20 últimos" },
                };
            }
        }


        void initComponent()
        {
            lbTitulo = new UseLabel()
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                Text = "Acompanhe o resultado de seus atendimentos.",
                FontSize = Utils.FontSize(Xamarin.Forms.NamedSize.Small)
            };

            pickerQuantidade = new UsePicker()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                ValueMember = "Id",
                ItemsSource = listaQuantidade
            };
            // The default is set before the handler is attached on the next line. Any
            // SelectedIndexChanged raised by this assignment therefore reaches no handler and does
            // not repeat the constructor's buscaAtendimentos(5).
            pickerQuantidade.Value = listaQuantidade.FirstOrDefault().Id;
            pickerQuantidade.SelectedIndexChanged += pickerQuantidade_SelectedIndexChanged;

            listaAtendimentos = new UseListView()
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(AtendimentoViewCell))
            };
            // Row taps open the detail page; see listaAtendimentos_ItemSelected.
            listaAtendimentos.ItemSelected += listaAtendimentos_ItemSelected;

            // Stays hidden until a search returns zero rows, then replaces the list.
            lbInfoRegistros = new UseLabel()
            {
                Text = "Não há nenhum atendimento ou serviço deste protocolo.",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
        }

        void initLayout()
        {
            StackLayout _stackLayout = new StackLayout()
            {
                Style = ThemeStyle.StackContentPadding,
                Children = {
                    lbTitulo,
                    pickerQuantidade,
                    listaAtendimentos,
                    lbInfoRegistros
                }
            };

            // Root layout: a title bar above the padded stack. The constructor assigns it to
            // Content.
            stackContent = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new Infra.Componentes.UseTitle.UseTitle("Atendimentos", false),
                    _stackLayout 
                }
            };
        }

        /// <summary>
        /// Turns the chosen entry's Id into a count and reloads. For example, "15 últimos" has Id
        /// "15", which gives buscaAtendimentos(15). A null SelectedItem is ignored.
        /// </summary>
        void pickerQuantidade_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pickerQuantidade.SelectedItem != null)
            {
                int qnt = int.Parse((pickerQuantidade.SelectedItem as EnumDado).Id.ToString());
                buscaAtendimentos(qnt);
            }
        }

        /// <summary>
        /// Copies the row into the detail DTO. NomeStatus fills both NomeSituacao and NomeStatus,
        /// Observacao becomes Retorno, and NomeTipo becomes NomeServico. Clearing the selection
        /// afterwards lets the same row be tapped again. That reset raises ItemSelected with null,
        /// which the early return absorbs.
        /// </summary>
        async void listaAtendimentos_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if(e.SelectedItem==null)
            {
                return;
            }
            var item = e.SelectedItem as HistoricoAtendimentoWebMobileDTO;
            DetalhesHistoricoDto detalhes = new DetalhesHistoricoDto()
            {
                CodigoAtendWeb = item.CodigoAtendWeb,
                NomeSituacao = item.NomeStatus,
                DataHora = item.DataHora,
                Requerente = item.Nome,
                Solicitacao = item.Solicitacao,
                Retorno = item.Observacao,
                NomeStatus = item.NomeStatus,
                NomeServico = item.NomeTipo
            };

            // The push is awaited before the selection is cleared, so the clearing happens after
            // navigation has been started.
            await Navigation.PushAsync(new DetalhesAtendimentoView("Detalhes do atendimento", detalhes));
            (sender as UseListView).SelectedItem = null;
        }

        /// <summary>
        /// async void, so exceptions inside try are shown through UseMsgError rather than thrown to
        /// the caller. finally hides the loading indicator on both success and failure. A new
        /// ProtocoloController is created for each call.
        /// </summary>
        async void buscaAtendimentos(int quantidade)
        {
            try
            {
                AlertUtils.ShowLoading("Buscando atendimentos");

                List<HistoricoAtendimentoWebMobileDTO> _lista = await new ProtocoloController().GetHistoricoAtendimento(quantidade);
                listaAtendimentos.ItemsSource = _lista;
                // With an empty result the list is hidden and lbInfoRegistros shows instead.
                listaAtendimentos.IsVisible = _lista.Count > 0;
                lbInfoRegistros.IsVisible = _lista.Count == 0;
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally {
                AlertUtils.HideLoading();
            }
        }
    }


    /// <summary>
    /// Row template for AtendimentoView. It is a two-column grid of captions and values, and each
    /// value label is bound to a property of HistoricoAtendimentoWebMobileDTO.
    /// </summary>
    public class AtendimentoViewCell : UseStripedViewCell
    {
        StackLayout stackCell;
        UseLabel lbProtocolo;
        UseLabel lbStatus;
        UseLabel lbRequerente;
        UseLabel lbServico;
        UseLabel lbDescricao;
        UseLabel lbResposta;
        /// <summary>
        /// The row's DTO, captured when the binding context changes and read by the protocol
        /// label's tap handler.
        /// </summary>
        HistoricoAtendimentoWebMobileDTO protocolo;
        public AtendimentoViewCell()
        {
            initComponent();
            initLayout();

            this.View = stackCell;

            BindingContextChanged += AtendimentoViewCell_BindingContextChanged;
        }

        /// <summary>
        /// Null contexts are ignored, so protocolo keeps its previous value. A non-null context is
        /// cast directly, and anything other than HistoricoAtendimentoWebMobileDTO throws
        /// InvalidCastException.
        /// </summary>
        private void AtendimentoViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }

            protocolo = (HistoricoAtendimentoWebMobileDTO)BindingContext;

        }

        void initComponent()
        {
            lbProtocolo = new UseLabel()
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                FontSize = Utils.FontSize(Xamarin.Forms.NamedSize.Medium),
                FontAttributes = Xamarin.Forms.FontAttributes.Italic,
                TextColor = VariaveisTheme.CorTheme
            };
            // Shows CodigoAtendWeb formatted by AtendProtocoloConverter. It is the only label that
            // reacts to taps; the others set InputTransparent so a tap on them falls through to
            // row selection.
            lbProtocolo.SetBinding(Label.TextProperty, new Binding("CodigoAtendWeb", converter: new AtendProtocoloConverter()));
            // Clicked is a UseLabel event; it opens this row's protocol history.
            lbProtocolo.Clicked += lbProtocolo_Clicked;

            // Shares row 0 with lbProtocolo and is pushed to the end of the horizontal stack.
            lbStatus = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true
            };
            lbStatus.SetBinding(Label.TextProperty, "NomeStatus");

            // NoWrap keeps the value on a single line, so rows keep their height when texts are
            // long; the same setting is used for the labels below.
            lbRequerente = new UseLabel()
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true,
                LineBreakMode = LineBreakMode.NoWrap
            };
            lbRequerente.SetBinding(Label.TextProperty, "Nome");

            lbServico = new UseLabel()
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true,
                LineBreakMode = LineBreakMode.NoWrap
            };
            lbServico.SetBinding(Label.TextProperty, "NomeTipo");

            lbDescricao = new UseLabel()
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true,
                LineBreakMode = LineBreakMode.NoWrap
            };
            lbDescricao.SetBinding(Label.TextProperty, "Solicitacao");

            lbResposta = new UseLabel()
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true,
                LineBreakMode = LineBreakMode.NoWrap
            };
            lbResposta.SetBinding(Label.TextProperty, "Observacao");
        }

        /// <summary>
        /// The current page is taken from App.currentApp to push from. The first argument is true
        /// when VariaveisAmbiente.UCLogada is set, which picks the history page's title type. The
        /// id comes from the captured protocolo. PushAsync is not awaited here.
        /// </summary>
        void lbProtocolo_Clicked(object sender, EventArgs e)
        {
            Page currentPage = App.currentApp.GetCurrentPage();
            currentPage.Navigation.PushAsync(new HistoricoAtendimento(VariaveisAmbiente.UCLogada != null, protocolo.CodigoAtendWeb));

        }

        void initLayout()
        {
            // Five auto-height rows, one per field. Star widths 4 and 6 split the width 40% for
            // captions and 60% for values.
            Grid grid = new Grid()
            {
                RowDefinitions = {
                    new RowDefinition{ Height= new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition{ Height= new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition{ Height= new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition{ Height= new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition{ Height= new GridLength(1, GridUnitType.Auto)}
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                }
            };

            // Caption labels are InputTransparent, so taps reach row selection instead of stopping
            // on the label.
            grid.Children.Add(new UseLabel()
            {
                Text = "Protocolo: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                InputTransparent = true
            }, 0, 0);

            // Protocol code and status share column 1 of row 0, side by side.
            grid.Children.Add(new StackLayout()
            {
                Style = ThemeStyle.StackPadraoExpandFill,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lbProtocolo,
                    lbStatus
                }
            }, 1, 0);

            grid.Children.Add(new UseLabel()
            {
                Text = "Requerente: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                InputTransparent = true
            }, 0, 1);
            grid.Children.Add(lbRequerente, 1, 1);

            grid.Children.Add(new UseLabel()
            {
                Text = "Serviço: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                InputTransparent = true
            }, 0, 2);
            grid.Children.Add(lbServico, 1, 2);

            grid.Children.Add(new UseLabel()
            {
                Text = "Descrição: ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                InputTransparent = true
            }, 0, 3);
            grid.Children.Add(lbDescricao, 1, 3);

            // The "Resposta" caption is the only bold caption.
            grid.Children.Add(new UseLabel()
            {
                Text = "Resposta: ",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                InputTransparent = true
            }, 0, 4);
            grid.Children.Add(lbResposta, 1, 4);

            // Pads the grid by 5 on all sides; this stack becomes the cell's View.
            stackCell = new StackLayout()
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { grid }
            };
        }
    }

    /// <summary>
    /// Page listing the entries of one protocol, titled with its formatted number. Its rows are for
    /// display only.
    /// </summary>
    public class HistoricoAtendimento : UseContentPage
    {
        UseListView listaHistorico;
        UseLabel lbInfoRegistros;
        /// <summary>
        /// The protocol being shown, used for the title and the data request.
        /// </summary>
        int idAtendWeb;

        public HistoricoAtendimento(bool _cliente = true, int? _idAtendWeb=null):base(TipoTitulo.Personalizado)
        {
            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            // With no id passed, the logged-in authorization's AtendWeb.Id is used. This must be
            // set before initLayout, which builds the title from it.
            this.idAtendWeb = _idAtendWeb.HasValue ? _idAtendWeb.Value : VariaveisAmbiente.Authorization.AtendWeb.Id;
            this.Padding = 0;
            initComponent();
            initLayout();

            // Unlike AtendimentoView, Content is assigned inside initLayout. The load is async
            // void and finishes after the constructor returns.
            buscaHistorico();
        }

        void initComponent()
        {
            listaHistorico = new UseListView()
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(HistoricoAtendimentoViewCell))
            };
            listaHistorico.ItemSelected += listaHistorico_ItemSelected;

            lbInfoRegistros = new UseLabel()
            {
                Text = "Não há nenhum atendimento ou serviço deste protocolo.",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
        }

        void initLayout()
        {
            // The message sits above the list, but after a load only one of the two is visible.
            StackLayout _stackLayout = new StackLayout()
            {
                Style = ThemeStyle.StackContentPadding,
                Children = {
                    lbInfoRegistros,
                    listaHistorico
                }
            };

            StackLayout stackContent = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new Infra.Componentes.UseTitle.UseTitle("Protocolo "+Utils.FormatterProtocolo(idAtendWeb.ToString()), false),
                    _stackLayout
                }
            };

            this.Content = stackContent;

        }

        /// <summary>
        /// Selection has no action here; it is cleared so no row stays highlighted. The null event
        /// raised by clearing it returns early.
        /// </summary>
        void listaHistorico_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            (sender as UseListView).SelectedItem = null;
        }

        async void buscaHistorico()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando atendimentos e serviços");

                // Requests the entries for idAtendWeb; an empty list shows lbInfoRegistros instead
                // of the list.
                List<ProtocoloWebMobileDTO> _lista = await new ProtocoloController().GetDadosProtocoloWebMobile(idAtendWeb);
                listaHistorico.ItemsSource = _lista;
                // An empty protocol shows the message in place of the list.
                listaHistorico.IsVisible = _lista.Count > 0;
                lbInfoRegistros.IsVisible = _lista.Count == 0;
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }
}
