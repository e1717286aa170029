/*
 * Builds a page where a user of the logged-in UC asks to change the e-mail on record. The
 * constructor makes the model the binding context. initComponent creates the controls and wires
 * the Send button, and initLayout nests them in a scroll view that becomes the page content.
 * Clicking Send runs the checks in btnSalvar_Clicked. Only if they pass, alterarEmail builds a
 * TrocaEmail from the entries, the model and VariaveisAmbiente, sends it through UCController and
 * closes the page on success.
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
    /// Page built with the ApelidoUC title type. The controls are kept as fields so the click
    /// handler and alterarEmail can read their Text after layout.
    /// </summary>
    public class AlterarEmailView : UseContentPage
    {

        UseLabel lbTitulo;
        UseLabel lbEmail;
        UseEntry entryEmail;
        UseEntry entryConfirmarEmail;
        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UseButton btnSalvar;
        UseScrollView scrollContent;

        /// <summary>
        /// Current registration data. It supplies the e-mail shown by lbEmail and sent as EmailAnt,
        /// and the phone that fills the DDD and number entries.
        /// </summary>
        DadosCadastraisUcModel model;

        public AlterarEmailView(DadosCadastraisUcModel _model) : base(TipoTitulo.ApelidoUC)
        {
            model = _model;
            Padding = 0;
            BindingContext = model;

            // initComponent must run before initLayout, which places the fields it creates;
            // reversed, the layout would receive nulls. Content is set last because initLayout is
            // what assigns scrollContent.
            initComponent();

            initLayout();

            Content = scrollContent;
        }

        void initComponent()
        {
            lbTitulo = new UseLabel
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Mudou seu e-mail? \nMantenha o nosso cadastro atualizado.",
                FontSize = Utils.FontSize(NamedSize.Subtitle)
            };

            lbEmail = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpandItalico
            };
            // Bound by path, so the label shows model.Email through the page BindingContext
            // inherited by the children.
            lbEmail.SetBinding(Label.TextProperty, "Email");

            entryEmail = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Email,
                Placeholder = "E-mail"
            };

            entryConfirmarEmail = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Email,
                Placeholder = "Confirmar e-mail"
            };

            // The stored phone is split into DDD and number for editing, and alterarEmail joins
            // the two back by plain concatenation.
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

            btnSalvar = new UseButton
            {
                Style = ThemeStyle.btnSalvarEnd,
                Text = "Enviar"
            };
            btnSalvar.Clicked += btnSalvar_Clicked;

            // Focus chain in form order. entryFone gets no successor because it is the last field.
            entryEmail.NextComponent = entryConfirmarEmail;
            entryConfirmarEmail.NextComponent = entryFoneDDD;
            entryFoneDDD.NextComponent = entryFone;
        }

        void initLayout()
        {

            var stackContent = new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {

                    lbTitulo,

                    new StackLayout
                    {
                        Padding = new Thickness(0, 20, 0, 5),
                        Style = ThemeStyle.StackPadraoExpandFill,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new UseLabel
                            {
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Fill,
                                FontSize = Utils.FontSize(NamedSize.Subtitle),
                                Text = "E-mail atual: "
                            },
                            lbEmail
                        }
                    },

                    entryEmail,
                    entryConfirmarEmail,

                    new UseLabel
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Fill,
                        FontSize = Utils.FontSize(NamedSize.Subtitle),
                        Text = "Telefone para contato"
                    },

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
                        new UseTitle("Atualizar e-mail", false),
                        stackContent
                    }
                }

            };
        }


        void btnSalvar_Clicked(object sender, EventArgs e)
        {
            // The checks run in this order so entryEmail.Text is known to be non-null before
            // ValidarEmail and Equals are called on it below.
            if (String.IsNullOrEmpty(entryEmail.Text))
            {
                UseMsgAlert("Campo e-mail é obrigatório.");
                return;
            }

            if(!new ValidacoesUtil().ValidarEmail(entryEmail.Text))
            {
                UseMsgAlert("E-mail informado não é válido.");
                return;
            }

            if (!entryEmail.Text.Equals(entryConfirmarEmail.Text))
            {
                UseMsgAlert("Os e-mails não conferem.");
                return;
            }

            alterarEmail();
        }

        /// <summary>
        /// async void because it is started from the event handler. Every exception from building
        /// or sending the request is caught here and reported through UseMsgError instead of
        /// escaping.
        /// </summary>
        async void alterarEmail()
        {
            try
            {
                AlertUtils.ShowLoading("Enviando solicitação");

                // Fone joins the two entries, so "11" and "33334444" give "1133334444". EmailAnt
                // keeps the model's current address, so the request carries both the old and the
                // new value. The UC, AtendWeb and login codes are read from VariaveisAmbiente at
                // send time.
                var trocaEmail = new TrocaEmail
                {
                    Id = 0,
                    Fone = entryFoneDDD.Text + entryFone.Text,
                    DataHora = DateTime.Now,
                    Email = entryEmail.Text,
                    EmailAnt = model.Email,
                    CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc,
                    CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                    CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin
                };

                await new UCController().TrocarEmail(trocaEmail);

                var msg = "Solicitação de atualização do e-mail enviada com sucesso!\nAguarde a aprovação da empresa";
                // The spinner is hidden before the alert so the message is visible. The finally
                // block hides it again, which also covers the failure path.
                AlertUtils.HideLoading();
                await UseMsgAlertAsync(msg);
                // Because the alert is awaited first, the page is popped only after the user
                // dismisses it. On any exception the page stays open with the typed values.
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
