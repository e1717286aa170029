/*
 * Collects a request to receive the invoice by e-mail for the logged-in unit and sends it through
 * UCController. The constructor binds the page to the DadosCadastraisUcModel, then initComponent
 * creates the controls and initLayout places them in scrollContent, which becomes the page
 * content. This order matters because initLayout reads the fields that initComponent sets. On
 * Enviar, btnSalvar_Clicked validates the fields, and if all checks pass, assinarFatura builds an
 * EnvioEmail, sends it, shows a confirmation and closes the page.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSwitch;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.UC
{
    public class EnvioFaturaEmailView : UseContentPage
    {
        #region Componentes

        UseLabel lbTitulo;
        UseEntry entryRequerente;
        UseEntry entryEmail;
        UseEntry entryConfirmarEmail;
        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UseSwitch switchReceberImpressa;
        UseEditor editorObs;
        UseButton btnSalvar;
        UseScrollView scrollContent; 

        #endregion
        /// <summary>
        /// Source of the name and e-mail bindings and of the phone split into DDD and number; it
        /// must be non-null because initComponent reads model.Fone.
        /// </summary>
        DadosCadastraisUcModel model;

        public EnvioFaturaEmailView(DadosCadastraisUcModel _model) : base(TipoTitulo.ApelidoUC)
        {
            this.model = _model;
            Padding = 0;
            // Set before the controls exist. The bindings declared in initComponent resolve
            // against model once the controls join the page tree and inherit this context.
            this.BindingContext = model;

            initComponent();
            initLayout();

            Content = scrollContent;
        }

        void initComponent()
        {
            lbTitulo = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Quer receber sua fatura por e-mail?\nRegistre seu pedido.",
                FontSize = Utils.FontSize(NamedSize.Small)
            };

            entryRequerente = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                Placeholder = "Requerente"
            };
            // Entry.Text binds two-way by default, so the requester typed here is also written
            // back to model.Nome, and the e-mail likewise to model.Email.
            entryRequerente.SetBinding(Entry.TextProperty, "Nome");

            editorObs = new UseEditor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 140,
                PlaceHolder = "Observação"
            };

            entryEmail = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Email,
                Placeholder = "E-mail"
            };
            entryEmail.SetBinding(Entry.TextProperty, "Email");

            // Not bound, so it starts empty and the user must retype the address for the equality
            // check in btnSalvar_Clicked.
            entryConfirmarEmail = new UseEntry()
            {                
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Email,
                Placeholder = "Confirmar e-mail",
            };

            entryFoneDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD"
            };
            // The stored phone is split by Utils helpers into DDD and number. These are plain
            // assignments, so edits never reach model.Fone and are only recombined when sending.
            entryFoneDDD.Text = Utils.GetDDD(model.Fone);

            entryFone = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone"
            };
            entryFone.Text = Utils.GetFone(model.Fone);

            switchReceberImpressa = new UseSwitch()
            {
                IsToggled = true
            };

            btnSalvar = new UseButton()
            {
                Style = ThemeStyle.btnSalvarEnd,
                Text = "Enviar"
            };
            btnSalvar.Clicked += btnSalvar_Clicked;


            // Links each field to the one after it in screen order, ending at the editor, which
            // gets no NextComponent.
            entryRequerente.NextComponent = entryEmail;
            entryEmail.NextComponent = entryConfirmarEmail;
            entryConfirmarEmail.NextComponent = entryFoneDDD;
            entryFoneDDD.NextComponent = entryFone;
            entryFone.NextComponent = editorObs;
        }

        void initLayout()
        {
            #region Principal

            scrollContent = new UseScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Style = ThemeStyle.StackContent,
                    Children = {
                        new UseTitle("Fatura por e-mail",false),                        
                        new StackLayout{
                            Style = ThemeStyle.StackContentPadding,
                            Children ={
                                lbTitulo,
                                new StackLayout
                                {
                                    Padding = new Thickness(0, 20, 0, 5),
                                    Style = ThemeStyle.StackPadraoExpandFill,
                                    Children =
                                    {
                                        entryRequerente,
                                        entryEmail,
                                        entryConfirmarEmail,
                                        new UseLabel()
                                        {
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Fill,
                                            FontSize = Utils.FontSize(NamedSize.Small),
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
                                        editorObs
                                    }
                                },
                                btnSalvar                                
                            }
                        }                        
                    }
                }
            };            
            #endregion
        }

        /// <summary>
        /// Checks run in order and stop at the first failure with an alert: requester filled,
        /// e-mail filled, format accepted by ValidarEmail, then confirmation equal. ValidarEmail
        /// never sees null or empty text because the empty check runs first.
        /// </summary>
        void btnSalvar_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entryRequerente.Text))
            {
                UseMsgAlert("Campo requerente é obrigatório.");
                return;
            }
            
            if (string.IsNullOrEmpty(entryEmail.Text))
            {
                UseMsgAlert("Campo e-mail é obrigatório.");
                return;
            }

            if (!new ValidacoesUtil().ValidarEmail(entryEmail.Text))
            {
                UseMsgAlert("E-mail informado não é valido.");
                return;
            }

            if (!entryEmail.Text.Equals(entryConfirmarEmail.Text))
            {
                UseMsgAlert("Os e-mails não conferem.");
                return;
            }

            // Not awaited: assinarFatura is async void, so this handler returns at its first
            // await, and errors are handled inside that method.
            assinarFatura();
        }

        async void assinarFatura()
        {
            try
            {
                // Shown before anything that can throw; the finally block hides it on every exit
                // path.
                AlertUtils.ShowLoading("Enviando solicitação");
                // Id is 0 and DataHora comes from the device clock. Fone joins the two fields with
                // no separator, so DDD "11" and "12345678" give "1112345678", and a null part
                // counts as empty. Uc, AtendWeb and Login are read from VariaveisAmbiente, so a
                // missing session throws here and is reported by the catch.
                var envio = new EnvioEmail()
                {
                    Id = 0,
                    Email = entryEmail.Text,
                    Observacao = editorObs.Text,
                    Requerente = entryRequerente.Text,
                    Fone = entryFoneDDD.Text + entryFone.Text,
                    DataHora = DateTime.Now,
                    CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc,
                    CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                    CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin,
                    DocumentoImpresso = false
                };
                // The success message and navigation are reached only if this call completes
                // without throwing. A failure skips them, goes to UseMsgError and leaves the page
                // open with its data.
                await new UCController().EnvioEmail(envio);

                string txt = "Solicitação de envio da fatura por e-mail enviada com sucesso!\n" +
                    "Uma mensagem contendo um link de confirmação foi enviada para seu e-mail.\n" +
                    "Esta mensagem contém um link para você confirmar o pedido.\n" +
                    "Somente após essa confirmação o envio de faturas por e-mail será liberado.\n" +
                    "Caso o e-mail não seja recebido entre em contato com a empresa.";

                // Hidden before the awaited message so the loading indicator is gone while the
                // user reads it; finally calls HideLoading again on this path too.
                AlertUtils.HideLoading();
                await UseMsgAlertAsync(txt);
                // Removes this page from the navigation stack after the awaited message returns,
                // sending the user back to the previous page.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally
            {
                // Runs after success, after a caught error and after a validation-free early exit,
                // so the loading indicator started above is always dismissed.
                AlertUtils.HideLoading();
            }
        }
    }
}
