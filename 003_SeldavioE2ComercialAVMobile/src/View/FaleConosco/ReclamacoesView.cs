/*
 * Presents a complaint form prefilled from the logged-in unit's registered data, checks the
 * required fields on tap, and sends a Reclamacoes record through FaleConoscoController. The
 * constructor runs in a fixed order: initComponent creates the controls, initLayout places those
 * same instances into a scroll view, buscaDados fills them, and only then is the scroll view set
 * as Content. The send handler validates synchronously and hands off to an async method. That
 * method builds the record from the controls and from VariaveisAmbiente session values, shows a
 * loading indicator, and pops the page after the success message is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco
{
    public class ReclamacoesView : UseContentPage
    {
        #region Variaveis

        /// <summary>
        /// Fields hold the control instances so the layout, the prefill and the send step all work
        /// on the same objects.
        /// </summary>
        UseEntry entryRequerente;
        UseEntry entryEmail;
        UseEntry entryFoneDDD;
        UseEntry entryFone;
        UsePicker pickerTipo;
        UseEditor editorObs;
        UseButton btnSalvar;
        UseScrollView scrollContent;

        #endregion

        public ReclamacoesView() : base(TipoTitulo.ApelidoUC)
        {
            this.Padding = 0;

            // Must run before initLayout and buscaDados, which both use these fields and would
            // find them null otherwise.
            initComponent();

            initLayout();

            // Needs VariaveisAmbiente.UCLogada to be set, since the unit code is read from it.
            buscaDados();

            Content = scrollContent;

        }

        private void buscaDados()
        {
            // Runs synchronously in the constructor, so the page is not built until the unit data
            // returns.
            var uc = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);

            this.entryRequerente.Text = uc.Nome;
            // The requester comes from the unit record and cannot be edited on this page; the send
            // step still checks that it is not empty.
            this.entryRequerente.IsEnabled = false;
            this.entryEmail.Text = uc.Email?.Trim();
            // The stored phone is split into area code and number by Utils; enviarDados joins the
            // two back together.
            this.entryFoneDDD.Text = Utils.GetDDD(uc.Fone);
            this.entryFone.Text = Utils.GetFone(uc.Fone);

        }

        /// <summary>
        /// Each read of this expression-bodied property builds a new list with new items. The Id
        /// strings become TipoReclamacoes values in enviarDados, so changing an Id changes the
        /// complaint type sent; they are not contiguous (there is no 3, 6 or 8).
        /// </summary>
        List<EnumDado> listaDosTipos => new List<EnumDado>() {
                new EnumDado() { Id = "1" , Descricao = "Tarifa" },
                new EnumDado() { Id = "2" , Descricao = "Faturas" },
                new EnumDado() { Id = "4" , Descricao = "Do Atendimento" },
                new EnumDado() { Id = "5" , Descricao = "Prazos" },
                new EnumDado() { Id = "7" , Descricao = "Problemas de Instalação Interna" },
                new EnumDado() { Id = "9" , Descricao = "Falta de Agência ou Posto" },
                new EnumDado() { Id = "10" , Descricao = "Alteração Cadastral" },
                new EnumDado() { Id = "11" , Descricao = "Variação de Consumo" },
                new EnumDado() { Id = "12" , Descricao = "Erro de Leitura" },
                new EnumDado() { Id = "13" , Descricao = "Apresentação Entrega de Conta" },
                new EnumDado() { Id = "14" , Descricao = "Valores Mínimos Faturáveis" },
                new EnumDado() { Id = "15" , Descricao = "Cobrança de Irregularidade" },
                new EnumDado() { Id = "16" , Descricao = "Outros" }};

        private void initComponent()
        {
            //inicializando variaveis
            entryRequerente = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                Placeholder = "Requerente",
                MaxLength = 60,
            };

            pickerTipo = new UsePicker()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                ValueMember = "Id",
                ItemsSource = listaDosTipos,
                PlaceHolder = "Tipo"
            };

            // Presets the picker to the first Id, "1" (Tarifa), so the form starts with a type
            // selected and the send step has no picker check; this read builds a fresh list,
            // separate from the one given as ItemsSource.
            pickerTipo.Value = listaDosTipos.FirstOrDefault().Id;

            editorObs = new UseEditor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 140,
                PlaceHolder = "Reclamações",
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
            // The chain ends at the editor, and the picker is left out of it even though it sits
            // between requester and e-mail in the layout.
            entryFone.NextComponent = editorObs;

        }

        private void initLayout()
        {
            // Order of Children is the on-screen order: requester, type, e-mail, DDD and phone
            // side by side, complaint text, then the send button.
            var content = new StackLayout()
            {

                Style = ThemeStyle.StackContentPadding,

                Children =
                {
                    entryRequerente,
                    pickerTipo,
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
                        new UseTitle("Reclamações",false),
                        content
                    }
                }
            };

        }


        private void BtnSalvar_Clicked(object sender, EventArgs e)
        {

            // Checks run in order and stop at the first failure, so only one alert shows per tap;
            // the phone fields are not checked.
            if (string.IsNullOrEmpty(this.entryRequerente.Text)){

                UseMsgAlert("Campo requerente é obrigatório.");
                return;
            }

            if (string.IsNullOrEmpty(this.entryEmail.Text)){

                UseMsgAlert("Campo email é obrigatório.");
                return;
            }

            // Format is checked only after emptiness, so an empty e-mail gets the "required"
            // message rather than the "invalid" one.
            if (!new ValidacoesUtil().ValidarEmail(this.entryEmail.Text)){

                UseMsgAlert("E-mail informado não é valido.");
                return;
            }

            if (string.IsNullOrEmpty(this.editorObs.Text))
            {

                UseMsgAlert("Campo reclamação é obrigatório.");
                return;
            }
            
             // Not awaited, since enviarDados is async void; the handler returns as soon as
             // sending starts.
             enviarDados();
        }

        private async void enviarDados()
        {

            var itemSelect = pickerTipo.SelectedItem as EnumDado;
            // Enum.Parse accepts the numeric string, so Id "4" gives the TipoReclamacoes member
            // whose value is 4.
            var tipo = (TipoReclamacoes)Enum.Parse(typeof(TipoReclamacoes), itemSelect.Id.ToString());

            // Fone joins DDD and number as plain text: "11" and "912345678" give "11912345678",
            // and a null part adds nothing. Id and Detalhe are both sent as 0.
            var mensagem = new Reclamacoes()
            {
                Id = 0,
                Email = this.entryEmail.Text,
                Detalhe = 0,
                Fone = this.entryFoneDDD.Text + this.entryFone.Text,
                DataHora = DateTime.Now,
                Observacao = editorObs.Text,
                Tipo = tipo,
                CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin,
                CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc,
            };

            try
            {
                AlertUtils.ShowLoading("Enviando reclamação");

                await new FaleConoscoController().EnviarReclamacao(mensagem);

                // Hides the indicator before the success alert so the alert is not shown under it;
                // the call in finally covers the failure path.
                AlertUtils.HideLoading();

                await UseMsgAlertAsync("Reclamação enviada com sucesso.");

                // Runs only after the user dismisses the success alert, because UseMsgAlertAsync
                // is awaited, and then returns to the previous page with animation.
                await Navigation.PopAsync(true);
                
            }
            catch (Exception ex)
            {
                // Any error from the send, the alert or the navigation lands here, and the page
                // stays open with the entered data.
                UseMsgError(ex);
            }
            finally{
                AlertUtils.HideLoading();
            }
        }
        
    }

}
