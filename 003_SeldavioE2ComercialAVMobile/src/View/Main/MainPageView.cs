/*
 * Runs the signed-in customer's main screen as a master-detail page. The master is an options
 * menu, and the detail is a navigation stack rooted at a phone or tablet home page. Menu picks,
 * the protocol toolbar button and a pending push notification all lead to NavigateTo or the Abrir
 * helpers. These push pages through OpenInNavigation, which checks that a unit is logged in and
 * skips a page whose type is already on top. SelecionarUC switches the active consumer unit by
 * refreshing authentication, protocol, stored unit data and dashboard, then redraws the home page
 * and menu. Shared session state is read from and written to the static VariaveisAmbiente.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseMasterDetailPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseNavigationPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.CustomEventArgs;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.View.BandeiraTarifaria;
using Seldavio.E2.Comercial.AV.Mobile.View.DesligamentoProgramado;
using Seldavio.E2.Comercial.AV.Mobile.View.Financeiro;
using Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco;
using Seldavio.E2.Comercial.AV.Mobile.View.Home;
using Seldavio.E2.Comercial.AV.Mobile.View.HistoricoConsumo;
using Seldavio.E2.Comercial.AV.Mobile.View.HistoricoSolicitacoes;
using Seldavio.E2.Comercial.AV.Mobile.View.InformacoesAplicativo;
using Seldavio.E2.Comercial.AV.Mobile.View.InformarFaltaEnergia;
using Seldavio.E2.Comercial.AV.Mobile.View.IluminacaoPublica;
using Seldavio.E2.Comercial.AV.Mobile.View.Login;
using Seldavio.E2.Comercial.AV.Mobile.View.Notificacoes;
using Seldavio.E2.Comercial.AV.Mobile.View.PostosAtendimento;
using Seldavio.E2.Comercial.AV.Mobile.View.Protocolo;
using Seldavio.E2.Comercial.AV.Mobile.View.UC;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Main
{
    public class MainPageView : UseMasterDetailPage
    {
        /// <summary>
        /// Detail stack that every menu page is pushed onto; PopToRootAsync on it returns to the
        /// home page it was built with.
        /// </summary>
        private UseNavigationPage navPage;

        /// <summary>
        /// Push notification origin that TratarNotificacao acts on once, after a unit has been
        /// selected, and then resets so the same notification is not handled twice.
        /// </summary>
        private NotificacoesPushOrigem origemNotification;
        /// <summary>
        /// Only one of the two home page fields is created, chosen by App.IsTablet in the
        /// constructor; the other stays null, and AtualizaNotificacoes relies on that to find the
        /// live one.
        /// </summary>
        private HomePageView HomePageView;
        private HomePageTabletView HomePageTabletView;
        public ToolbarItem ToolbarItemProtocolo;

        public MainPageView(NotificacoesPushOrigem _origemNotification)
        {
            origemNotification = _origemNotification;
            // Master has to be assigned before its list can be subscribed to on the next line.
            Master = new OpcoesView();
            (Master as OpcoesView).listMenuOpcoes.ItemSelected += listMenu_ItemSelected;

            if (App.IsTablet)
            {
                HomePageTabletView = new HomePageTabletView();
                navPage = new UseNavigationPage(HomePageTabletView);
            }
            else
            {
                HomePageView = new HomePageView();
                navPage = new UseNavigationPage(HomePageView);
            }

            // The detail navigation stack is fixed for the life of this page; switching units pops
            // it back to its root instead of rebuilding it.
            Detail = navPage;

            //Cria o botão do PROTOCOLO na actionbar
            ToolbarItemProtocolo = new ToolbarItem
            {
                BindingContext = VariaveisAmbiente.Authorization
            };
            // The button text comes from the protocol string reached through AtendWeb on the
            // authorization object held in VariaveisAmbiente when the page is built.
            ToolbarItemProtocolo.SetBinding(MenuItem.TextProperty, "AtendWeb.ProtocoloFormatado");
            ToolbarItemProtocolo.Clicked += toolbarItemProtocolo_Clicked;
            ToolbarItems.Add(ToolbarItemProtocolo);
            // A static event holds a reference to this page, so the handler stays subscribed until
            // the app replaces this page (OnParentSet).
            RequisicaoUtils.NaoAutorizado += RequisicaoUtils_NaoAutorizado;

            // Not awaited: the constructor returns while push registration runs, and a failure
            // only shows a toast instead of stopping the page.
            RegistrarPush();
        }

        /// <summary>
        /// Lets an existing page take a newer notification origin; it is acted on at the next
        /// TratarNotificacao call.
        /// </summary>
        public void setOrigemNotificacao(NotificacoesPushOrigem _origemNotification)
        {
            origemNotification = _origemNotification;
        }

        private async void RegistrarPush()
        {
            try
            {
                await new PushController().RegistrarTodos();
            }
            catch (Exception e)
            {
                AlertUtils.ShowToastErro(e.Message);
            }
        }
        #region Funções da tela

        /// <summary>
        /// Needs VariaveisAmbiente.UCLogada set and the home page for the current device kind; any
        /// failure is rethrown to the caller, such as SelecionarUC's catch.
        /// </summary>
        public void AtualizarDadosUcLogada()
        {
            try
            {
                if (App.IsTablet) HomePageTabletView.SetTipoTitle(TipoTitulo.ApelidoUC);
                else HomePageView.SetTipoTitle(TipoTitulo.ApelidoUC);

                (Master as OpcoesView).BindingContext = VariaveisAmbiente.UCLogada;

                //Avatar
                DependencyService.Get<IApplicationHandler>().SetActionBarIcon(VariaveisAmbiente.UCLogada.Login.Avatar);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stores the dashboard globally before refreshing the home page, which reads it from
        /// there. Success returns true; failure throws instead of returning false.
        /// </summary>
        public async Task<bool> AtualizaDashboardInfo()
        {
            try
            {
                VariaveisAmbiente.DashboardInfo = await new DashboardController().GetDashboard();

                if (App.IsTablet) HomePageTabletView.AtualizaDashBoard();
                else HomePageView.AtualizaDashBoardInfo();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void AtualizarListaUC()
        {
            (Master as OpcoesView).AtualizarLista();
        }

        /// <summary>
        /// Tests the tablet field first; because only one home page exists, the null checks select
        /// it.
        /// </summary>
        public void AtualizaNotificacoes()
        {
            if (HomePageTabletView != null)
                HomePageTabletView.AtualizaNotificacoes();

            else if (HomePageView != null)
                HomePageView.AtualizaNotificacoes();
        }
        #endregion
        #region EVENTOS DA VIEW

        /// <summary>
        /// A new main page is built each time one is shown, so this page leaves the static event
        /// once the app lets go of it.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
                RequisicaoUtils.NaoAutorizado -= RequisicaoUtils_NaoAutorizado;
        }

        /// <summary>
        /// The handler hands its work to the UI thread so the alert and page changes run there.
        /// Order matters: the user is told first, then the session is cleared, login is required,
        /// and the app restarts at its entry screen.
        /// </summary>
        private void RequisicaoUtils_NaoAutorizado(object sender, NaoAutorizadoEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    UseMsgAlert("Identificado falha de autorização. Você foi desconectado.");

                    var authController = new AutenticacaoController();
                    authController.Logout();
                    authController.ExigeFazerLogin(true);
                    new ApplicationController().IniciaAplicativo();
                }
                catch (Exception ex)
                {
                    UseMsgError(ex);
                }
            });
        }

        /// <summary>
        /// Clearing the selection below raises ItemSelected again with a null item. This early
        /// return ignores that second event.
        /// </summary>
        private void listMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var itemSelecionado = (MenuItemOpcoes)e.SelectedItem;

            // Separator and title rows are not destinations, but their selection is still cleared
            // so any row can be tapped again.
            if (!itemSelecionado.IsSeparador && !itemSelecionado.IsTitulo)
            {
                NavigateTo(itemSelecionado.Menu, itemSelecionado);
            }

            (sender as UseListView).SelectedItem = null;
        }
        #endregion
        #region FUNÇÕESDAVIEW

        /// <summary>
        /// Does nothing while no unit is logged in. The menu is closed first, and errors from each
        /// destination are shown here because async void callers cannot catch them.
        /// </summary>
        public async void NavigateTo(NavigateOpt menu, MenuItemOpcoes _menuOpt = null)
        {
            if (VariaveisAmbiente.UCLogada == null)
                return;

            try
            {
                IsPresented = false;
                switch (menu)
                {
                    case NavigateOpt.Home:
                        await navPage.PopToRootAsync();
                        break;
                    case NavigateOpt.Debitos:
                        await OpenInNavigation(new DebitosView());
                        break;
                    case NavigateOpt.BandeiraTarifaria:
                        await OpenInNavigation(new BandeiraTarifariaView(true));
                        break;
                    case NavigateOpt.PostosAtendimento:
                        var postosAtendimento = new PostosAtendimentoView(true);
                        // The service points page opens only when location permission is granted;
                        // otherwise the tap has no visible result.
                        if (await postosAtendimento.GetPermissionLocationAsync())
                            await OpenInNavigation(postosAtendimento);
                        break;
                    case NavigateOpt.FaleConosco:
                        await OpenInNavigation(new FaleConoscoView(true));
                        break;
                    case NavigateOpt.IluminacaoPublica:
                        // The Abrir helpers are async void and not awaited; each shows its own
                        // loading indicator and errors.
                        AbrirIluminacaoPublica();
                        break;
                    case NavigateOpt.InforFaltaEnergia:
                        AbrirInforFaltaEnergia();
                        break;
                    case NavigateOpt.DadosCadastrais:
                        await OpenInNavigation(new DadosCadastraisView());
                        break;
                    case NavigateOpt.DesligamentoProg:
                        AbrirDesligamentosProgramados();
                        break;
                    case NavigateOpt.CalendarioDeLeitura:
                        AbrirCalendarioDeLeitura();
                        break;
                    case NavigateOpt.HistoricoDeConsumo:
                        await OpenInNavigation(new HistoricoConsumoView());
                        break;
                    case NavigateOpt.AutoLeitura:
                        await OpenInNavigation(new AutoLeituraView());
                        break;
                    case NavigateOpt.InfoAplicativo:
                        await OpenInNavigation(new InformacoesAplicativoView(true));
                        break;
                    case NavigateOpt.ConsultaDeAtendimento:
                        await OpenInNavigation(new AtendimentoView(true));
                        break;
                    case NavigateOpt.ConsultaDeServico:
                        await OpenInNavigation(new HistoricoSolicitacoesView());
                        break;
                    case NavigateOpt.HistoricoAtendimento:
                        await OpenInNavigation(new HistoricoAtendimento(true));
                        break;
                    case NavigateOpt.GerenciarUC:
                        await OpenInNavigation(new SelecaoUcView(false));
                        break;
                    case NavigateOpt.UtilizarUC:
                        // Clearing UCLogada first makes NavigateTo and OpenInNavigation return
                        // early while the switch runs. The menu row's Id is taken as the unit id,
                        // so _menuOpt must be supplied for this option.
                        VariaveisAmbiente.UCLogada = null;
                        SelecionarUC(_menuOpt.Id);
                        break;
                    case NavigateOpt.Sair:
                        EfetuaLogout();
                        break;
                    default:
                        await navPage.PopToRootAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }

        /// <summary>
        /// Switches the session to another unit. The menu is disabled and a loading indicator shown
        /// until the finally block, so a second pick cannot start a parallel switch.
        /// </summary>
        public async void SelecionarUC(int _idUc, bool gerarProtocolo = true)
        {
            (Master as OpcoesView).listMenuOpcoes.IsEnabled = false;
            AlertUtils.ShowLoading("Acessando dados da UC");
            try
            {
                // A zero or negative id goes to the catch, which shows the error and returns to
                // the initial screen.
                if (_idUc <= 0)
                    throw new Exception("Nenhuma UC informada.");

                UCController ucController = new UCController();

                // Authentication is refreshed for the new unit before the protocol is requested
                // and before the unit is saved as the last one used.
                await new AutenticacaoController().AtualizaDadosAutenticacao(null, _idUc);
                await new ProtocoloController().GetProtocolo(gerarProtocolo);

                ucController.SetaUltimaUCLogada(_idUc);
                VariaveisAmbiente.UCLogada = ucController.BuscaDadosUCLogins(_idUc);

                // Dashboard data is loaded before the home title, menu binding and avatar are
                // refreshed.
                await AtualizaDashboardInfo();
                AtualizarDadosUcLogada();
                AtualizarListaUC();

                // Popping happens only when pages sit above the home page; a stack of one is left
                // alone.
                if (navPage.Navigation.NavigationStack.Count > 1)
                    await navPage.PopToRootAsync();

                TratarNotificacao();
            }
            catch (Exception ex)
            {
                // This exact message text selects a full application logout instead of the generic
                // error path.
                if (ex.Message == "Login inválido.")
                {
                    TrataErroLoginInvalido();
                }
                else
                {
                    UseMsgError(ex);
                    App.currentApp.ShowTelaInicial();
                }
            }
            finally
            {
                AlertUtils.HideLoading();
                (Master as OpcoesView).listMenuOpcoes.IsEnabled = true;
            }
        }

        private void TrataErroLoginInvalido()
        {
            ApplicationController appController = new ApplicationController();
            appController.DeslogaAplicacao();
        }

        /// <summary>
        /// Scheduled outage and invoice notifications open their own pages; any other origin opens
        /// the notification list.
        /// </summary>
        public void TratarNotificacao()
        {
            if (origemNotification != NotificacoesPushOrigem.SemNotificacao)
            {
                if (origemNotification == NotificacoesPushOrigem.DesligamentoProgramado)
                    AbrirDesligamentosProgramados();
                else if (origemNotification == NotificacoesPushOrigem.Faturas)
                    OpenInNavigation(new DebitosView());
                else
                    AbrirNotificacoes();

                // Reset after dispatch, so later unit switches do not reopen the notification's
                // page.
                origemNotification = NotificacoesPushOrigem.SemNotificacao;
            }
        }

        /// <summary>
        /// Abre na navegação a página passada. Caso seja current page, ela não será aberta.
        /// </summary>
        public async Task<bool> OpenInNavigation(Page page, bool popToRoot = false)
        {
            // Every path returns true, whether or not a page was pushed, so callers cannot use the
            // result to tell the two cases apart.
            if (VariaveisAmbiente.UCLogada == null)
                return true; // early exit

            if (popToRoot)
                await navPage.PopToRootAsync();

            // Compares exact runtime types, not instances. For example, opening scheduled outages
            // with a new list while a DesligamentoProgramadoView is on top pushes nothing.
            if (navPage.CurrentPage.GetType() == page.GetType())
            {
                page = null;
                GC.Collect();
                return true;
            }

            // The menu is closed after the push, in case it was still open.
            await navPage.PushAsync(page);
            if (IsPresented)
                IsPresented = false;

            return true;
        }

        /// <summary>
        /// Push registrations are cancelled before the session is cleared. If that call throws, the
        /// remaining logout steps are skipped and only the error is shown.
        /// </summary>
        public async void EfetuaLogout()
        {
            AlertUtils.ShowLoading("Saindo");
            try
            {
                await new PushController().CancelarTodos();

                var controlAutenticacao = new AutenticacaoController();
                controlAutenticacao.Logout();
                // Replaces the unit avatar set in AtualizarDadosUcLogada with the application
                // icon.
                DependencyService.Get<IApplicationHandler>().SetActionBarIcon("IconeAplicacao");

                new ApplicationController().IniciaAplicativo();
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
        #endregion
        #region EVENTOS ACTION BAR

        private void toolbarItemProtocolo_Clicked(object sender, EventArgs e)
        {
            // A missing authorization or AtendWeb means no protocol exists yet; otherwise the
            // protocol history opens.
            if (VariaveisAmbiente.Authorization == null || VariaveisAmbiente.Authorization.AtendWeb == null)
            {
                UseMsgAlert("Protocolo ainda não definidor. Aguarde sua geração.");
                return;
            }

            NavigateTo(NavigateOpt.HistoricoAtendimento);
        }
        #endregion
        #region Funções dos Menus

        public async void AbrirDesligamentosProgramados()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando desligamentos programados");

                // True when the dashboard already lists at least one scheduled outage. It needs
                // DashboardInfo loaded; a null there is caught and shown as an error.
                var ehDoDashBoard = VariaveisAmbiente.DashboardInfo.DesligProgramado.Count > 0;
                var lista = await new DesligamentoController().GetDesligamentosProg(ehDoDashBoard);

                await OpenInNavigation(new DesligamentoProgramadoView(lista, true));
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

        public async void AbrirCalendarioDeLeitura()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando calendário");

                var calendarios = await new CalendarioController().GetCalendarioLeitura();

                await OpenInNavigation(new CalendarioLeituraView(calendarios));
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }

        public async void AbrirInforFaltaEnergia()
        {
            try
            {
                AlertUtils.ShowLoading("Verificando falta de energia");

                var semEnergia = await new DesligamentoController().GetUcSemEnergia();

                if (semEnergia.SemEnergia)
                {
                    var previsaoRetorno = $"Já identificamos que sua Unidade Consumidora {VariaveisAmbiente.UCLogada.Uc.CodigoUc} está sem energia.\nEstamos trabalhando para resolver o problema.";

                    // A forecast line is added only when the returned date differs from 1 January
                    // 1900. For example, a forecast of 5 March 2024 18:30 appends "05/03/2024 -
                    // 18:30".
                    if (semEnergia.PrevisaoRetorno != DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", CultureInfo.InvariantCulture))
                        previsaoRetorno += $"\nPrevisão de restabelecimento: {semEnergia.PrevisaoRetorno.ToString("dd/MM/yyyy - HH:mm")}";

                    // The spinner is hidden before the question so it does not cover the dialog;
                    // finally hides it again on every path.
                    AlertUtils.HideLoading();
                    // The report page opens only when the user picks "Informar"; picking "Não
                    // informar" leaves the current page in place.
                    if (await UseMsgPergunta(previsaoRetorno, "Informar", "Não informar"))
                        await OpenInNavigation(new InformarFaltaEnergiaView(true));
                }
                else
                    await OpenInNavigation(new InformarFaltaEnergiaView(true));
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }

        public async void AbrirNotificacoes()
        {
            try
            {
                await OpenInNavigation(new NotificacoesView());
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
        }
        public async void AbrirIluminacaoPublica()
        {
            try
            {
                // A theme flag chooses between the company's own street lighting page and the list
                // page.
                if (VariaveisTheme.EmpresaCuidaIluminacaoPublica)
                    await OpenInNavigation(new IluminacaoPublicaView(true));
                else
                    await OpenInNavigation(new IlumiPublicaListaView(true));
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
        }
        #endregion
    }
}
