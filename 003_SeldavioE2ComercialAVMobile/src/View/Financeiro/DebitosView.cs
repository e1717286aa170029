/*
 * Lists the pending debits of the current unit, shows their summed total, and lets the user open a
 * bill's details, download its PDF or view its barcode. DebitosView builds the page, then loads
 * the debits from FinanceiroController and binds them to a list whose rows are DebitosViewCell
 * instances. Each cell holds a reference to the page and sends its PDF and barcode taps back to
 * AbrirPDF and AbrirCodigoDeBarra, which do the fetching and navigation. Every remote call is
 * wrapped by AlertUtils.ShowLoading, and a finally block hides the indicator again.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.View.EntendaSuaConta;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Financeiro
{
    /// <summary>
    /// Page listing the open debits, with a total, an empty-list message and a link to the account
    /// explanation page.
    /// </summary>
    public class DebitosView : UseContentPage
    {
        UseListView listViewDebitos;
        UseLabel lbTituloTotal;
        UseLabel lbValorTotal;
        UseLabel lbEntendaSuaConta;
        UseLabel lbListaVazia;

        public DebitosView() : base(TipoTitulo.ApelidoUC)
        {
            Padding = 0;

            // Must run before Content is built, because the layout below places these fields
            // directly and they would still be null otherwise.
            initComponent();

            Content = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Débitos", false),
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Style = ThemeStyle.StackContentPadding,
                        Spacing = 5,
                        Children =
                        {
                            lbListaVazia,
                            listViewDebitos,
                            new StackLayout
                            {
                                VerticalOptions = LayoutOptions.End,
                                HorizontalOptions = LayoutOptions.Start,
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 5,
                                Padding = new Thickness(0, 5, 0,5),
                                Children =
                                {
                                    lbTituloTotal,
                                    lbValorTotal
                                }
                            },
                            lbEntendaSuaConta
                        }
                    }
                }
            };

            // Runs last, because it writes to the list and labels created above. It is async void,
            // so the constructor returns before the data arrives.
            initDadosDebitos();
        }

        void initComponent()
        {
            // Every row template gets this page so the cell can call AbrirPDF and
            // AbrirCodigoDeBarra on it.
            listViewDebitos = new UseListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new DebitosViewCell(this);
                })
            };
            this.listViewDebitos.ItemSelected += listViewDebitos_ItemSelected;
            this.listViewDebitos.ItemTapped += listViewDebitos_ItemTapped;

            this.lbTituloTotal = new UseLabel
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                Text = "Valor total:"
            };

            // Its text stays empty until initDadosDebitos writes the formatted sum.
            this.lbValorTotal = new UseLabel
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                FontAttributes = FontAttributes.Bold
            };

            this.lbEntendaSuaConta = new UseLabel
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                TextColor = VariaveisTheme.CorTheme,
                FontAttributes = FontAttributes.Italic,
                Text = "Entenda sua conta."
            };
            this.lbEntendaSuaConta.Clicked += lbEntendaSuaConta_Clicked;

            // Hidden at first, and shown by initDadosDebitos only when the loaded list is empty.
            this.lbListaVazia = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                YAlign = TextAlignment.Start,
                Text = "Esta Unidade Consumidora não possui faturas em aberto.",
                IsVisible = false
            };
        }

        /// <summary>
        /// Opens the detail view of a tapped debit after fetching the bill summary by its Id.
        /// </summary>
        async void listViewDebitos_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                AlertUtils.ShowLoading("Buscando faturas");

                DebitosUcMobileDTO fatura = e.Item as DebitosUcMobileDTO;

                // Debits of type Outras do nothing on tap. The loading indicator shown above is
                // still hidden by the finally block on this early return.
                if (fatura.TipoFatura == DebitosTipoFaturaMobile.Outras)
                    return;

                // The summary comes from the static GetRecuperaFatura, and the row's TipoFatura is
                // passed along to DadosFaturaView with it.
                FaturaResumidaMobileDTO dto = await FinanceiroController.GetRecuperaFatura(fatura.Id);
                await App.MainPageView.OpenInNavigation(new DadosFaturaView(dto, fatura.TipoFatura), false);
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

        async void lbEntendaSuaConta_Clicked(object sender, EventArgs e)
        {
            await App.MainPageView.OpenInNavigation(new EntendaSuaContaView(), false);
        }

        /// <summary>
        /// Clears the selection at once so a row never stays highlighted and tapping it again still
        /// fires.
        /// </summary>
        void listViewDebitos_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null raises this event again with a null item, and this
            // guard ends that second call.
            if (e.SelectedItem == null) return;

            this.listViewDebitos.SelectedItem = null;
            (sender as UseListView).SelectedItem = null;
        }

        /// <summary>
        /// Loads the pending debits and updates the list, the empty message and the total. Being
        /// async void, it catches its own errors.
        /// </summary>
        async void initDadosDebitos()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando débitos");

                List<DebitosUcMobileDTO> faturasDebitos = await new FinanceiroController().GetDebitosPendente();

                this.listViewDebitos.ItemsSource = faturasDebitos;
                // The list and the empty message are shown one at a time. With zero debits, only
                // the message is visible.
                this.listViewDebitos.IsVisible = faturasDebitos.Count > 0;

                this.lbListaVazia.IsVisible = faturasDebitos.Count == 0;

                // Sums ValorTotal over all debits and formats it as currency with two decimals in
                // the current culture. For example, 10.50 and 4.25 give 14.75. An empty list gives
                // 0.
                lbValorTotal.Text = $"{faturasDebitos.Sum(p=> p.ValorTotal):C2}";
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

        /// <summary>
        /// Called from a row's PDF image. It first needs storage permission and a yes from the
        /// user, and both checks return before the loading indicator appears.
        /// </summary>
        public async void AbrirPDF(DebitosUcMobileDTO debitosDTO)
        {
            if (!await GetPermissionExternalStorageAsync())
                return;

            if (!await UseMsgPergunta("Para visualizar é necessário baixar o PDF da fatura.\nDeseja continuar?"))
                return;

            try
            {
                AlertUtils.ShowLoading("Baixando fatura");

                FinanceiroController financeiroController = new FinanceiroController();
              
                // Builds a minimal bill summary from the row, taking its Id and using Vcto as the
                // due date, for ExibirPDFFatura to work from.
                FaturaResumidaMobileDTO faturaDTO = new FaturaResumidaMobileDTO { Id = debitosDTO.Id, Vencimento = debitosDTO.Vcto };

                await financeiroController.ExibirPDFFatura(faturaDTO, debitosDTO.TipoFatura);
            }
            catch (Exception ex)
            {
                // Failures show the exception message in an alert titled ATENÇÃO, rather than
                // going through UseMsgError as the other handlers do.
                AlertUtils.Alert(ex.Message, "ATENÇÃO");
            }
            finally
            {
                AlertUtils.HideLoading();
                // Forces a garbage collection after each attempt, whether the download succeeded
                // or failed.
                GC.Collect();
            }
        }

        /// <summary>
        /// Called from a row's barcode image. It fetches the barcode data by the debit's Id and
        /// type and opens CodigoBarraView.
        /// </summary>
        public async void AbrirCodigoDeBarra(DebitosUcMobileDTO debitosDTO)
        {
            try
            {
                AlertUtils.ShowLoading("Buscando código de barras");

                CodigoBarraMobileDTO codigoBarraDTO = await new FinanceiroController().GetCodigoBarraInfo(debitosDTO.Id, debitosDTO.TipoFatura);

                // The row's AnoMesOriginal is copied onto the fetched data before the view is
                // created.
                codigoBarraDTO.AnoMesOriginal = debitosDTO.AnoMesOriginal;

                // Pushes onto the navigation of the page currently shown, not through
                // App.MainPageView.OpenInNavigation as the other navigations here do.
                await App.currentApp.GetCurrentPage().Navigation.PushAsync(new CodigoBarraView(codigoBarraDTO, debitosDTO.TipoFatura));
            }
            catch (Exception ex)
            {
                AlertUtils.Alert(ex.Message, "ATENÇÃO");
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }

    /// <summary>
    /// One list row: month, due date, value, and two image buttons for barcode and PDF. The text
    /// comes from bindings to a DebitosUcMobileDTO.
    /// </summary>
    public class DebitosViewCell : UseStripedViewCell
    {
        UseLabel lbCompetencia;

        UseLabel lbTituloVencimento;
        UseLabel lbTituloValor;

        UseLabel lbVencimento;
        UseLabel lbValor;

        UseImage imgPDF;
        UseImage imgCodigoBarra;

        /// <summary>
        /// The owning page. Image taps are forwarded to it, since the cell itself fetches nothing.
        /// </summary>
        DebitosView parentView;

        public DebitosViewCell(DebitosView _parentView)
        {
            parentView = _parentView;

            initComponent();

            this.View = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Padding = 5,
                Children =
                {

                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            lbCompetencia,
                            new StackLayout
                            {
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    lbTituloVencimento,
                                    lbVencimento
                                }
                            },
                            new StackLayout
                            {
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    lbTituloValor,
                                    lbValor
                                }
                            },
                        }
                    },
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            imgCodigoBarra,
                            imgPDF
                        }
                    }
                }
            };
            // Recolors the month label whenever the row's data changes.
            this.BindingContextChanged += DebitosViewCell_BindingContextChanged;
        }

        /// <summary>
        /// Both branches set the color, so a cell given new data never keeps the color from its
        /// previous item.
        /// </summary>
        void DebitosViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext == null)
                return;

            // Outras debits get the plain text color, which matches their rows ignoring taps in
            // the page's ItemTapped handler. All other types get the theme color.
            if (((DebitosUcMobileDTO)base.BindingContext).TipoFatura==DebitosTipoFaturaMobile.Outras)
            {
                lbCompetencia.TextColor = VariaveisTheme.CorLabelTexto;
                return;
            }

            lbCompetencia.TextColor = VariaveisTheme.CorTheme;
        }

        void initComponent()
        {
            this.lbCompetencia = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                FontAttributes = FontAttributes.Bold,
                InputTransparent = true,
            };
            // Shows AnoMesOriginal as month and year through DateTimeConverter with the MM/yyyy
            // pattern.
            this.lbCompetencia.SetBinding(Label.TextProperty, "AnoMesOriginal", BindingMode.Default, new DateTimeConverter("MM/yyyy"));

            this.lbTituloVencimento = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(UseLabel)),
                Text = "Vencimento",
                WidthRequest = 100,
                InputTransparent = true
            };

            this.lbVencimento = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(UseLabel)),
                InputTransparent = true
            };
            // Shows the due date Vcto as day, month and year.
            this.lbVencimento.SetBinding(Label.TextProperty, "Vcto", BindingMode.Default, new DateTimeConverter("dd/MM/yyyy"));

            this.lbTituloValor = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(UseLabel)),
                Text = "Valor",
                WidthRequest = 100,
                InputTransparent = true
            };

            this.lbValor = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(UseLabel)),
                InputTransparent = true,
            };
            // Shows ValorTotal as currency with two decimals, the same format as the page total.
            this.lbValor.SetBinding(Label.TextProperty, "ValorTotal", stringFormat: "{0:C2}");

            this.imgPDF = new UseImage(true)
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = App.IsTablet ? 60 : 40,
                HeightRequest = App.IsTablet ? 60 : 40,
                Source = "ImgSegundaVia"
            };
            this.imgPDF.Clicked += imgPDF_Clicked;

            this.imgCodigoBarra = new UseImage(true)
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = App.IsTablet ? 60 : 40,
                HeightRequest = App.IsTablet ? 60 : 40,
                Source = "ImgBarcode"
            };
            this.imgCodigoBarra.Clicked += imgCodigoBarra_Clicked;
        }

        /// <summary>
        /// Forwards the row's data to the page, and the page's AbrirPDF does the permission check,
        /// confirmation and download.
        /// </summary>
        void imgPDF_Clicked(object sender, EventArgs e)
        {
            parentView.AbrirPDF(BindingContext as DebitosUcMobileDTO);
        }

        /// <summary>
        /// Forwards the row's data to the page, which fetches the barcode and navigates.
        /// </summary>
        public void imgCodigoBarra_Clicked(object sender, EventArgs e)
        {
            parentView.AbrirCodigoDeBarra(BindingContext as DebitosUcMobileDTO);
        }
    }
}
