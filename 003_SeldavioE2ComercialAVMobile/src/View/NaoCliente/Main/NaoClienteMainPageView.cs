/*
 * Builds a master-detail shell. The master is an OpcoesView menu, and the detail is a navigation
 * stack rooted at a HomePageView. A menu tap goes to listMenu_ItemSelected, which passes the
 * chosen NavigateOpt to NavigateTo. NavigateTo closes the menu and then does one of three things:
 * it switches the app to its start screen, asks the home page to open something, or pushes a page
 * through OpenInNavigation. OpenInNavigation skips the push when the top page already has the same
 * type. The constructor also starts a protocol request in the background without waiting for it.
 */
using System;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseMasterDetailPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseNavigationPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.View.BandeiraTarifaria;
using Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco;
using Seldavio.E2.Comercial.AV.Mobile.View.IluminacaoPublica;
using Seldavio.E2.Comercial.AV.Mobile.View.InformacoesAplicativo;
using Seldavio.E2.Comercial.AV.Mobile.View.InformarFaltaEnergia;
using Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Home;
using Seldavio.E2.Comercial.AV.Mobile.View.PostosAtendimento;
using Seldavio.E2.Comercial.AV.Mobile.View.Protocolo;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Main
{
    public class NaoClienteMainPageView : UseMasterDetailPage
    {
        /// <summary>
        /// Kept so NavigateTo can call AbrirDesligamentosProgramados on the same home instance that
        /// sits at the root of navPage.
        /// </summary>
        HomePageView PageHome;
        /// <summary>
        /// The single navigation stack that every page opened from the menu is pushed onto.
        /// </summary>
        public UseNavigationPage navPage;

        public NaoClienteMainPageView()
        {
            // The cast on the next line relies on Master having just been set to an OpcoesView.
            Master = new OpcoesView();
            (Master as OpcoesView).listMenu.ItemSelected += listMenu_ItemSelected;

            PageHome = new HomePageView();
            navPage = new UseNavigationPage(PageHome);

            Detail = navPage;

            // Not awaited, so the constructor returns at once and the page is shown while the
            // protocol request is still running.
            Task.Run(async () =>
            {
                await new ProtocoloController().GetProtocolo(true);
            });
        }

        void listMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises ItemSelected again with null, and this return
            // ends that second call.
            if (e.SelectedItem == null)
            {
                return;
            }

            MenuItemOpcoes item = (MenuItemOpcoes)e.SelectedItem;

            // NavigateTo is async void, so it returns at its first await and the selection is
            // cleared right after, which lets the same item be tapped again.
            NavigateTo(item.Menu);

            (sender as UseListView).SelectedItem = null;
        }

        /// <summary>
        /// Callers cannot await this method, so every exception from the navigation below is caught
        /// here and shown with UseMsgError.
        /// </summary>
        public async void NavigateTo(NavigateOpt menu)
        {
            try
            {
                // Hides the menu before any page change, so the chosen page is not left behind an
                // open master.
                IsPresented = false;
                switch (menu)
                {
                    case NavigateOpt.Home:
                        App.currentApp.ShowTelaInicial();
                        break;

                    case NavigateOpt.DesligamentoProg:
                        // Handled by the existing home page instead of pushing a new page from
                        // here.
                        PageHome.AbrirDesligamentosProgramados(false);
                        break;

                    case NavigateOpt.BandeiraTarifaria:
                        await OpenInNavigation(new BandeiraTarifariaView(false));
                        break;

                    case NavigateOpt.PostosAtendimento:
                        PostosAtendimentoView postosAtendimento = new PostosAtendimentoView(false);
                        // The map page is pushed only if location permission is granted; on denial
                        // the method returns and nothing opens.
                        bool permissaoConcedida = await postosAtendimento.GetPermissionLocationAsync();
                        if (!permissaoConcedida)
                        {
                            return;
                        }
                        await OpenInNavigation(postosAtendimento);
                        break;

                    case NavigateOpt.IluminacaoPublica:
                        AbrirIluminacaoPublica();
                        break;

                    case NavigateOpt.InforFaltaEnergia:
                        await OpenInNavigation(new InformarFaltaEnergiaView(false));
                        break;


                    case NavigateOpt.FaleConosco:
                        await OpenInNavigation(new FaleConoscoView(false));
                        break;

                    case NavigateOpt.InfoAplicativo:
                        await OpenInNavigation(new InformacoesAplicativoView(false));
                        break;

                    case NavigateOpt.Sair:
                        App.currentApp.ShowTelaInicial();
                        break;
                    // Any option without its own case returns the stack to the home page at its
                    // root.
                    default:
                        await navPage.PopToRootAsync();
                        return;
                }
            }
            catch (System.Exception e)
            {
                UseMsgError(e);
            }
        }

        /// <summary>
        /// The result is true on every path. If the top page already has the same type as page,
        /// nothing is pushed; for example, tapping Fale Conosco twice pushes only one
        /// FaleConoscoView. With popToRoot set, the stack is emptied first, so the type check
        /// compares against the root page.
        /// </summary>
        public async Task<bool> OpenInNavigation(Page page, bool popToRoot= false)
        {
            if (popToRoot)
            {
                await navPage.PopToRootAsync();
            }
            if (navPage.CurrentPage.GetType() == page.GetType())
            {
                return true;
            }
            await navPage.PushAsync(page);
            // Closes the menu when it is still open after the push, for callers other than
            // NavigateTo.
            if (IsPresented)
            {
                IsPresented = false;
            }
            return true;
        }

        /// <summary>
        /// Which public-lighting page opens depends on the theme flag
        /// EmpresaCuidaIluminacaoPublica: IluminacaoPublicaView when it is set,
        /// IlumiPublicaListaView otherwise. Errors are shown here, since no caller awaits it.
        /// </summary>
        public async void AbrirIluminacaoPublica()
        {
            try
            {
                if (Infra.Utils.VariaveisTheme.EmpresaCuidaIluminacaoPublica)
                {
                    await OpenInNavigation(new IluminacaoPublicaView(false));
                }
                else
                    await OpenInNavigation(new IlumiPublicaListaView(false));
            }
            catch (System.Exception e)
            {
                UseMsgError(e);
            }
        }
    }
}
