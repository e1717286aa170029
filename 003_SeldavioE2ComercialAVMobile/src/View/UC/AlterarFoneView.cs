/*
 * Builds a page for requesting a change of the landline and mobile numbers on record. The
 * constructor binds the page to the model. initComponent creates labels that show both current
 * numbers through PhoneFormatterConverter, plus four entries filled with their DDD and number
 * parts. initLayout stacks the current values, the edit rows and the Send button in a scroll view.
 * On Send only the landline number is required; alterarFone then joins each DDD and number pair,
 * adds the previous values and logged-in codes, sends a TrocaFone through UCController and closes
 * the page when that succeeds.
 */
using Acr.UserDialogs;
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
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
    /// Same page base and title type as the e-mail page. The controls are kept as fields so the
    /// handlers can read them after layout.
    /// </summary>
    public class AlterarFoneView : UseContentPage
    {

        UseLabel lbTitulo;
        UseLabel lbFone;
        UseLabel lbCelular;
        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UseEntry entryCelularDDD;
        UseEntry entryCelular;
        UseButton btnSalvar;
        UseScrollView scrollContent;

        /// <summary>
        /// Holds Fone and FoneCelular, which feed the bound labels, the initial entry text, and the
        /// FoneAnt and FoneCelularAnt values of the request.
        /// </summary>
        DadosCadastraisUcModel model;

        public AlterarFoneView(DadosCadastraisUcModel _model) : base(TipoTitulo.ApelidoUC)
        {
            model = _model;
            Padding = 0;
            BindingContext = model;

            initComponent();

            initLayout();

            // Set after initLayout, because that is the only place scrollContent is assigned.
            Content = scrollContent;
        }

        void initComponent()
        {
            lbTitulo = new UseLabel
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Mudou seu telefone? \nMantenha o nosso cadastro atualizado.",
                FontSize = Utils.FontSize(NamedSize.Subtitle)
            };

            lbFone = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico
            };
            // The label binds to the raw Fone path and formats it only for display. The entries
            // below hold the unformatted parts returned by Utils.
            lbFone.SetBinding(Label.TextProperty, new Binding("Fone", converter: new PhoneFormatterConverter()));
            

            lbCelular = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico
            };
            lbCelular.SetBinding(Label.TextProperty, new Binding("FoneCelular", converter: new PhoneFormatterConverter()));

            entryFoneDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD",
                Text = Utils.GetDDD(model.Fone)
            };
            

            entryFone = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone",
                Text = Utils.GetFone(model.Fone)
            };
            

            // The mobile number is split the same way as the landline, so each edit row starts
            // with the value on record.
            entryCelularDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD",
                Text = Utils.GetDDD(model.FoneCelular)
            };
            

            entryCelular = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Celular",
                Text = Utils.GetFone(model.FoneCelular)
            };
            

            btnSalvar = new UseButton
            {
                Style = ThemeStyle.btnSalvarEnd,
                Text = "Enviar"
            };
            btnSalvar.Clicked += btnSalvar_Clicked;

            // Focus chain from the landline DDD through the mobile number. entryCelular closes it
            // as the last field.
            entryFoneDDD.NextComponent = entryFone;
            entryFone.NextComponent = entryCelularDDD;
            entryCelularDDD.NextComponent = entryCelular;
        }

        void initLayout()
        {
            

            // The two columns share the width 2:8, so the captions take a fifth of the row and the
            // formatted numbers the rest. Each child is added as (view, column, row), with the
            // landline in row 0 and the mobile in row 1.
            var grid = new Grid
            {
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) }
                    },
                Children = {
                        { new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, Text = "Telefone atual: " }, 0, 0 },
                        { lbFone, 1, 0 },
                        { new UseLabel { Style = ThemeStyle.lbPadraoStartExpand, Text = "Celular atual: " }, 0, 1 },
                        { lbCelular, 1, 1 }
                    }
            };
            
            var stackTelefonesAtuais = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0),
                Style = ThemeStyle.StackPadraoExpandFill,
                Children = {
                    grid
                },
            };

            // This stack holds both edit rows: landline on top and mobile below.
            var stackEdicaoTelefones = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0),
                Style = ThemeStyle.StackPadraoExpandFill,
                Children = {
                    new StackLayout
                    {
                        Style = ThemeStyle.StackPadraoExpandFill,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            entryFoneDDD,
                            entryFone
                        }
                    },

                    new StackLayout
                    {
                        Style = ThemeStyle.StackPadraoExpandFill,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            entryCelularDDD,
                            entryCelular
                        }
                    }
                },
            };

            // Top-to-bottom order is heading, current numbers, edit rows, then the Send button.
            var stackContent = new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {

                    lbTitulo,
                    stackTelefonesAtuais,
                    stackEdicaoTelefones,
                    btnSalvar
                }
            };

            scrollContent = new UseScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Content = new StackLayout
                {
                    Style = ThemeStyle.StackContent,
                    Children =
                    {
                        new UseTitle("Atualizar telefone", false),
                        stackContent
                    }
                }

            };
        }

        void btnSalvar_Clicked(object sender, EventArgs e)
        {

            // Only the landline number is checked. Its DDD and both mobile fields may be empty and
            // are sent as they are.
            if (String.IsNullOrEmpty(entryFone.Text))
            {
                UseMsgAlert("O campo telefone é obrigatório.");
                return;
            }


            alterarFone();
        }

        /// <summary>
        /// async void because it is launched from the click handler, so all errors must be handled
        /// inside. The catch keeps exceptions from leaving the method.
        /// </summary>
        async void alterarFone()
        {
            try
            {
                AlertUtils.ShowLoading("Enviando solicitação");

                // Concatenation treats null as empty, so DDD "11" with "33334444" yields
                // "1133334444", and two empty mobile entries yield "". The previous values come
                // from the model, not the entries, so the request carries both the old and the new
                // numbers. The codes come from VariaveisAmbiente when the request is built.
                var trocaFone = new TrocaFone
                {
                    Id = 0,
                    DataHora = DateTime.Now,
                    FoneCelular = entryCelularDDD.Text + entryCelular.Text,
                    FoneCelularAnt = model.FoneCelular,
                    Fone = entryFoneDDD.Text + entryFone.Text,
                    FoneAnt = model.Fone,
                    CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc,
                    CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                    CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin
                };

                await new UCController().AlterarFone(trocaFone);

                var msg = "Solicitação de atualização do telefone enviada com sucesso.\nAguarde a aprovação da empresa";
                // Hidden before the alert so the spinner does not cover the message. The finally
                // block hides it again on every path, including failures.
                AlertUtils.HideLoading();
                await UseMsgAlertAsync(msg);
                // The page is popped only after the user closes the success alert. If AlterarFone
                // throws, UseMsgError reports it and the page stays open.
                await Navigation.PopAsync(true);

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
