/*
 * Displays the registration data of the logged-in unit as a read-only, scrollable Xamarin.Forms
 * page, and opens edit pages from icons and a clickable label. The constructor fetches a
 * DadosCadastraisUcModel from UCController and sets it as BindingContext. It then creates the
 * labels, most bound by property name to that model, and places them in three grids (contact,
 * metering, delivery location) separated by lines. Last, it assigns the resulting scroll view as
 * Content. The click handlers hand the same model reference to the edit pages they open.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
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
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.UC
{
    /// <summary>
    /// The base constructor receives TipoTitulo.ApelidoUC, which selects the title variant the
    /// shared page class shows for this screen.
    /// </summary>
    public class DadosCadastraisView : UseContentPage
    {
        /// <summary>
        /// Most of these labels get their text from bindings to model properties; the UC number and
        /// the nickname are set once from VariaveisAmbiente.UCLogada instead.
        /// </summary>
        private UseLabel lbNumeroUC, lbApelidoUC, lbNomeUC, lbFone, lbCelular, lbEmail, lbComplemento, lbReceberFaturaEmail, lbLeiturakWh,
            lbLeiturakVArh, lbProximaLeitura, lbVencimento, lbDebitoConta, lbCEP, lbEndereco, lbBairro, lbCidade;
        private UseImage imgFone, imgCelular, imgEmail;
        private UseScrollView scrollContent;
        /// <summary>
        /// Fetched once, when the page is constructed, and used as the page's BindingContext. It is
        /// also the object passed to every edit page this page opens, so it is shared with them
        /// rather than rebuilt per click.
        /// </summary>
        private DadosCadastraisUcModel model;
        /// <summary>
        /// Stored but never read: buscaDados passes null to the controller whatever
        /// value arrives here.
        /// </summary>
        private int? ucConsulta;

        /// <summary>
        /// The order of steps matters: model must be fetched before it becomes BindingContext, and
        /// initLayout must run before Content is assigned, because scrollContent is null until
        /// initLayout creates it.
        /// </summary>
        public DadosCadastraisView(int? _ucConsulta = null) : base(TipoTitulo.ApelidoUC)
        {
            ucConsulta = _ucConsulta;
            Padding = 0;
            // Runs synchronously on the constructing thread, so building the page waits for the
            // controller call to return.
            buscaDados();
            // The labels built afterwards are not given a BindingContext of their own. They
            // inherit this one once they join the page's visual tree, when Content is set below.
            BindingContext = model;
            initComponent();
            initLayout();

            // Assigning Content attaches every bound label to the page. That is when the string
            // paths such as "Nome" are resolved against model.
            this.Content = scrollContent;
        }


        void initComponent()
        {
            lbApelidoUC = new UseLabel()
            {
                Text = VariaveisAmbiente.UCLogada.Login.Apelido,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = VariaveisTheme.CorTheme
            };

            // These values are read from the global logged-in unit when the page is built, not
            // bound, so later changes to the model do not update them.
            lbNumeroUC = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico,
                Text = VariaveisAmbiente.UCLogada.Uc.CodigoUc.ToString()
            };


            lbNomeUC = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            // A binding path is a plain string matched against the model's property names. A path
            // that doesn't match leaves the label empty rather than throwing.
            lbNomeUC.SetBinding(Label.TextProperty, "Nome");

            lbFone = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            // The converter turns the raw Fone value into display text; the same converter type is
            // used for FoneCelular below.
            lbFone.SetBinding(Label.TextProperty, new Binding("Fone", converter: new PhoneFormatterConverter()));

            lbCelular = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbCelular.SetBinding(Label.TextProperty, new Binding("FoneCelular", converter: new PhoneFormatterConverter()));

            // Edit icons are 30 units square on tablets and 20 on other devices. The same sizing
            // is repeated for the cellphone and e-mail icons.
            imgFone = new UseImage(true)
            {
                Style = ThemeStyle.imgPadraoEnd,
                WidthRequest = App.IsTablet ? 30 : 20,
                HeightRequest = App.IsTablet ? 30 : 20,
                Source = ImageSource.FromFile("ImgEditar")
            };
            imgFone.Clicked += imgFone_Clicked;

            imgCelular = new UseImage(true)
            {
                Style = ThemeStyle.imgPadraoEnd,
                WidthRequest = App.IsTablet ? 30 : 20,
                HeightRequest = App.IsTablet ? 30 : 20,
                Source = ImageSource.FromFile("ImgEditar")
            };

            // Both phone icons share imgFone_Clicked, so tapping either one opens the same
            // AlterarFoneView.
            imgCelular.Clicked += imgFone_Clicked;

            lbEmail = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbEmail.SetBinding(Label.TextProperty, "Email");

            imgEmail = new UseImage(true)
            {
                Style = ThemeStyle.imgPadraoEnd,
                WidthRequest = App.IsTablet ? 30 : 20,
                HeightRequest = App.IsTablet ? 30 : 20,
                Source = ImageSource.FromFile("ImgEditar")
            };
            imgEmail.Clicked += imgEmail_Clicked;

            lbComplemento = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbComplemento.SetBinding(Label.TextProperty, "Complemento");

            lbReceberFaturaEmail = new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, TextColor = VariaveisTheme.CorTheme, Text = "Deseja receber a fatura por e-mail?" };
            // UseLabel exposes a Clicked event, which lets this plain-text row act as the entry
            // point to the invoice-by-e-mail page.
            lbReceberFaturaEmail.Clicked += lbReceberFaturaEmail_Clicked;

            lbLeiturakWh = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            // "{0:N0}" prints the number with group separators and no decimals, rounding any
            // fraction using the current culture. In en-US, for example, 12345.6 is shown as
            // "12,346".
            lbLeiturakWh.SetBinding(Label.TextProperty, "LeituraAtualKwh", stringFormat: "{0:N0}");

            lbLeiturakVArh = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbLeiturakVArh.SetBinding(Label.TextProperty, "LeituraAtualQh", stringFormat: "{0:N0}");

            lbProximaLeitura = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            // The converter formats the ProximaLeitura date with the app's SIMPLE_DATE_FORMAT
            // pattern instead of the default DateTime text.
            lbProximaLeitura.SetBinding(Label.TextProperty, new Binding("ProximaLeitura", converter: new DateTimeConverter(VariaveisAmbiente.SIMPLE_DATE_FORMAT)));

            lbVencimento = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            // Only the day number is stored, so the format adds the prefix: a CodigoDiaVencto of
            // 10 is shown as "dia 10".
            lbVencimento.SetBinding(Label.TextProperty, "CodigoDiaVencto", stringFormat: "dia {0}");

            lbDebitoConta = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            // DebitoConta is shown as text produced by BooleanStringConverter rather than as the
            // raw boolean value.
            lbDebitoConta.SetBinding(Label.TextProperty, new Binding("DebitoConta", converter: new BooleanStringConverter()));

            lbCEP = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbCEP.SetBinding(Label.TextProperty, "Cep");

            lbEndereco = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbEndereco.SetBinding(Label.TextProperty, "Endereco");

            lbBairro = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbBairro.SetBinding(Label.TextProperty, "Bairro");

            lbCidade = new UseLabel { Style = ThemeStyle.lbPadraoStartExpandItalico };
            lbCidade.SetBinding(Label.TextProperty, "Cidade");

        }


        private void initLayout()
        {
            #region Dados
            // First section: identification and contact rows. The three edit icons sit in the
            // third column, beside the value they change.
            StackLayout dados = new StackLayout()
            {
                Style = ThemeStyle.StackPadraoExpandFill,
                Children =
                {
                    new Grid
                    {
                        // Only the first row is declared as auto-sized. The remaining rows come
                        // into existence from the row indices given to the children below.
                        RowDefinitions =
                         {
                             new RowDefinition
                             {
                                 Height = new GridLength(1, GridUnitType.Auto)
                             }
                         },
                        ColumnDefinitions =
                         {
                             new ColumnDefinition
                             {
                                // All three grids on this page use the same columns: a fixed
                                // 100-unit caption column, with the remaining width split 7:1
                                // between value and icon. For example, a 420-wide grid leaves 320,
                                // giving 280 to values and 40 to icons (ignoring spacing).
                                Width = new GridLength(100, GridUnitType.Absolute)
                             },
                             new ColumnDefinition
                             {
                                 Width = new GridLength(7, GridUnitType.Star)
                             },
                             new ColumnDefinition
                             {
                                 Width = new GridLength(1, GridUnitType.Star)
                             }
                         },
                        Children =
                        {
                            {new UseLabel { Text = "UC", Style = ThemeStyle.lbPadraoStartExpand }, 0,0},
                            {lbNumeroUC, 1,0},

                            {new UseLabel {Text = "Nome", Style = ThemeStyle.lbPadraoStartExpand } , 0,1},
                            {lbNomeUC, 1,1},

                            {new UseLabel { Text = "Fone", Style = ThemeStyle.lbPadraoStartExpand} , 0,2},
                            {lbFone , 1,2},
                            {imgFone , 2,2},

                            {new UseLabel { Text = "Celular", Style = ThemeStyle.lbPadraoStartExpand} , 0,3},
                            {lbCelular , 1,3},
                            {imgCelular , 2,3},

                            {new UseLabel { Text = "E-mail", Style = ThemeStyle.lbPadraoStartExpand } , 0,4},
                            {lbEmail , 1,4},
                            {imgEmail , 2,4},

                            {new UseLabel {Text = "Complemento", Style = ThemeStyle.lbPadraoStartExpand } , 0,5},
                            {lbComplemento , 1,5},

                            {lbReceberFaturaEmail, 1,6},

                        }
                    }

                }
            };

            // Second section: meter readings, next reading date, due day and direct debit. The top
            // padding of 5 separates it from the line above.
            StackLayout medicao = new StackLayout
            {

                Padding = new Thickness(0, 5, 0, 0),
                Style = ThemeStyle.StackPadraoExpandFill,
                Children =
                {
                     new Grid
                    {
                        RowDefinitions =
                         {
                             new RowDefinition
                             {
                                 Height = new GridLength(1, GridUnitType.Auto)
                             }
                         },
                        ColumnDefinitions =
                         {
                             new ColumnDefinition
                             {
                                Width = new GridLength(100, GridUnitType.Absolute)
                             },
                             new ColumnDefinition
                             {
                                 Width = new GridLength(7, GridUnitType.Star)
                             },
                             new ColumnDefinition
                             {
                                 Width = new GridLength(1, GridUnitType.Star)
                             }
                         },
                        Children =
                        {
                            {new UseLabel {Text = "Leitura kWh", Style = ThemeStyle.lbPadraoStartExpand } , 0,0},
                            {lbLeiturakWh , 1,0},

                            {new UseLabel {Text = "Leitura kVArh", Style = ThemeStyle.lbPadraoStartExpand} , 0,1},
                            {lbLeiturakVArh , 1,1},

                            {new UseLabel {Text = "Próxima leitura" , Style = ThemeStyle.lbPadraoStartExpand} , 0,2},
                            {lbProximaLeitura , 1,2},

                            {new UseLabel {Text = "Vencimento" , Style = ThemeStyle.lbPadraoStartExpand} , 0,3},
                            {lbVencimento , 1,3},

                            {new UseLabel { Text = "Débito conta" , Style = ThemeStyle.lbPadraoStartExpand} , 0,4},
                            {lbDebitoConta , 1,4}
                        }
                    }

                }

            };

            // Third section: the delivery address, laid out with the same column scheme as the two
            // grids above.
            StackLayout localEntrega = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 0),
                Style = ThemeStyle.StackPadraoExpandFill,
                Children =
                {
                    new Grid
                    {
                        RowDefinitions =
                         {
                             new RowDefinition
                             {
                                 Height = new GridLength(1, GridUnitType.Auto)
                             }
                         },
                        ColumnDefinitions =
                         {
                             new ColumnDefinition
                             {
                                Width = new GridLength(100, GridUnitType.Absolute)
                             },
                             new ColumnDefinition
                             {
                                 Width = new GridLength(7, GridUnitType.Star)
                             },
                             new ColumnDefinition
                             {
                                 Width = new GridLength(1, GridUnitType.Star)
                             }
                         },
                        Children =
                        {
                            {new UseLabel {Text = "CEP" , Style = ThemeStyle.lbPadraoStartExpand} , 0,0},
                            {lbCEP , 1,0},

                            {new UseLabel {Text = "Endereço" , Style = ThemeStyle.lbPadraoStartExpand} , 0,1},
                            {lbEndereco ,1,1 },

                            {new UseLabel { Text = "Bairro" , Style = ThemeStyle.lbPadraoStartExpand} , 0,2},
                            {lbBairro , 1,2},

                            {new UseLabel { Text = "Município" , Style = ThemeStyle.lbPadraoStartExpand} , 0,3},
                            {lbCidade , 1,3}
                        }
                    }
                }
            };
            #endregion

            // The three sections are stacked in a fixed order, with a UseLine between each pair.
            StackLayout layout = new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {
                    dados,
                    new UseLine(),
                    medicao,
                    new UseLine(),
                    localEntrega
                }
            };

            // The scroll view wraps the "Dados cadastrais" title and all the sections, so long
            // content scrolls on small screens.
            scrollContent = new UseScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Style = ThemeStyle.StackContent,
                    Children =
                    {
                        new UseTitle("Dados cadastrais", false),
                        layout
                    }
                }
            };

        }

        private void buscaDados()
        {
            // If the controller returns null, BindingContext is null, the bound labels stay empty,
            // and the click handlers receive a null model.
            model = new UCController().BuscaDadosCadastraisUC(null);
        }

        /// <summary>
        /// This is an async void event handler, so an exception thrown while opening the page is
        /// not returned to any caller; it surfaces on the UI synchronization context.
        /// </summary>
        private async void lbReceberFaturaEmail_Clicked(object sender, EventArgs e)
        {
            // Trims the e-mail on the shared model before the invoice page receives it. The
            // null-conditional operator leaves a null e-mail as null instead of throwing.
            model.Email = model.Email?.Trim();
            await App.MainPageView.OpenInNavigation(new EnvioFaturaEmailView(model), false);
        }

        private async void imgEmail_Clicked(object sender, EventArgs e)
        {
            // AlterarEmailView receives the reference this page is bound to, not a freshly fetched
            // model.
            await App.MainPageView.OpenInNavigation(new AlterarEmailView(model), false);
        }

        private async void imgFone_Clicked(object sender, EventArgs e)
        {
            // Reached from both the landline and the cellphone icons; which number gets edited is
            // left to AlterarFoneView.
            await App.MainPageView.OpenInNavigation(new AlterarFoneView(model), false);
        }



    }
}
