/*
 * Builds a scrollable page that shows one invoice read from a FaturaResumidaMobileDTO: payment
 * status, consumer address, billing and reading dates, and the invoice items grouped by
 * classification code. The constructor stores the DTO and makes it the BindingContext, so the
 * labels created in initComponent take their text from its properties by name. initLayout then
 * places those labels into three two-column grids and an item grid, and wraps everything in the
 * scroll view that becomes the page content. initComponent must run before initLayout, and Content
 * can only be set after both. Two tappable icons start async work: one fetches barcode data and
 * opens another page, the other asks for storage permission and then downloads and shows the
 * invoice PDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Xamarin.Forms;
using Grid = Xamarin.Forms.Grid;
using StackLayout = Xamarin.Forms.StackLayout;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Financeiro
{
    public class DadosFaturaView : UseContentPage
    {
        private UseLabel lbVencimento;
        private UseLabel lbTotalPagar;
        private UseLabel lbDataPagto;

        private UseImage imgPDF;
        private UseImage imgBarcode;

        private UseLabel lbNomeConsumidor;
        private UseLabel lbEndereco;
        private UseLabel lbBairro;
        private UseLabel lbMunicipio;
        private UseLabel lbComplemento;

        private UseLabel lbCompetencia;
        private UseLabel lbApresentacao;
        private UseLabel lbLeituraAtual;
        private UseLabel lbLeituraAnterior;
        private UseLabel lbDiasDeConsumo;
        private UseLabel lbProximaLeitura;

        private UseScrollView scrollContent;

        /// <summary>
        /// The invoice being shown. It is the binding source, and it is also read directly for the
        /// payment date, the title, the item list and the Id sent to the controller.
        /// </summary>
        private FaturaResumidaMobileDTO faturaDTO;
        /// <summary>
        /// Passed unchanged to both controller calls and to CodigoBarraView.
        /// </summary>
        private DebitosTipoFaturaMobile tipoFatura;

        /// <summary>
        /// Running grid row index shared by getStackListaItens and addClassificacao. It is reset to
        /// 0 for the header, and each new row increments it before using it.
        /// </summary>
        private int linhaGridItens;

        public DadosFaturaView(FaturaResumidaMobileDTO dto, DebitosTipoFaturaMobile _tipoFatura) : base(TipoTitulo.ApelidoUC)
        {
            Padding = 0;

            tipoFatura = _tipoFatura;
            faturaDTO = dto;
            // The bindings created in initComponent use plain property names such as "Vencimento"
            // and "Nome". They resolve against this DTO once the labels join the page tree and
            // inherit the BindingContext.
            BindingContext = faturaDTO;

            // This runs first because initLayout adds the label and image fields to the grids, and
            // those fields would still be null otherwise.
            initComponent();

            initLayout();

            // scrollContent is only created inside initLayout, so it is assigned here after that
            // call.
            Content = scrollContent;
        }

        private void initComponent()
        {
            lbVencimento = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbVencimento.SetBinding(Label.TextProperty, "Vencimento", BindingMode.Default, new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT));

            lbTotalPagar = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            // The converter runs first, and its result is then placed into the "R$ {0}" format.
            // The label therefore shows the converted amount prefixed with "R$ ".
            lbTotalPagar.SetBinding(Label.TextProperty, "ValorFatura", BindingMode.Default, new DecimalToCurrencyConverter(), "R$ {0}");

            lbDataPagto = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            // A payment date on or before 1900-01-01 means no payment, for example an unset
            // DateTime.MinValue. This text is assigned once rather than bound, so it does not
            // follow later changes to the DTO.
            if (faturaDTO.Pagto <= new DateTime(1900, 1, 1))
            {
                lbDataPagto.Text = "Fatura em aberto";
                lbDataPagto.FontAttributes = FontAttributes.Bold;
            }
            else
            {
                // Paid invoices show the date as two-digit day, two-digit month and four-digit
                // year, separated by slashes.
                lbDataPagto.Text = faturaDTO.Pagto.ToString("dd/MM/yyyy");
                lbDataPagto.FontAttributes = FontAttributes.None;
            }

            imgPDF = new UseImage(true)
            {
                Style = ThemeStyle.imgPadraoEnd,
                WidthRequest = 40,
                HeightRequest = 40,
                Source = "ImgSegundaVia",
                HorizontalOptions = LayoutOptions.End,
            };
            // Tapping the PDF icon runs imgPDF_Clicked, which asks for permission and confirmation
            // before downloading.
            imgPDF.Clicked += imgPDF_Clicked;

            // The barcode icon uses the same open-invoice test as the payment label, so it is
            // visible only when the invoice has no payment date after 1900.
            imgBarcode = new UseImage(true)
            {
                Style = ThemeStyle.imgPadraoEnd,
                WidthRequest = 40,
                HeightRequest = 40,
                Source = "ImgBarcode",
                HorizontalOptions = LayoutOptions.End,

                IsVisible = faturaDTO.Pagto <= new DateTime(1900, 1, 1),
            };
            imgBarcode.Clicked += imgBarcode_Clicked;

            lbNomeConsumidor = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbNomeConsumidor.SetBinding(Label.TextProperty, "Nome");

            lbEndereco = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbEndereco.SetBinding(Label.TextProperty, "Endereco");

            lbBairro = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbBairro.SetBinding(Label.TextProperty, "Bairro");

            lbMunicipio = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbMunicipio.SetBinding(Label.TextProperty, "Municipio");

            lbComplemento = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbComplemento.SetBinding(Label.TextProperty, "Complemento");

            lbCompetencia = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            // Competence is bound through MonthYearDateConverter. The page title formats the same
            // AnoMesOriginal value separately with "MM/yyyy".
            lbCompetencia.SetBinding(Label.TextProperty, "AnoMesOriginal", BindingMode.Default, new MonthYearDateConverter());

            lbApresentacao = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbApresentacao.SetBinding(Label.TextProperty, "Apresentacao", BindingMode.Default, new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT));

            lbLeituraAtual = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbLeituraAtual.SetBinding(Label.TextProperty, "DataLeituraAtual", BindingMode.Default, new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT));

            lbLeituraAnterior = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            lbLeituraAnterior.SetBinding(Label.TextProperty, "DataLeituraAnterior", BindingMode.Default, new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT));

            lbDiasDeConsumo = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            };
            // No converter is used here, only a format string, so a DiasConsumo of 30 is shown as
            // "30 dias".
            lbDiasDeConsumo.SetBinding(Label.TextProperty, "DiasConsumo", BindingMode.Default, null, "{0} dias");

            // The binding for ProximaLeitura is on the same line as the label's initializer. It
            // uses the same date converter as the other reading dates.
            lbProximaLeitura = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
            }; lbProximaLeitura.SetBinding(Label.TextProperty, "ProximaLeitura", BindingMode.Default, new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT));
        }

        private void initLayout()
        {
            // The three info grids share one shape: a fixed caption column and a value column.
            // Only one row is declared, and every later row comes from the row index passed to
            // Children.Add.
            var gPagamento = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto),
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        // The caption column is fixed at 115 units. The star column is the only
                        // proportional one, so its factor of 5 simply gives it all the remaining
                        // width.
                        Width = new GridLength(115, GridUnitType.Absolute),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(5, GridUnitType.Star),
                    },
                },
            };
            // Children.Add takes the column before the row. Column 0 holds the fixed caption and
            // column 1 holds the bound value label.
            gPagamento.Children.Add(new UseLabel { Text = "Vencimento", Style = ThemeStyle.lbPadraoStartExpand }, 0, 0);
            gPagamento.Children.Add(lbVencimento, 1, 0);

            gPagamento.Children.Add(new UseLabel { Text = "Total a pagar", Style = ThemeStyle.lbPadraoStartExpand }, 0, 1);
            gPagamento.Children.Add(lbTotalPagar, 1, 1);

            gPagamento.Children.Add(new UseLabel { Text = "Pagamento", Style = ThemeStyle.lbPadraoStartExpand }, 0, 2);
            gPagamento.Children.Add(lbDataPagto, 1, 2);


            var gConsumidor = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto),
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(115, GridUnitType.Absolute),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(5, GridUnitType.Star),
                    },
                },
            };
            gConsumidor.Children.Add(new UseLabel { Text = "Consumidor", Style = ThemeStyle.lbPadraoStartExpand }, 0, 0);
            gConsumidor.Children.Add(lbNomeConsumidor, 1, 0);

            gConsumidor.Children.Add(new UseLabel { Text = "Endereço", Style = ThemeStyle.lbPadraoStartExpand }, 0, 1);
            gConsumidor.Children.Add(lbEndereco, 1, 1);

            gConsumidor.Children.Add(new UseLabel { Text = "Bairro", Style = ThemeStyle.lbPadraoStartExpand }, 0, 2);
            gConsumidor.Children.Add(lbBairro, 1, 2);

            gConsumidor.Children.Add(new UseLabel { Text = "Município", Style = ThemeStyle.lbPadraoStartExpand }, 0, 3);
            gConsumidor.Children.Add(lbMunicipio, 1, 3);

            gConsumidor.Children.Add(new UseLabel { Text = "Complemento", Style = ThemeStyle.lbPadraoStartExpand }, 0, 4);
            gConsumidor.Children.Add(lbComplemento, 1, 4);


            var gCompetencia = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto),
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(115, GridUnitType.Absolute),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(5, GridUnitType.Star),
                    },
                },
            };
            gCompetencia.Children.Add(new UseLabel { Text = "Competência", Style = ThemeStyle.lbPadraoStartExpand }, 0, 0);
            gCompetencia.Children.Add(lbCompetencia, 1, 0);

            gCompetencia.Children.Add(new UseLabel { Text = "Apresentação", Style = ThemeStyle.lbPadraoStartExpand }, 0, 1);
            gCompetencia.Children.Add(lbApresentacao, 1, 1);

            gCompetencia.Children.Add(new UseLabel { Text = "Leitura atual", Style = ThemeStyle.lbPadraoStartExpand }, 0, 2);
            gCompetencia.Children.Add(lbLeituraAtual, 1, 2);

            gCompetencia.Children.Add(new UseLabel { Text = "Leitura anterior", Style = ThemeStyle.lbPadraoStartExpand }, 0, 3);
            gCompetencia.Children.Add(lbLeituraAnterior, 1, 3);

            gCompetencia.Children.Add(new UseLabel { Text = "Dias de consumo", Style = ThemeStyle.lbPadraoStartExpand }, 0, 4);
            gCompetencia.Children.Add(lbDiasDeConsumo, 1, 4);

            gCompetencia.Children.Add(new UseLabel { Text = "Próxima leitura", Style = ThemeStyle.lbPadraoStartExpand }, 0, 5);
            gCompetencia.Children.Add(lbProximaLeitura, 1, 5);

            // The page stacks, from top to bottom: a title; the payment grid with the barcode and
            // PDF icons beside it; then separated blocks for UC data, billing data and the item
            // list.
            scrollContent = new UseScrollView()
            {
                Content = new StackLayout
                {
                    Style = ThemeStyle.StackContent,
                    Children =
                    {
                        new UseTitle(string.Format("Fatura do mês {0}", faturaDTO.AnoMesOriginal.ToString("MM/yyyy")), false),
                        new StackLayout
                        {
                            Style = ThemeStyle.StackContentPadding,
                            Children ={
                                new StackLayout
                                {
                                    // Thickness values are left, top, right, bottom, so this row
                                    // gets 10 units above it and 5 below.
                                    Padding = new Thickness(0, 10, 0, 5),
                                    Style = ThemeStyle.StackPadraoExpandFill,
                                    Orientation = StackOrientation.Horizontal,
                                    Children ={
                                        gPagamento,
                                        imgBarcode,
                                        imgPDF,
                                    },
                                },
                                new UseLine(),
                                new StackLayout
                                {
                                    Padding = new Thickness(0, 5),
                                    Style = ThemeStyle.StackPadraoExpandFill,
                                    Children = {
                                        new UseLabel
                                        {
                                            Style = ThemeStyle.lbTitle,
                                            Text = "Dados da UC"
                                        },
                                        gConsumidor,
                                    },
                                },
                                new UseLine(),
                                new StackLayout
                                {
                                    Padding = new Thickness(0, 5),
                                    Style = ThemeStyle.StackPadraoExpandFill,
                                    Children = {
                                        new UseLabel
                                        {
                                            Style = ThemeStyle.lbTitle,
                                            Text = "Dados do faturamento"
                                        },
                                        gCompetencia,
                                    },
                                },
                                new UseLine(),
                                getStackListaItens(),
                            },
                        },
                    },
                },
            };
        }

        /// <summary>
        /// Builds the item table. A bold header sits in row 0, followed by one section per
        /// classification that has items, in the fixed order Energia, Serviços, Convenios, ICMS,
        /// Outros.
        /// </summary>
        private StackLayout getStackListaItens()
        {
            var stack = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 5),
                Style = ThemeStyle.StackPadraoExpandFill,
                Orientation = StackOrientation.Vertical,
            };

            // Two equal star columns split the width evenly between the item name and its value.
            var gItens = new Grid
            {
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
            };

            // The counter is reset so the header always lands in row 0 and the sections that
            // follow continue numbering from it.
            linhaGridItens = 0;

            gItens.Children.Add(new UseLabel
            {
                Text = "Itens",
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold,
            }, 0, linhaGridItens);
            gItens.Children.Add(new UseLabel
            {
                Text = "Valor R$",
                Style = ThemeStyle.lbPadraoEndExpand,
                FontAttributes = FontAttributes.Bold,
            }, 1, linhaGridItens);

            // Each call filters the full item list again. Items whose Classificacao is 0 or
            // negative match no filter and are not listed.
            addClassificacao(gItens, faturaDTO.Itens.Where(x => x.Classificacao == 1).ToList(), "Energia");
            addClassificacao(gItens, faturaDTO.Itens.Where(x => x.Classificacao == 2).ToList(), "Serviços");
            addClassificacao(gItens, faturaDTO.Itens.Where(x => x.Classificacao == 3).ToList(), "Convenios");
            addClassificacao(gItens, faturaDTO.Itens.Where(x => x.Classificacao == 4).ToList(), "ICMS");
            // Codes from 5 up are listed under Outros.
            addClassificacao(gItens, faturaDTO.Itens.Where(x => x.Classificacao >= 5).ToList(), "Outros");

            stack.Children.Add(gItens);

            return stack;
        }

        /// <summary>
        /// Adds one classification section, starting from the row after the last one used. An empty
        /// list adds nothing, not even a heading. Example: Energia with 2 items takes rows 1 to 3
        /// (heading, then items); an empty Serviços is skipped; ICMS with 1 item takes rows 4 and
        /// 5.
        /// </summary>
        void addClassificacao(Grid gridItens, List<HistoricoFaturasItensMobileDTO> itensFatura, string classificacaoNome)
        {
            if (itensFatura.Count == 0)
            {
                return;
            }

            // The counter is advanced before the heading, so the heading never overwrites the last
            // row of the previous section.
            linhaGridItens++;

            // The heading is indented with four spaces and its items with eight, so they read as a
            // tree under the header. The heading has no value cell.
            gridItens.Children.Add(new UseLabel
            {
                Text = "    " + classificacaoNome,
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold,
            }, 0, linhaGridItens);

            foreach (var item in itensFatura)
            {
                linhaGridItens++;

                gridItens.Children.Add(new UseLabel
                {
                    Text = "        " + item.NomeItem,
                    Style = ThemeStyle.lbPadraoStartExpand,
                }, 0, linhaGridItens);

                // A missing value is shown as zero rather than left blank.
                var valorItem = item.Valor.HasValue ? item.Valor.Value : 0;

                // "N2" uses the current culture's group and decimal separators, so 1234.5 is shown
                // as "1,234.50" under en-US and "1.234,50" under pt-BR.
                gridItens.Children.Add(new UseLabel
                {
                    Text = valorItem.ToString("N2"),
                    Style = ThemeStyle.lbPadraoEndExpand,
                }, 1, linhaGridItens);
            }
        }

        /// <summary>
        /// This is an async void event handler, so the try/catch is what stops exceptions from
        /// escaping. Errors go to UseMsgError, and finally hides the loading indicator whether the
        /// fetch succeeds or fails.
        /// </summary>
        private async void imgBarcode_Clicked(object sender, EventArgs e)
        {
            try
            {
                AlertUtils.ShowLoading("Buscando código de barras");

                // The barcode data is fetched using the invoice Id and the invoice type passed to
                // this page.
                CodigoBarraMobileDTO codigoBarraDTO = await new FinanceiroController().GetCodigoBarraInfo(faturaDTO.Id, tipoFatura);
                // The invoice's AnoMesOriginal is copied onto the fetched DTO before it is handed
                // to CodigoBarraView.
                codigoBarraDTO.AnoMesOriginal = faturaDTO.AnoMesOriginal;

                // The barcode page opens only after the fetch has completed, and the loading
                // indicator is still showing at that point.
                await App.MainPageView.OpenInNavigation(new CodigoBarraView(codigoBarraDTO, tipoFatura), false);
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
        /// Storage permission and user confirmation are both checked before the try block. Either
        /// refusal returns before ShowLoading, so there is no indicator left to hide.
        /// </summary>
        private async void imgPDF_Clicked(object sender, EventArgs e)
        {
            var permissaoStorageExterno = await GetPermissionExternalStorageAsync();
            if (!permissaoStorageExterno)
            {
                return;
            }

            // The question tells the user the PDF must be downloaded first. Answering no leaves
            // the page unchanged.
            var continuar = await UseMsgPergunta("Para visualizar é necessário baixar o PDF da fatura.\nDeseja continuar?");
            if (!continuar)
            {
                return;
            }

            try
            {
                AlertUtils.ShowLoading("Baixando fatura");

                var controller = new FinanceiroController();

                // The whole DTO and the invoice type go to the controller, which downloads and
                // displays the PDF.
                await controller.ExibirPDFFatura(faturaDTO, tipoFatura);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
                // A full garbage collection is forced after every download attempt, whether it
                // succeeded or failed.
                GC.Collect();
            }
        }
    }
}
