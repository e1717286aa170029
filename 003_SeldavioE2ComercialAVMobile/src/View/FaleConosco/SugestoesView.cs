/*
 * Presents a suggestion form that serves either a logged-in customer or a visitor, chosen by the
 * constructor flag. For a customer the title uses ApelidoUC, the fields are prefilled from the
 * unit's record, and the unit and login codes go with the message. For a visitor the title uses
 * NomeCoop, the fields start empty, and both codes are sent as null. The send path follows the
 * complaint form: synchronous checks, then an async method that shows a loading indicator,
 * requests a protocol, sends a Sugestoes record and closes the page.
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
    public class SugestoesView : UseContentPage
    {
        #region Variaveis

        UseEntry entryRequerente;
        UseEntry entryEmail;
        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UseEditor editorObs;
        UseButton btnSalvar;
        UseScrollView scrollContent;
        /// <summary>
        /// True for a logged-in customer; read again in enviarDados to decide whether the unit and
        /// login codes are sent.
        /// </summary>
        private Boolean cliente;

        #endregion

        /// <summary>
        /// Starts with the Personalizado title type, which is then replaced by ApelidoUC or
        /// NomeCoop once the flag is known.
        /// </summary>
        public SugestoesView(Boolean _cliente = true) : base(TipoTitulo.Personalizado)
        {
            cliente = _cliente;
            this.Padding = 0;

            initComponent();

            initLayout();

            if (cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
                // Only the customer path reads VariaveisAmbiente.UCLogada here, so a visitor page
                // is built without it.
                buscaDados();
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            Content = scrollContent;

        }

        private void buscaDados()
        {
            // Unlike the complaint page, the requester stays editable here.
            var uc = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);

            this.entryRequerente.Text = uc.Nome;
            // A null e-mail stays null through the ?. operator instead of throwing, and Trim drops
            // surrounding spaces from a stored address.
            this.entryEmail.Text = uc.Email?.Trim();
            this.entryFoneDDD.Text = Utils.GetDDD(uc.Fone);
            this.entryFone.Text = Utils.GetFone(uc.Fone);
        }

        private void initComponent()
        {
            //inicializando variaveis
            entryRequerente = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                Placeholder = "Requerente",
                MaxLength = 60,
            };

            editorObs = new UseEditor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 140,
                PlaceHolder = "Sugestões",
                MaxLength = 255,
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
                Text = "Enviar"
            };

            btnSalvar.Clicked += BtnSalvar_Clicked;

            //setando proximo componente 
            entryRequerente.NextComponent = entryEmail;
            entryEmail.NextComponent = entryFoneDDD;
            entryFoneDDD.NextComponent = entryFone;
            // The focus chain runs requester, e-mail, DDD, phone, then the suggestion editor,
            // which here matches the layout order.
            entryFone.NextComponent = editorObs;

        }

        private void initLayout()
        {
            var content = new StackLayout()
            {

                Style = ThemeStyle.StackContentPadding,

                Children =
                {
                    entryRequerente,
                    entryEmail,

                    new StackLayout()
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
                        new UseTitle("Sugestões",false),
                        content
                    }
                }
            };

        }


        private void BtnSalvar_Clicked(object sender, EventArgs e)
        {

            // Checks run in order and the first failure shows an alert and stops; the phone fields
            // are optional.
            if (string.IsNullOrEmpty(this.entryRequerente.Text))
            {

                UseMsgAlert("Campo requerente é obrigatório.");
                return;
            }

            if (string.IsNullOrEmpty(this.entryEmail.Text))
            {

                UseMsgAlert("Campo email é obrigatório.");
                return;
            }

            if (!new ValidacoesUtil().ValidarEmail(this.entryEmail.Text))
            {

                UseMsgAlert("E-mail informado não é valido.");
                return;
            }

            if (string.IsNullOrEmpty(this.editorObs.Text))
            {

                UseMsgAlert("Campo sugestão é obrigatório.");
                return;
            }

            // Not awaited, since enviarDados is async void; the handler returns as soon as sending
            // starts.
            enviarDados();
        }

        private async void enviarDados()
        {
            // For a visitor both codes are null and VariaveisAmbiente.UCLogada is not touched; a
            // customer sends its unit code and login code.
            int? codigoUC = (cliente) ? (int?)VariaveisAmbiente.UCLogada.Uc.CodigoUc : null;
            int? codigoLogin = (cliente) ? (int?)VariaveisAmbiente.UCLogada.Login.CodigoLogin : null;

            try
            {
                AlertUtils.ShowLoading("Enviando sugestão");

                // Awaited before the message is built, and its result is not used here; if it
                // throws, the suggestion is not sent and the error goes to the catch below.
                await new ProtocoloController().GetProtocolo(false);

                // Unlike the complaint record, this one carries the typed requester name and has
                // no type. Fone is the DDD and number joined as text.
                var mensagem = new Sugestoes()
                {
                    Id = 0,
                    Email = this.entryEmail.Text,
                    Requerente = this.entryRequerente.Text,
                    Fone = this.entryFoneDDD.Text + this.entryFone.Text,
                    DataHora = DateTime.Now,
                    Observacao = editorObs.Text,
                    CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                    CodigoLogin = codigoLogin,
                    CodigoUc = codigoUC,
                };

                await new FaleConoscoController().EnviarSugestao(mensagem);

                // Hidden before the success alert so the alert is not shown under it, with the
                // call in finally covering failures.
                AlertUtils.HideLoading();

                await UseMsgAlertAsync("Sugestão enviada com sucesso.");

                // Runs after the user dismisses the alert and returns to the previous page.
                await Navigation.PopAsync(true);
                
            }
            catch (Exception ex)
            {
                // Shows the error and keeps the page open with what was typed.
                UseMsgError(ex);
            }
            finally{
                AlertUtils.HideLoading();
            }
        }
        
    }

}
