/*
 * Builds the start screen: a logo and welcome text above a grid of five tiles, each wired to a
 * click handler. The constructor calls initComponent to create the tiles and both blocks, then
 * stacks them inside a scroll view. The "Sou cliente" handler picks its destination from the
 * stored UCs and the login requirement. It navigates through NavigationPageCtrl, a public field
 * assigned from outside, rather than this page's own Navigation. The other tiles push views onto
 * Navigation or switch the app's menu page directly.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco;
using Seldavio.E2.Comercial.AV.Mobile.View.InformacoesAplicativo;
using Seldavio.E2.Comercial.AV.Mobile.View.Login;
using Seldavio.E2.Comercial.AV.Mobile.View.PostosAtendimento;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Main
{
    public class TelaInicialView : UseContentPage
    {
        UseTileHome tileNaoSouCliente,
                    tileSouCliente,
                    tilePostosAtendimentos,
                    tileInformacoesAplicativo,
                    tileFaleConosco;
        
        Grid gridTiles;
        StackLayout stackInformacoes;

        /// <summary>
        /// Must be assigned before the "Sou cliente" tile is tapped on the login or UC-selection
        /// paths. If it is null, the exception raised there is caught and shown by the outer
        /// handler's UseMsgError.
        /// </summary>
        public NavigationPage NavigationPageCtrl;


        public TelaInicialView() : base(TipoTitulo.NomeCoop)
        {
            Padding = 0;
            // Runs before the stacks below are built, because they add stackInformacoes and
            // gridTiles, which this call creates.
            initComponent();

            UseScrollView scroll = new UseScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // On tablets the content gets 70 on the sides and bottom and 10 on top. On phones it
            // gets 10 all round.
            StackLayout mainStack = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = App.IsTablet ? new Thickness(70, 10, 70, 70) : 10
            };

            mainStack.Children.Add(stackInformacoes);
            mainStack.Children.Add(gridTiles);

            scroll.Content = mainStack;

            Content = scroll;           
        }

        void initComponent()
        {

            //Sou Cliente
            tileSouCliente = new UseTileHome(HomeType.Full, HomeColor.RedMilator1)
            {
                ImgIcon = { Source = "ImgSouCliente" },
                LbTitle = { Text = "Sou cliente" },
                LbSubtitle = { Text = "Se você já é cliente, clique aqui e acesse o sistema" },
                HeightRequest = 120
            };
            tileSouCliente.Clicked += tileSouCliente_Clicked;


            //Não sou cliente
            tileNaoSouCliente = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2)
            {
                ImgIcon = { Source = "ImgNaoSouCliente" },
                LbTitle = { Text = "Não sou cliente" },
                HeightRequest = 120
            };
            tileNaoSouCliente.Clicked += tileNaoSouCliente_Clicked;

            //Postos Atendimentos
            tilePostosAtendimentos = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3)
            {
                ImgIcon = { Source = "ImgHomePostosAtendimento" },
                LbTitle = { Text = "Postos de atendimento" },
                HeightRequest = 120
            };
            tilePostosAtendimentos.Clicked += tilePostosAtendimentos_Clicked;

            //Informações do app
            tileInformacoesAplicativo = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1)
            {
                ImgIcon = { Source = "ImgInfoAppBranco" },
                LbTitle = { Text = "Informações do aplicativo" },
                HeightRequest = 120
            };
            tileInformacoesAplicativo.Clicked += tileInformacoesAplicativo_Clicked;

            //Fale conosco
            tileFaleConosco = new UseTileHome(HomeType.Simple, HomeColor.RedMilator4)
            {
                ImgIcon = { Source = "ImgHomeFaleConosco" },
                LbTitle = { Text = "Fale conosco" },
                HeightRequest = 120
            };
            tileFaleConosco.Clicked += tileFaleConosco_Clicked;

            //Informações
            stackInformacoes = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 15,
                Padding = 10,
                Children =
                {
                    new UseImage(true)
                    {
                        Source = VariaveisTheme.LogoPaginaPrincipal,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Aspect = Aspect.AspectFit
                    },
                    new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = 0,
                        Spacing = 10,
                        Children =
                        {
                            new UseLabel()
                            {
                                Text = string.Format("Seja bem vindo ao {0}.",VariaveisTheme.AppName),
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            },
                            new UseLabel()
                            {
                                Text = "Aqui você pode solicitar serviços, consultar suas faturas e fazer contato com a nossa equipe de Atendimento.",
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            }
                        }
                    }
                }
            };

            //Grid
            gridTiles = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };

            // The grid has two equal star columns. The full client tile spans both columns in row
            // 0, and the four simple tiles fill rows 1 and 2, two per row.
            gridTiles.Children.Add(tileSouCliente, 0, 0);
            Grid.SetColumnSpan(tileSouCliente, 2);

            gridTiles.Children.Add(tileNaoSouCliente, 0, 1);
            gridTiles.Children.Add(tilePostosAtendimentos, 1, 1);
            gridTiles.Children.Add(tileFaleConosco, 0, 2);
            gridTiles.Children.Add(tileInformacoesAplicativo, 1, 2);
        }

        /// <summary>
        /// Pushes onto this page's own Navigation, unlike the client tile, which uses
        /// NavigationPageCtrl.
        /// </summary>
        async void tileFaleConosco_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new FaleConoscoView(false));
        }


        /// <summary>
        /// The push is started without await, so this handler returns before the navigation
        /// finishes.
        /// </summary>
        void tileInformacoesAplicativo_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new InformacoesAplicativoView(false));
        }

        async void tilePostosAtendimentos_Clicked(object sender, EventArgs e)
        {
            // The view is pushed only when the location permission check returns true. Otherwise
            // the tap ends here.
            if (!await GetPermissionLocationAsync())
                return;

            await Navigation.PushAsync(new PostosAtendimentoView(false));
        }

        /// <summary>
        /// Chooses the destination from the stored UCs. With none, or when login is required, it
        /// goes to LoginView. With more than one it goes to SelecaoUcView. With exactly one it
        /// opens the client menu with that UC selected. For example, 3 UCs and no login required
        /// pushes SelecaoUcView, while 0 UCs always takes the login path.
        /// </summary>
        async void tileSouCliente_Clicked(object sender, EventArgs e)
        {
            try
            {
                UCController ucController = new UCController();
                AutenticacaoController authController = new AutenticacaoController();

                List<Uc> ucs = ucController.RecuperarUCs();

                // Zero UCs is caught here, so the final branch only runs with exactly one UC and
                // First() always has an element.
                if (ucs.Count == 0 || authController.IsExigeFazerLogin())
                {
                    // Se estiver na tela de login, nao fazer nada
                    if (NavigationPageCtrl.CurrentPage.GetType() == typeof(LoginView))
                        return;

                    // The loading indicator covers the login-type request and the push. The
                    // finally below hides it whether they succeed or fail.
                    AlertUtils.ShowLoading("Atualizando login");

                    try
                    {
                        // The login type is fetched before LoginView is pushed. If the fetch
                        // fails, the push is skipped and the error is shown by the inner catch.
                        await new AutenticacaoController().BuscaTipoLogin();
                        await this.NavigationPageCtrl.PushAsync(new LoginView(false, null));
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
                else if (ucs.Count > 1)
                {
                    // Se estiver na tela de selecao de uc, nao fazer nada
                    if (NavigationPageCtrl.CurrentPage.GetType() == typeof(SelecaoUcView))
                        return;

                    // The guard above stops a second selection view from being stacked when one is
                    // already current. This one is pushed without animation.
                    await this.NavigationPageCtrl.PushAsync(new SelecaoUcView(true), false);
                }
                else
                {
                    // Stores "S" under the logged-user key before switching to the client menu.
                    // The only UC is then selected by its CodigoUc.
                    new ParameterHandler().WriteParameter(AutenticacaoController.PARAMETER_KEY_USU_LOGADO, "S");
                    App.currentApp.ShowEhClienteMenuPage();
                    App.MainPageView.SelecionarUC(ucs.First().CodigoUc, true);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the UC lookup, the login check, the page guards, the
                // selection push and the single-UC path. The login branch handles its own errors
                // in its inner catch.
                UseMsgError(ex);
            }
        }

        void tileNaoSouCliente_Clicked(object sender, EventArgs e)
        {
            // Switches straight to the non-client menu page, without a push or any check.
            App.currentApp.ShowNaoEhClienteMenuPage();
        }
    }
}
