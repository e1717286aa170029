/*
 * Shows a compliment form and sends what the user fills in. The constructor builds the input
 * controls, lays them out inside a scroll view and, for a logged-in client, pre-fills name, e-mail
 * and phone from the logged-in consumer unit. The Enviar button runs the checks in
 * btnSalvar_Clicked, and only when all of them pass does enviarDados build an Elogios record and
 * send it through FaleConoscoController. After a successful send the page leaves the navigation
 * stack.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;
using static Seldavio.E2.Comercial.AV.Mobile.Infra.Utils.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco
{
    public class ElogiosView : UseContentPage
    {
        UseEntry entryRequerente;
        UseEntry entryEmail;
        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UseEditor editorObs;
        UseButton btnSalvar;
        UseScrollView scrollContent;
        /// <summary>
        /// Chooses between the client flow (title, pre-filled fields and the unit and login codes
        /// on the record) and the anonymous flow, where both codes stay null.
        /// </summary>
        bool cliente;

        public ElogiosView(bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            cliente = _cliente;
            Padding = 0;
            // Controls must exist before initLayout places them and before BuscaDadosUcLogada
            // writes into them, so this order matters.
            initComponent();
            initLayout();

            if (cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);

                BuscaDadosUcLogada();
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }
            // scrollContent is only built inside initLayout, so Content is set last.
            Content = scrollContent;
        }

        void BuscaDadosUcLogada()
        {
            // Relies on VariaveisAmbiente.UCLogada being populated, which holds only in the client
            // flow that calls this method.
            var uc = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);
            entryRequerente.Text = uc.Nome;
            // The null-conditional leaves the e-mail field null instead of throwing when the unit
            // has no e-mail stored.
            entryEmail.Text = uc.Email?.Trim();
            // The single stored phone value is split across the two phone fields by GetDDD and
            // GetFone.
            entryFoneDDD.Text = GetDDD(uc.Fone);
            entryFone.Text = GetFone(uc.Fone);
        }

        void initComponent()
        {
            entryRequerente = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                MaxLength = 60,
            };

            editorObs = new UseEditor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 140,
                PlaceHolder = "Elogios",
                MaxLength = 255,
            };

            entryEmail = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Email,
                Placeholder = "E-mail",
            };

            entryFoneDDD = new UseEntry
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD",
            };

            entryFone = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone",
            };


            btnSalvar = new UseButton
            {
                Style = ThemeStyle.btnSalvarEnd,
                Text = "Enviar"
            };
            btnSalvar.Clicked += btnSalvar_Clicked;

            //Referencia os componentes entrys com seu campos seguintes
            entryRequerente.NextComponent = entryEmail;
            entryEmail.NextComponent = entryFoneDDD;
            entryFoneDDD.NextComponent = entryFone;
            entryFone.NextComponent = editorObs;
        }

        void initLayout()
        {
            var stackCampos = new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {
                    entryRequerente,
                    entryEmail,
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
                    editorObs,
                    btnSalvar
                }
            };

            scrollContent = new UseScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout()
                {
                    Style = ThemeStyle.StackContent,
                    Children =
                    {
                        new UseTitle("Elogios", false),
                        stackCampos
                    }
                }
            };
        }

        /// <summary>
        /// Checks run in a fixed order: name, e-mail presence, e-mail format, then compliment text.
        /// The first failure shows one alert and stops. Phone fields are never checked and may be
        /// empty.
        /// </summary>
        private void btnSalvar_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entryRequerente.Text))
            {
                UseMsgAlert("Campo requerente é obrigatório.");
                return;
            }

            if (string.IsNullOrEmpty(entryEmail.Text))
            {
                UseMsgAlert("Campo email é obrigatório.");
                return;
            }
            else
            {
                // The format check only runs for a non-empty e-mail, so the user sees the
                // "required" message before the "invalid" one.
                var validacoes = new ValidacoesUtil();
                if (!validacoes.ValidarEmail(entryEmail.Text))
                {
                    UseMsgAlert("E-mail informado não é valido.");
                    return;
                }
            }

            if (string.IsNullOrEmpty(editorObs.Text))
            {
                UseMsgAlert("Campo elogio é obrigatório.");
                return;
            }

            enviarDados();
        }

        async void enviarDados()
        {
            int? codigoUC;
            int? codigoLogin;

            // In the anonymous flow the logged-in unit is never read, so both codes go out as
            // null.
            if (cliente)
            {
                codigoUC = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
                codigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin;
            }
            else
            {
                codigoUC = null;
                codigoLogin = null;
            }
            try
            {
                AlertUtils.ShowLoading("Enviando elogio");

                // Awaited before the record is built, so an exception here lands in the catch and
                // nothing is sent.
                await new ProtocoloController().GetProtocolo(false);

                var elogio = new Elogios()
                {
                    Id = 0,
                    Email = entryEmail.Text,
                    Requerente = entryRequerente.Text,
                    Fone = entryFoneDDD.Text + entryFone.Text,
                    DataHora = DateTime.Now,
                    Observacao = editorObs.Text,
                    CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                    CodigoLogin = codigoLogin,
                    CodigoUc = codigoUC
                };

                await new FaleConoscoController().EnviarElogio(elogio);

                // The loading indicator is hidden before the success message so it does not cover
                // it. The finally block hides it again, which is also the only place it is hidden
                // when an exception occurs.
                AlertUtils.HideLoading();

                await UseMsgAlertAsync("Elogio enviado com sucesso.");
                // Runs only after the user dismisses the success message. On any error the page
                // stays open with the typed data intact.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // Any failure from the protocol call, the send or the navigation is shown to the
                // user here instead of propagating.
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }
}
