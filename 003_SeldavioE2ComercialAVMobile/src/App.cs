/*
 * The application root for Xamarin.Forms. The constructor stores the push-notification origin and
 * codes and installs a blank page. OnStart then runs InitApp, which checks the network, syncs
 * registration data behind a loading screen when needed, loads company data and hands off to
 * ApplicationController with the UC code. The Show methods replace MainPage with the start, login
 * or one of two menu screens, and each clears the static menu views it does not display. Startup
 * failures show an alert and then ask a platform handler to close the app.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseMasterDetailPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseNavigationPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.View.Login;
using Seldavio.E2.Comercial.AV.Mobile.View.Main;
using Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Main;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile
{
    public class App : Application
    {
        /// <summary>
        /// Assigned in the constructor, so it holds the most recently created instance for code
        /// that needs the app statically.
        /// </summary>
        public static App currentApp;

        public static MainPageView MainPageView { get; set; }
        public static NaoClienteMainPageView NaoClienteMainPageView { get; set; }

        public static bool IsTablet => Device.Idiom == TargetIdiom.Tablet;

        /// <summary>
        /// Kept for later use: origemNotification goes to MainPageView and codigoUc to
        /// IniciaAplicativo, while codigoOrigem is only stored here.
        /// </summary>
        public NotificacoesPushOrigem origemNotification;
        public int? codigoOrigem;
        public int? codigoUc;

        public App(NotificacoesPushOrigem _origemNotification, int? _codigoOrigem = null, int? _codigoUc = null)
        {
            this.origemNotification = _origemNotification;
            this.codigoOrigem = _codigoOrigem;
            this.codigoUc = _codigoUc;

            currentApp = this;
            // This placeholder gives the app a MainPage before InitApp chooses the real screen.
            this.MainPage = new ContentPage();
        }

        /// <summary>
        /// This method is async void, so OnStart returns without waiting and nothing outside sees
        /// its exceptions; the catch below is the only handler, including for the awaited sync.
        /// </summary>
        public async void InitApp()
        {
            try
            {
                if (!RequisicaoUtils.IsNetworkAvailable())
                    throw new Exception("Não é possível iniciar o aplicativo sem conexão com a internet.");

                SincronizacaoController sincronizacaoController = new SincronizacaoController();
                // The loading view appears only when a sync is needed; otherwise the blank
                // placeholder stays until IniciaAplicativo changes the page.
                if (sincronizacaoController.ValidaParaSincronizar()) {
                    base.MainPage = new LoadingAplicacaoView();
                    await sincronizacaoController.SincronizaDadosCadastrais();
                }

                new EmpresaController().CarregaDadosEmpresa();
                
                new ApplicationController().IniciaAplicativo(this.codigoUc);
            }
            catch (Exception ex)
            {
                // Every failure here ends with the app closing, including the missing-network case
                // thrown above.
                MsgCloseApp(ex);
            }
        }

        public async void MsgCloseApp(Exception e)
        {
            // The alert is awaited first, so the user reads the message before the app closes.
            await AlertUtils.AlertAsync(e);
            
            IApplicationHandler appHandler = DependencyService.Get<IApplicationHandler>();
            // If no handler is registered, the app stays open after the alert.
            if (appHandler != null)
                appHandler.CloseApp();
        }

        public void ShowTelaInicial()
        {
            try
            {
                TelaInicialView telaInicialView = new TelaInicialView();
                UseNavigationPage usePg = new UseNavigationPage(telaInicialView);
                telaInicialView.NavigationPageCtrl = usePg;
                this.MainPage = usePg;
                // There is no null check here, unlike in MsgCloseApp; if the handler is missing,
                // the exception is caught below and shown as a toast.
                DependencyService.Get<IApplicationHandler>().SetActionBarIcon("IconeAplicacao");
                MainPageView = null;
                NaoClienteMainPageView = null;
                // A collection is forced right after the references to both menu views are
                // dropped.
                GC.Collect();
            }
            catch (Exception e)
            {
                AlertUtils.ShowToastErro($"Erro ao criar página principal.\n{e.Message}");
            }
        }

        public void ShowTelaLogin()
        {
            try
            {
                this.MainPage = new UseNavigationPage(new LoginView(false, null));
                MainPageView = null;
                NaoClienteMainPageView = null;
            }
            catch (Exception e)
            {
                AlertUtils.ShowToastErro($"Erro ao criar página de login.\n{e.Message}");
            }
        }

        public void ShowNaoEhClienteMenuPage()
        {
            try
            {
                NaoClienteMainPageView = new NaoClienteMainPageView();
                this.MainPage = NaoClienteMainPageView;
                MainPageView = null;
            }
            catch (Exception e)
            {
                AlertUtils.ShowToastErro($"Erro ao criar página principal. \n{e.Message}");
            }
        }

        public void ShowEhClienteMenuPage()
        {
            try
            {
                MainPageView = new MainPageView(this.origemNotification);
                this.MainPage = MainPageView;
                NaoClienteMainPageView = null;
            }
            catch (Exception e)
            {
                // This path reports failure with a dialog, while the other Show methods use a
                // toast.
                AlertUtils.Alert(e.Message, "ATENÇÃO");
            }
        }

        /// <summary>
        /// Unwraps the containers to reach the visible page; for example, a master-detail page
        /// whose Detail is a UseNavigationPage yields that navigation's CurrentPage. Any page that
        /// is not a UseContentPage throws InvalidCastException.
        /// </summary>
        public UseContentPage GetCurrentPage()
        {
            if (this.MainPage is UseNavigationPage)
                return (UseContentPage)((UseNavigationPage)this.MainPage).CurrentPage;

            if (this.MainPage is UseMasterDetailPage)
            {
                UseMasterDetailPage mdPage = (UseMasterDetailPage)this.MainPage;
                if (mdPage.Detail is UseNavigationPage)
                    return (UseContentPage)((UseNavigationPage)mdPage.Detail).CurrentPage;
                return (UseContentPage)mdPage.Detail;
            }

            return (UseContentPage)this.MainPage;
        }

        protected override void OnStart()
        {
            InitApp();
        }

        /// <summary>
        /// Nothing happens on sleep or resume; all setup runs from OnStart.
        /// </summary>
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
