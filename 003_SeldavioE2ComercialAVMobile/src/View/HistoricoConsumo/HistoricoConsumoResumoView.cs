/*
 * Builds a Xamarin.Forms page that summarises consumption history: a period picker, a list of
 * invoices under a matching column header, a totals grid and a link to an explanation page. The
 * page relies on an owning HistoricoConsumoView, which supplies the period list and receives
 * period changes through AtualizaFiltro. New data comes in through AtualizaDadosHistorico, which
 * rebinds the whole page to a fresh DTO. Each row is a HistoricoConsumoResumoViewCell that, for
 * energy invoices, makes the month label clickable and calls back into the page to load and open
 * that invoice's details. TipoFaturaConverter renders the month column from the whole row object.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Xamarin.Forms;
using System.Globalization;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;

namespace Seldavio.E2.Comercial.AV.Mobile.View.HistoricoConsumo
{
    public class HistoricoConsumoResumoView : UseContentPage
    {
        UsePicker pickerPeriodo;
        UseListView listView;
        UseLabel lbListaVazia;
        UseLabel lbTotalEnergia;
        UseLabel lbTotalTerceiros;
        UseLabel lbTotalOutros;
        UseLabel lbMediaConsumo;
        UseLabel lbEntendaSuaConta;
        Grid gridTotal;
        /// <summary>
        /// Owner page; it must be set before initComponent runs, because the picker setup reads its
        /// ListaPeriodos.
        /// </summary>
        HistoricoConsumoView historicoConsumoView;

        public HistoricoConsumoResumoView(HistoricoConsumoView _historicoConsumoView) : base(TipoTitulo.ApelidoUC)
        {
            this.Padding = 0;

            // Assigned before initComponent on purpose, since initComponent dereferences
            // historicoConsumoView to fill the picker.
            historicoConsumoView = _historicoConsumoView;
            // An empty DTO lets the bindings to Faturas, TotEnergia, TotCobTerceiros, TotOutrasCob
            // and MediaKwh resolve against defaults until AtualizaDadosHistorico supplies real
            // data.
            this.BindingContext = new HistoricoFaturasMobileDTO();

            this.initComponent();

            StackLayout stackRaiz = new StackLayout { Style = ThemeStyle.StackContent, Padding = 0 };
            stackRaiz.Children.Add(new UseTitle("Histórico de consumo", false));

            // lbListaVazia and listView sit next to each other because AtualizaDadosHistorico
            // shows exactly one of them, depending on whether any invoices came back.
            stackRaiz.Children.Add(new StackLayout {
                Style = ThemeStyle.StackContent, 
                Padding = new Thickness(10, 0, 10, 30),
                Children = {
                    pickerPeriodo,
                    lbListaVazia,
                    listView,
                    gridTotal,
                    lbEntendaSuaConta
                }
            });
            

            this.Content = stackRaiz;

        }

        private void initComponent()
        {
            // OBSERVAÇÃO: chamado acima no construtor
            this.lbEntendaSuaConta = new UseLabel
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                TextColor = VariaveisTheme.CorTheme,
                FontAttributes = FontAttributes.Italic,
                Text = "Entenda sua conta."
            };
            this.lbEntendaSuaConta.Clicked += LbEntendaSuaConta_Clicked;


            // DisplayMember and ValueMember tell the picker to show each period's Descricao and
            // identify it by Id.
            this.pickerPeriodo = new UsePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                ValueMember = "Id",
                ItemsSource = historicoConsumoView.ListaPeriodos

            };
            // ListaPeriodos needs at least one entry here, since the first item's Id is read
            // directly. This runs before the change handler below is attached, so this initial
            // choice cannot reach AtualizaFiltro.
            this.pickerPeriodo.Value = historicoConsumoView.ListaPeriodos.FirstOrDefault().Id;

            // Evento de alteração do picker de periodo
            this.pickerPeriodo.SelectedIndexChanged += PickerPeriodo_SelectedIndexChanged;


            this.listView = new UseListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(() => new HistoricoConsumoResumoViewCell(this)),

                Header = this.getHeader()
            };
            this.listView.ItemSelected += this.UseListView_ItemSelected;
            // The list's items follow Faturas on the current BindingContext, so replacing the
            // BindingContext in AtualizaDadosHistorico swaps the rows with no further code.
            this.listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Faturas");

            // Hidden at first and shown only when AtualizaDadosHistorico receives an empty Faturas
            // list.
            this.lbListaVazia = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                YAlign = TextAlignment.Start,
                Text = "Não há histórico disponível.",
                IsVisible = false
            };


            this.lbTotalEnergia = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold
            };
            // The binding runs the converter first and then applies stringFormat, so whatever text
            // DecimalToCurrencyConverter returns is shown with a "R$ " prefix.
            this.lbTotalEnergia.SetBinding(Label.TextProperty, "TotEnergia", converter: new DecimalToCurrencyConverter(), stringFormat: "R$ {0}");

            this.lbTotalTerceiros = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold
            };
            this.lbTotalTerceiros.SetBinding(Label.TextProperty, "TotCobTerceiros", converter: new DecimalToCurrencyConverter(), stringFormat: "R$ {0}");

            this.lbTotalOutros = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold
            };
            this.lbTotalOutros.SetBinding(Label.TextProperty, "TotOutrasCob", converter: new DecimalToCurrencyConverter(), stringFormat: "R$ {0}");

            this.lbMediaConsumo = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold
            };
            // No "R$" format here, because this row is a kWh average and not a money amount.
            this.lbMediaConsumo.SetBinding(Label.TextProperty, "MediaKwh", converter: new DecimalToNumberConverter());

            // Four auto-height rows, one per total, with a fixed 155-unit caption column and a
            // value column that takes the remaining width.
            this.gridTotal = new Grid
            {
                Padding = new Thickness(0, 15, 0, 15),
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(155, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // Captions go in column 0, and each row index matches the bound value label placed in
            // column 1 at the same row below.
            this.gridTotal.Children.Add(new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, Text = "Energia" },      0, 0);
            this.gridTotal.Children.Add(new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, Text = "Cobranças de terceiros" }, 0, 1);
            this.gridTotal.Children.Add(new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, Text = "Outras cobranças" },       0, 2);
            this.gridTotal.Children.Add(new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, Text = "Média consumo kWh" },      0, 3);

            this.gridTotal.Children.Add(this.lbTotalEnergia,  1, 0);
            this.gridTotal.Children.Add(this.lbTotalTerceiros, 1, 1);
            this.gridTotal.Children.Add(this.lbTotalOutros,   1, 2);
            this.gridTotal.Children.Add(this.lbMediaConsumo,   1, 3);
        }

        /// <summary>
        /// async void is used because this is an event handler; the explanation page is opened
        /// through the app's main navigation.
        /// </summary>
        private async void LbEntendaSuaConta_Clicked(object sender, EventArgs e)
        {
            await App.MainPageView.OpenInNavigation(new EntendaSuaConta.EntendaSuaContaView(), false);
        }

        /// <summary>
        /// The header's column ratios (2 : 2 : 1.5 : 3) are the same as the cell grid's in
        /// HistoricoConsumoResumoViewCell, so titles line up with row values; a change in one needs
        /// the same change in the other. Out of 8.5 star units, the value column gets 3, about 35%
        /// of the width.
        /// </summary>
        private Grid getHeader()
        {
            Grid grid = new Grid();

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            UseLabel lbMes = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Mês",
                FontAttributes = FontAttributes.Bold
            };
            grid.Children.Add(lbMes, 0,0);

            UseLabel lbVcto = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Vcto",
                FontAttributes = FontAttributes.Bold
            };
            grid.Children.Add(lbVcto, 1, 0);

            UseLabel lbPaga = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Pago",
                FontAttributes = FontAttributes.Bold
            };
            grid.Children.Add(lbPaga, 2, 0);

            UseLabel lbValor = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Text = "Valor (R$)",
                FontAttributes = FontAttributes.Bold
            };
            // EndAndExpand pushes the value title to the right edge, matching the right-aligned
            // amounts in the rows.
            grid.Children.Add(lbValor, 3, 0);

            return grid;
        }

        // Evento de alteração do picker de periodo
        private void PickerPeriodo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem has to be an EnumDado, and the text form of its Id has to parse as an
            // int, or this line throws.
            int idPeriodo = int.Parse((this.pickerPeriodo.SelectedItem as EnumDado).Id.ToString());
            // The owner handles the new period; this page only changes again when
            // AtualizaDadosHistorico is called.
            historicoConsumoView.AtualizaFiltro(idPeriodo);
        }

        public void AtualizaDadosHistorico(HistoricoFaturasMobileDTO _historicoDto, int _idPeriodo)
        {
            // Replacing the BindingContext refreshes every binding on the page at once: the list
            // items and all four totals.
            this.BindingContext = _historicoDto;

            // Faturas must be non-null; its count decides whether the list or the empty-state
            // label is shown.
            this.listView.IsVisible = _historicoDto.Faturas.Count > 0;
            this.lbListaVazia.IsVisible = _historicoDto.Faturas.Count == 0;

            // Se não desabilitar o evento ele chama duas vezes o metodo 
            this.pickerPeriodo.SelectedIndexChanged -= PickerPeriodo_SelectedIndexChanged;
            // Ids are compared through their string forms, and First throws unless _idPeriodo
            // matches an entry in ListaPeriodos.
            this.pickerPeriodo.SelectedItem = historicoConsumoView.ListaPeriodos.Where(p => p.Id.ToString().Equals(_idPeriodo.ToString())).First();
            // Value is set from the chosen item so that the picker's SelectedItem and Value point
            // to the same period.
            this.pickerPeriodo.Value = (this.pickerPeriodo.SelectedItem as EnumDado).Id;
            // The handler is attached again only after both assignments, so later user choices
            // still reach AtualizaFiltro.
            this.pickerPeriodo.SelectedIndexChanged += PickerPeriodo_SelectedIndexChanged;
        }

        /// <summary>
        /// Rows are not meant to stay selected; navigation happens through the month label instead.
        /// Setting SelectedItem to null raises ItemSelected again with null, and the guard below
        /// ends that second call.
        /// </summary>
        private void UseListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            (sender as UseListView).SelectedItem = null;
        }

        /// <summary>
        /// Shows a loading indicator, fetches the invoice summary by fatura.Id and opens
        /// DadosFaturaView with that summary and the invoice type. Any exception is shown through
        /// UseMsgError, and the finally block hides the indicator on both the success and the error
        /// path.
        /// </summary>
        public async void AbrirDetalhesFatura(HistoricoFaturasDadosFaturaDTO fatura)
        {
            try
            {
                AlertUtils.ShowLoading("Buscando faturas");

                FaturaResumidaMobileDTO faturaResumida = await FinanceiroController.GetRecuperaFatura(fatura.Id);

                await App.MainPageView.OpenInNavigation(new Financeiro.DadosFaturaView(faturaResumida, fatura.TipoFatura), false);
            }
            catch (Exception ex)
            {
                this.UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }

    /// <summary>
    /// Row cell for one HistoricoFaturasDadosFaturaDTO, laid out with the same four column ratios
    /// as the page header.
    /// </summary>
    public class HistoricoConsumoResumoViewCell : UseStripedViewCell
	{
        private UseLabel lbMes;
        private Grid gridDadosFatura;

        /// <summary>
        /// Back reference used only to start the invoice-detail navigation from LbMes_Clicked.
        /// </summary>
        private HistoricoConsumoResumoView parentView;

        public HistoricoConsumoResumoViewCell(HistoricoConsumoResumoView _parentView)
        {
            this.parentView = _parentView;
            this.initComponent();

            View = this.gridDadosFatura;

            // Subscribed after initComponent so that lbMes already exists when the handler styles
            // it and attaches the click.
            this.BindingContextChanged += HistoricoConsumoResumoViewCell_BindingContextChanged;
        }

        /// <summary>
        /// Runs whenever the list gives this cell a row object; a null context is skipped because
        /// there is no invoice to inspect.
        /// </summary>
        private void HistoricoConsumoResumoViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            if (this.BindingContext == null)
                return;

            // The context is cast with as and used at once, so it must be a
            // HistoricoFaturasDadosFaturaDTO. Only Energia invoices get the themed italic,
            // clickable month label.
            if ((this.BindingContext as HistoricoFaturasDadosFaturaDTO).TipoFatura == DebitosTipoFaturaMobile.Energia)
            {
                this.lbMes.Clicked += LbMes_Clicked;
                this.lbMes.TextColor = VariaveisTheme.CorTheme;
                this.lbMes.FontAttributes = FontAttributes.Italic;
            }
        }

        private void initComponent()
        {
            // RowSpacing applies only between rows, and this grid has a single auto row.
            this.gridDadosFatura = new Grid
            {
                Padding = 5,
                RowSpacing = 20,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            

            this.lbMes = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            // Path "." passes the whole DTO to the converter, because it needs both TipoFatura and
            // AnoMesOriginal to choose the text.
            this.lbMes.SetBinding(Label.TextProperty, new Binding(".", converter: new TipoFaturaConverter()));
            this.gridDadosFatura.Children.Add(this.lbMes, 0, 0);

            UseLabel lbVcto = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            // Shows only day and month of the due date, which keeps the narrow column on one line.
            lbVcto.SetBinding(Label.TextProperty, new Binding("Vcto", converter: new DateTimeConverter("dd/MM")));
            this.gridDadosFatura.Children.Add(lbVcto, 1, 0);

            UseLabel lbPaga = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            lbPaga.SetBinding(Label.TextProperty, new Binding("FaturaPaga", converter: new SimNaoConverter(false)));
            this.gridDadosFatura.Children.Add(lbPaga, 2, 0);

            UseLabel lbValor = new UseLabel
            {
                FontSize = Utils.FontSize(NamedSize.Medium),
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            // No "R$" prefix here, because the header title "Valor (R$)" already carries the
            // currency.
            lbValor.SetBinding(Label.TextProperty, new Binding("ValorTotal", converter: new DecimalToCurrencyConverter()));
            this.gridDadosFatura.Children.Add(lbValor, 3, 0);
        }

        private void LbMes_Clicked(object sender, EventArgs e)
        {
            // The clicked row's DTO supplies the Id and TipoFatura that AbrirDetalhesFatura uses
            // to fetch and open the invoice.
            var faturaClicada = this.BindingContext as HistoricoFaturasDadosFaturaDTO;
            this.parentView.AbrirDetalhesFatura(faturaClicada);
            
        }
    }

    /// <summary>
    /// One-way converter for the month column; it takes the whole row object, not one property.
    /// </summary>
    public class TipoFaturaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives empty text, which can happen while a cell has no context yet.
            if (value == null)
                return "";

            HistoricoFaturasDadosFaturaDTO dadosFatura = value as HistoricoFaturasDadosFaturaDTO;
            // For energy invoices the text is the two-digit month, a slash and the four-digit year
            // taken from AnoMesOriginal.
            if (dadosFatura.TipoFatura == DebitosTipoFaturaMobile.Energia)
            {
                return dadosFatura.AnoMesOriginal.ToString("MM/yyyy");
            }

            // Every other invoice type shows the fixed word "Outros" in place of a month.
            return "Outros";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The month label is display only, so nothing is converted back and an empty string is
            // returned.
            return "";
        }
    }
}
