/*
 * Shows a bill's barcode payment data and lets the user copy it or download PDFs. The constructor
 * stores the DTO, makes it the BindingContext and runs initComponent before building the layout,
 * because the layout places the controls initComponent creates and GetLayoutLegendas is called
 * while that layout is assembled. The due date and amount labels get their values from the DTO
 * through bindings, while the heading, the copyable lines and every handler read dadosCodigoBarra
 * directly. Copy handlers put one DTO string on the clipboard and confirm with a message. The two
 * PDF handlers ask for storage permission, then confirmation, then call FinanceiroController
 * behind a loading indicator.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Financeiro
{
    public class CodigoBarraView : UseContentPage
    {
        #region INIT COMPONENTS

        private UseLabel lbVencimento;
        private UseLabel lbTotalPagar;
        private UseLabel lbBloqueto;
        private UseImage imgPDF;
        private UseButton btnCopiarLinhaCompleta;
        private UseButton btnPDFDoCodigo;
        private Grid gridInfoBoleto;
        /// <summary>
        /// The DTO passed to the constructor, also used as BindingContext. initComponent,
        /// GetLayoutLegendas and every click handler read it, so it must be assigned before
        /// initComponent runs.
        /// </summary>
        private CodigoBarraMobileDTO dadosCodigoBarra;
        /// <summary>
        /// Passed unchanged to both controller PDF calls; nothing else in the page reads it.
        /// </summary>
        private DebitosTipoFaturaMobile tipoFatura;

        /// <summary>
        /// Creates the controls that the constructor's layout places. It reads
        /// dadosCodigoBarra.RecebeBloqueto, so it depends on the DTO field already being assigned.
        /// </summary>
        private void initComponent()
        {
            lbVencimento = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico
            };
            // The path "Vencimento" resolves against the BindingContext (the DTO), and the value
            // is formatted through DateTimeConverter using the app's simple date format.
            lbVencimento.SetBinding(
                Label.TextProperty,
                new Binding("Vencimento",
                    converter: new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT)
                )
            );

            lbTotalPagar = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico
            };
            // ValorFatura goes through DecimalToCurrencyConverter, and the result is placed into
            // "R$ {0}", so the label reads the currency prefix followed by the converted amount.
            lbTotalPagar.SetBinding(
                Label.TextProperty,
                "ValorFatura",
                converter: new DecimalToCurrencyConverter(),
                stringFormat: "R$ {0}"
            );

            // This icon downloads the full invoice PDF (imgPDF_Clicked), not the barcode PDF that
            // btnPDFDoCodigo downloads.
            imgPDF = new UseImage(true)
            {
                Style = ThemeStyle.imgPadraoEnd,
                WidthRequest = 50,
                HeightRequest = 50,
                Source = "ImgSegundaVia",
            };
            imgPDF.Clicked += imgPDF_Clicked;

            // The lambdas only start the async void methods. The Command does not await them, so
            // each method handles its own errors.
            btnCopiarLinhaCompleta = new UseButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Text = "Código completo",
                Command = new Command(() => { CommandCopiarLinhaCompleta(); })
            };

            btnPDFDoCodigo = new UseButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Text = "PDF do código *",
                Command = new Command(() => { CommandPDFDoBoleto(); })
            };

            // Two 5-star columns split the width equally, half each. Only one Auto row is
            // declared, but children are also placed in row 1, which the Grid adds implicitly.
            gridInfoBoleto = new Grid
            {
                RowDefinitions = {
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(5, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(5, GridUnitType.Star)
                    }
                }
            };
            // Children.Add takes column then row: captions go in column 0 and bound values in
            // column 1, with due date in row 0 and total in row 1.
            gridInfoBoleto.Children.Add(new UseLabel { Text = "Vencimento", Style = ThemeStyle.lbPadraoStartExpand }, 0, 0);
            gridInfoBoleto.Children.Add(lbVencimento, 1, 0);

            gridInfoBoleto.Children.Add(new UseLabel { Text = "Total a pagar", Style = ThemeStyle.lbPadraoStartExpand }, 0, 1);
            gridInfoBoleto.Children.Add(lbTotalPagar, 1, 1);

            lbBloqueto = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold,
            };
            // An exact, case-sensitive match on "S" selects "Bloqueto". Any other value, including
            // null or "s", gives "Arrecadação". The same test in GetLayoutLegendas decides whether
            // a fifth line is shown.
            if (dadosCodigoBarra.RecebeBloqueto == "S")
            {
                lbBloqueto.Text = "Bloqueto";
            }
            else
            {
                lbBloqueto.Text = "Arrecadação";
            }
        }

        /// <summary>
        /// Builds a vertical stack of rows, each a disabled UseEntry showing one Legenda field next
        /// to a copy icon. Rows 1–4 are always added and row 5 only for bloqueto. Icons are 50
        /// units on tablets and 30 otherwise.
        /// </summary>
        private StackLayout GetLayoutLegendas()
        {            
            StackLayout stackLayoutLegendas = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,                
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 10, 0, 0),
            };                      

            StackLayout stackLayoutLegenda01 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 20
            };
            // Disabled entries show the text but cannot be edited, so copying goes through the
            // icon, which reads the DTO value rather than the entry's text.
            stackLayoutLegenda01.Children.Add(new UseEntry()
            {               
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = dadosCodigoBarra.Legenda1,  
                IsEnabled = false               
            });
            // Each icon gets its own handler tied to one Legenda field. Adding a row means adding
            // a matching handler.
            var imgCopiarLegenda1 = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.IsTablet ? 50 : 30,
                HeightRequest = App.IsTablet ? 50 : 30,
                Source = "ImgCopiar"
            };
            imgCopiarLegenda1.Clicked += imgCopiarLegenda1_Clicked;
            stackLayoutLegenda01.Children.Add(imgCopiarLegenda1);            
            stackLayoutLegendas.Children.Add(stackLayoutLegenda01);

            StackLayout stackLayoutLegenda02 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 20
            };
            stackLayoutLegenda02.Children.Add(new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = dadosCodigoBarra.Legenda2,
                IsEnabled = false
            });
            var imgCopiarLegenda2 = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.IsTablet ? 50 : 30,
                HeightRequest = App.IsTablet ? 50 : 30,
                Source = "ImgCopiar"
            };
            imgCopiarLegenda2.Clicked += imgCopiarLegenda2_Clicked;
            stackLayoutLegenda02.Children.Add(imgCopiarLegenda2);            
            stackLayoutLegendas.Children.Add(stackLayoutLegenda02);

            StackLayout stackLayoutLegenda03 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 20
            };
            stackLayoutLegenda03.Children.Add(new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = dadosCodigoBarra.Legenda3,
                IsEnabled = false                
            });
            var imgCopiarLegenda3 = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.IsTablet ? 50 : 30,
                HeightRequest = App.IsTablet ? 50 : 30,
                Source = "ImgCopiar"
            };
            imgCopiarLegenda3.Clicked += imgCopiarLegenda3_Clicked;
            stackLayoutLegenda03.Children.Add(imgCopiarLegenda3);            
            stackLayoutLegendas.Children.Add(stackLayoutLegenda03);

            StackLayout stackLayoutLegenda04 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 20                
            };
            stackLayoutLegenda04.Children.Add(new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = dadosCodigoBarra.Legenda4,
                IsEnabled = false
            });
            var imgCopiarLegenda4 = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.IsTablet ? 50 : 30,
                HeightRequest = App.IsTablet ? 50 : 30,
                Source = "ImgCopiar"
            };
            imgCopiarLegenda4.Clicked += imgCopiarLegenda4_Clicked;
            stackLayoutLegenda04.Children.Add(imgCopiarLegenda4);
            stackLayoutLegendas.Children.Add(stackLayoutLegenda04);

            // Without the bloqueto flag, Legenda5 is never displayed and imgCopiarLegenda5_Clicked
            // is never attached.
            if (dadosCodigoBarra.RecebeBloqueto == "S")
            {
                StackLayout stackLayoutLegenda05 = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 20
                };
                stackLayoutLegenda05.Children.Add(new UseEntry()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Text = dadosCodigoBarra.Legenda5,
                    IsEnabled = false
                });
                var imgCopiarLegenda5 = new UseImage(true)
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.IsTablet ? 50 : 30,
                    HeightRequest = App.IsTablet ? 50 : 30,
                    Source = "ImgCopiar"
                };
                imgCopiarLegenda5.Clicked += imgCopiarLegenda5_Clicked;
                stackLayoutLegenda05.Children.Add(imgCopiarLegenda5);
                stackLayoutLegendas.Children.Add(stackLayoutLegenda05);
            }

            return stackLayoutLegendas;
        }

        /// <summary>
        /// Each copy handler creates a new Utils, copies one DTO field to the clipboard and shows
        /// the same confirmation text regardless of which line was copied.
        /// </summary>
        private void imgCopiarLegenda5_Clicked(object sender, EventArgs e)
        {
            Utils utils = new Utils();
            utils.CopyToClipboard(dadosCodigoBarra.Legenda5);
            UseMsgAlert("Linha copiada para a área de transferência.");
        }

        private void imgCopiarLegenda4_Clicked(object sender, EventArgs e)
        {
            Utils utils = new Utils();
            utils.CopyToClipboard(dadosCodigoBarra.Legenda4);
            UseMsgAlert("Linha copiada para a área de transferência.");
        }

        private void imgCopiarLegenda3_Clicked(object sender, EventArgs e)
        {
            Utils utils = new Utils();
            utils.CopyToClipboard(dadosCodigoBarra.Legenda3);
            UseMsgAlert("Linha copiada para a área de transferência.");
        }

        private void imgCopiarLegenda2_Clicked(object sender, EventArgs e)
        {
            Utils utils = new Utils();
            utils.CopyToClipboard(dadosCodigoBarra.Legenda2);
            UseMsgAlert("Linha copiada para a área de transferência.");
        }

        private void imgCopiarLegenda1_Clicked(object sender, EventArgs e)
        {
            Utils utils = new Utils();
            utils.CopyToClipboard(dadosCodigoBarra.Legenda1);
            UseMsgAlert("Linha copiada para a área de transferência.");
        }

        /// <summary>
        /// Copies LinhaDigitavel, the whole line in one string, instead of the separate Legenda
        /// pieces shown above.
        /// </summary>
        private void CommandCopiarLinhaCompleta()
        {            
            Utils utils = new Utils();
            utils.CopyToClipboard(dadosCodigoBarra.LinhaDigitavel);
            UseMsgAlert("Linha copiada para a área de transferência.");
        }

        /// <summary>
        /// The permission check runs before the question, and both return early before ShowLoading,
        /// so HideLoading in finally only runs once the indicator has been shown. Exceptions from
        /// the controller call are caught and shown through UseMsgError.
        /// </summary>
        private async void CommandPDFDoBoleto()
        {            
            if (!await GetPermissionExternalStorageAsync())
            {
                return;
            }

            if (!await UseMsgPergunta("Para visualizar é necessário baixar o PDF.\nDeseja continuar?"))
            {
                return;
            }

            try
            {
                AlertUtils.ShowLoading("Baixando código de barras");

                FinanceiroController controller = new FinanceiroController();
                // Vencimento is nullable here. Calling .Value when it is empty throws
                // InvalidOperationException inside the try, which the catch block shows through
                // UseMsgError.
                await controller.ExibirPDFBloqueto(dadosCodigoBarra.Vencimento.Value, dadosCodigoBarra.Id, tipoFatura);
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
            finally
            {
                // Runs after both success and failure, so the loading indicator never stays on
                // screen after an error. GC.Collect then forces a collection after each download
                // attempt.
                AlertUtils.HideLoading();
                GC.Collect();
            }
        }

        #endregion INIT COMPONENTS

        /// <summary>
        /// The base constructor receives TipoTitulo.ApelidoUC. Field assignment, then
        /// BindingContext, then initComponent must come in this order, before the layout below uses
        /// the created controls.
        /// </summary>
        public CodigoBarraView(CodigoBarraMobileDTO _dto, DebitosTipoFaturaMobile _tipoFatura) : base(TipoTitulo.ApelidoUC)
        {
            tipoFatura = _tipoFatura;
            dadosCodigoBarra = _dto;
            // Set before initComponent so the bindings on lbVencimento and lbTotalPagar resolve
            // against this DTO.
            BindingContext = dadosCodigoBarra;
            initComponent();

            // The page itself has no padding. Spacing comes from the ThemeStyle styles of the
            // inner stacks.
            Padding = 0;

            // The title formats AnoMesOriginal as "MM/yyyy", meaning a two-digit month, a slash
            // and a four-digit year. The children then stack top to bottom: the info row, the
            // heading, the copyable lines, the buttons and the footnote for the asterisk on the
            // PDF button.
            UseScrollView useScrollView = new UseScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Style = ThemeStyle.StackContent,
                    Children = {
                            new UseTitle(string.Format("Fatura do mês {0}", dadosCodigoBarra.AnoMesOriginal.ToString("MM/yyyy")),false),
                            new StackLayout
                            {
                                Style = ThemeStyle.StackContentPadding,
                                Children = {
                                    new StackLayout {
                                        // Puts the due-date/total grid and the invoice PDF icon
                                        // side by side in one horizontal row.
                                        Padding = new Thickness(0,10,0,0),
                                        Style = ThemeStyle.StackPadraoExpandFill,
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            gridInfoBoleto,
                                            imgPDF,
                                        }
                                    },
                                    lbBloqueto,
                                    GetLayoutLegendas(),                                                                        
                                    new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.EndAndExpand,
                                        Orientation = StackOrientation.Horizontal,
                                        Spacing = 10,
                                        Children = {
                                            btnCopiarLinhaCompleta,
                                            btnPDFDoCodigo,
                                        }
                                    },                                    
                                    // Legenda
                                    new UseLabel 
                                    { 
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            VerticalOptions = LayoutOptions.End,
                                            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(UseLabel)),
                                            LineBreakMode = LineBreakMode.WordWrap,
                                            Text = "* Alguns gerenciadores bancários permitem a abertura do PDF para efetuar a leitura automática do código de barras.",
                                    }
                                }
                            }
                        }
                }
            };

            Content = useScrollView;
        }

        /// <summary>
        /// Same permission, confirmation and loading flow as CommandPDFDoBoleto, but requests the
        /// invoice. It builds a FaturaResumidaMobileDTO carrying only Id and the still-nullable
        /// Vencimento, so no .Value is taken here, and calls ExibirPDFFatura with tipoFatura.
        /// </summary>
        private async void imgPDF_Clicked(object sender, EventArgs e)
        {
            if (!await GetPermissionExternalStorageAsync())
            {
                return;
            }

            if (!await UseMsgPergunta("Para visualizar é necessário baixar o PDF da fatura.\nDeseja continuar?"))
            {
                return;
            }

            try
            {
                AlertUtils.ShowLoading("Baixando fatura");

                FinanceiroController controller = new FinanceiroController();
                FaturaResumidaMobileDTO _faturaResumida = new FaturaResumidaMobileDTO
                {
                    Id = dadosCodigoBarra.Id,
                    Vencimento = dadosCodigoBarra.Vencimento,
                };

                await controller.ExibirPDFFatura(_faturaResumida,tipoFatura);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
                GC.Collect();
            }
        }
    }
}
