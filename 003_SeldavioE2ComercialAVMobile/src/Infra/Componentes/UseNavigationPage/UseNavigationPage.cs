/*
 * Navigation page that remembers its root page, labels the back button and colors the bar on iOS
 * only; in one case it redirects the back button to the initial screen.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.View.Main;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseNavigationPage
{
    public class UseNavigationPage : NavigationPage
    {

        private Page rootPage;

        public UseNavigationPage(Page root) : base(root)
        {
            this.rootPage = root;
            NavigationPage.SetBackButtonTitle(this, "Voltar");

            if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
            {
                BarBackgroundColor = VariaveisTheme.CorNavigationBar;
                BarTextColor = VariaveisTheme.CorTextNavigationBar;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Compares types, not instances: the press is taken over when the top page has the
            // root's type, that type is not TelaInicialView and App.NaoClienteMainPageView exists;
            // returning true stops the default pop.
            if (CurrentPage.GetType() == rootPage.GetType()
                && rootPage.GetType() != typeof(TelaInicialView)
                && App.NaoClienteMainPageView != null)
            {
                App.currentApp.ShowTelaInicial();
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
