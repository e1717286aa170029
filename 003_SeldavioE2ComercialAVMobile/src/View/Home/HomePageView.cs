/*
 * Builds the three-page swipeable home screen and passes refresh calls on to each page. The
 * constructor creates the main, second and third pages and adds them to Children in that order,
 * which sets their order in the carousel. AtualizaNotificacoes and AtualizaDashBoardInfo then call
 * the matching method on each page in that same order.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseCarouselPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Home
{
    public class HomePageView : UseCarouselPage
    {
        HomeMainPageView homePageMain;
        HomeSecondPageView homePageSecond;
        HomeThirdPageView homePageThird;

        public HomePageView() : base(TipoTitulo.ApelidoUC)
        {         
            FixPortrait = true;

            homePageMain = new HomeMainPageView();
            homePageSecond = new HomeSecondPageView();
            homePageThird = new HomeThirdPageView();

            this.Children.Add(homePageMain                );
            this.Children.Add(homePageSecond);
            this.Children.Add(homePageThird);
        }

        public void AtualizaNotificacoes()
        {
            homePageMain.AtualizaNotificacoes();
            homePageSecond.AtualizaNotificacoes();
            homePageThird.AtualizaNotificacoes();

        }
        public void AtualizaDashBoardInfo()
        {
            try
            {
                // If one page's refresh throws, the pages after it are not refreshed, because the
                // exception leaves the try block and is rethrown to the caller.
                homePageMain.AtualizaDashBoard();
                homePageSecond.AtualizaDashBoard();
                homePageThird.AtualizaDashBoard();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
