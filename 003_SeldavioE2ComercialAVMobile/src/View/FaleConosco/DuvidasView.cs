/*
 * Provides a form for sending a question: name, e-mail, phone split into area code and number, and
 * free text. The constructor creates the controls, then lays them out, then, for a logged-in
 * client, prefills name, e-mail and phone from that client's data. Pressing the button validates
 * required fields in sequence and hands off to enviarDados. That method shows a loading indicator,
 * awaits a protocol request, builds a Duvidas record, sends it, confirms, and closes the page. The
 * cliente flag, set once in the constructor, also decides whether the record carries the logged UC
 * and login codes.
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

namespace Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco
{
    public class DuvidasView : UseContentPage
    {
        UseEntry entryRequerente;
        UseEntry entryEmail;

        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UseEditor editorObs;

        UseButton btnSalvar;
        UseScrollView scrollContent;

        bool cliente;
        /// <summary>
        /// Defaults to true. Passing false gives a form with no prefill and no UC or login link,
        /// titled with the cooperative name instead of the UC nickname.
        /// </summary>
        public DuvidasView(bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            cliente = _cliente;
            Padding = 0.0;

            // initLayout places the fields that initComponent assigns, so it must run second.
            initComponent();
            initLayout();

            if (cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
                // Runs after the controls exist because it writes their Text. It relies on
                // VariaveisAmbiente.UCLogada being set, which is why only the cliente path calls
                // it.
                buscaDados();
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            Content = scrollContent;
        }

        void buscaDados()
        {
            // A synchronous lookup by the logged UC code. The returned data fills the entries
            // directly.
            var uc = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);

            entryRequerente.Text = uc.Nome;
            // The null-conditional Trim leaves a missing e-mail as null, so the entry simply stays
            // empty.
            entryEmail.Text = uc.Email?.Trim();

            // The stored phone is split into area code and number for the two entries. On send
            // they are concatenated back into one string.
            entryFoneDDD.Text = Utils.GetDDD(uc.Fone);
            entryFone.Text = Utils.GetFone(uc.Fone);
        }

        void initComponent()
        {
            entryRequerente = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                MaxLength = 60,
            };

            // The question text is capped at 255 characters and the name at 60. The e-mail and
            // phone entries get no length cap here.
            editorObs = new UseEditor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 140,
                PlaceHolder = "Dúvidas",
                MaxLength = 255
            };
            entryEmail = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Email,
                Placeholder = "E-mail"
            };
            entryFoneDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD"
            };
            entryFone = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone"
            };

            btnSalvar = new UseButton()
            {
                Style = ThemeStyle.btnSalvarEnd,
                Text = "Enviar",
            };
            btnSalvar.Clicked += btnSalvar_Clicked;


            // NextComponent chains focus order: name → e-mail → area code → phone → question
            // editor, where the chain ends.
            entryRequerente.NextComponent = entryEmail;
            entryEmail.NextComponent = entryFoneDDD;
            entryFoneDDD.NextComponent = entryFone;
            entryFone.NextComponent = editorObs;
        }

        void initLayout()
        {
            // The area code and phone entries share a horizontal row. The area code keeps its 60
            // width request while the phone entry expands into the rest.
            var slCampos = new StackLayout()
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {
                    entryRequerente,
                    entryEmail,

                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Style = ThemeStyle.StackPadraoExpandFill,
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
                        new UseTitle("Dúvidas", false),
                        slCampos
                    }
                }
            };
        }

        void btnSalvar_Clicked(object sender, EventArgs e)
        {
            // Checks run in order: name, e-mail presence, e-mail format, question text. The first
            // failure shows its alert and stops. IsNullOrEmpty lets whitespace-only text pass, and
            // the phone fields are not checked.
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
            if (!new ValidacoesUtil().ValidarEmail(entryEmail.Text))
            {
                UseMsgAlert("E-mail informado não é valido.");
                return;
            }
            if (string.IsNullOrEmpty(editorObs.Text))
            {
                UseMsgAlert("Campo dúvida é obrigatório.");
                return;
            }


            // enviarDados is async void, so this handler returns before the send completes.
            enviarDados();
        }
        async void enviarDados()
        {
            // Nullable so a non-client submission can send both codes as null, leaving the record
            // unlinked to any UC or login.
            int? codigoUC;
            int? codigoLogin;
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

                AlertUtils.ShowLoading("Enviando dúvida");

                // Awaited before the record is built; its result is not used here. If it throws,
                // the send is skipped and control goes to catch.
                await new ProtocoloController().GetProtocolo(false);

                var duvida = new Controller.Duvidas()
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



                await new FaleConoscoController().EnviarDuvida(duvida);

                // Hidden before the success alert so the spinner does not cover it. The finally
                // block hides it again, so on success HideLoading runs twice and on failure once.
                AlertUtils.HideLoading();

                await UseMsgAlertAsync("Dúvida enviada com sucesso.");

                // Runs only after the user dismisses the success alert, because that alert is
                // awaited.
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                // Any failure in the protocol request, the send, the alert or the pop ends up
                // here. The page stays open with its entered text, so the user can press Enviar
                // again.
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }


        }
    }
}
