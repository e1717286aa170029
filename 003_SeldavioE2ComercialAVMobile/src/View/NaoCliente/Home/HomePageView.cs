/*
 * Shows a home page with the company name as its title and, below it, a grid of coloured tiles
 * that each open one service area. initComponent must run before initLayout, because the layout
 * places the tile fields that initComponent creates. Each tile's Clicked handler passes a
 * NavigateOpt value to the shared App.NaoClienteMainPageView, which does the actual navigation.
 * AbrirDesligamentosProgramados works differently: it loads planned outages itself and pushes
 * their list page on this page's own navigation stack.
 */
using System;


using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.View.DesligamentoProgramado;
using Seldavio.E2.Comercial.AV.Mobile.View.Login;

namespace Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Home
{
    public class HomePageView : Infra.Componentes.UseContentPage.UseContentPage
    {

        #region Atributos
        
        /// <summary>
        /// The tile fields are created in initComponent and read by initLayout. They stay null
        /// until the constructor has run initComponent.
        /// </summary>
        UseTileHome tileDesligamentoProg;

        UseTileHome tileInforFaltaEnergia;

        UseTileHome tileIluminacaoPublica;

        UseTileHome tileBandeiraTarifaria;

        UseTileHome tileFaleConosco;
        
        UseTileHome tilePostosAtendimento;


        #endregion

        #region Construtores

        public HomePageView() : base(TipoTitulo.NomeCoop)
        {
            Padding = 0;
            FixPortrait = true;
            // The order matters: initLayout adds the tile fields to the grid, so the tiles must
            // exist before it runs.
            initComponent();
            initLayout();
        }
        #endregion

        #region Layout

        void initComponent()
        {
            // Each tile gets a layout type and a colour, an icon resource name, a caption and a
            // click handler. The icon string is turned into an image source by the implicit string
            // conversion of Xamarin.Forms.
            tileDesligamentoProg = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3);
            tileDesligamentoProg.ImgIcon.Source = "ImgHomeDesligamentos";
            tileDesligamentoProg.LbTitle.Text = "Desligamentos programados";
            tileDesligamentoProg.Clicked += tileDesligamentoProg_Clicked;

            tileInforFaltaEnergia = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3);
            tileInforFaltaEnergia.ImgIcon.Source = "ImgHomeFaltaFornecedimento";
            tileInforFaltaEnergia.LbTitle.Text = "Falta de energia";
            tileInforFaltaEnergia.Clicked += tileInforFaltaEnergia_Clicked;

            tileIluminacaoPublica = new UseTileHome(HomeType.Simple, HomeColor.RedMilator4);
            tileIluminacaoPublica.ImgIcon.Source = "ImgHomeEnergiaPublica";
            tileIluminacaoPublica.LbTitle.Text = "Iluminação pública";
            tileIluminacaoPublica.Clicked += tileIluminacaoPublica_Clicked;

            tileBandeiraTarifaria = new UseTileHome(HomeType.Simple, HomeColor.RedMilator5);
            tileBandeiraTarifaria.ImgIcon.Source = "ImgHomeBandeiraTareifaria";
            tileBandeiraTarifaria.LbTitle.Text = "Bandeiras tarifárias";
            tileBandeiraTarifaria.Clicked += tileBandeiraTarifaria_Clicked;

            tileFaleConosco = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tileFaleConosco.ImgIcon.Source = "ImgHomeFaleConosco";
            tileFaleConosco.LbTitle.Text = "Fale conosco";
            tileFaleConosco.Clicked += tileFaleConosco_Clicked;

            tilePostosAtendimento = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2);
            tilePostosAtendimento.ImgIcon.Source = "ImgHomePostosAtendimento";
            tilePostosAtendimento.LbTitle.Text = "Postos de atendimento";
            tilePostosAtendimento.Clicked += tilePostosAtendimento_Clicked;

        }
        void initLayout()
        {
            // The two star columns have equal weight, 5 and 5, so each takes half the width. Only
            // the ratio between them matters.
            Grid gr = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                }
            };

            // Row 0 holds the planned-outage tile stretched across both columns. Rows 1 and 2 each
            // hold two tiles, one in the left column and one in the right.
            gr.Children.Add(tileDesligamentoProg, 0, 0);
            Grid.SetColumnSpan(tileDesligamentoProg, 2);
            gr.Children.Add(tileIluminacaoPublica, 0, 1);
            gr.Children.Add(tileBandeiraTarifaria, 1, 1);

            gr.Children.Add(tilePostosAtendimento, 0, 2);
            gr.Children.Add(tileFaleConosco, 1, 2);

            var stackListHome = new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Spacing = 5,
                Children =
                {
                    gr
                }
            };

            // The company-name title sits above the padded tile grid. The 20-unit bottom padding
            // leaves space under the last row.
            var stackContent = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 20),
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle(VariaveisTheme.Empresa.Nome, false),
                    stackListHome
                }
            };

            Content = stackContent;
        }
        #endregion

        #region Eventos


        void tileSair_Clicked(object sender, EventArgs e)
        {
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.Sair);
        }

        void tilePostosAtendimento_Clicked(object sender, EventArgs e)
        {
            // These tile handlers never push pages themselves. They only hand an option to the
            // shared main page, so that instance must exist before any tile is tapped.
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.PostosAtendimento);
        }

        void tileFaleConosco_Clicked(object sender, EventArgs e)
        {
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.FaleConosco);
        }

        void tileIluminacaoPublica_Clicked(object sender, EventArgs e)
        {
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.IluminacaoPublica);
        }

        void tileInforFaltaEnergia_Clicked(object sender, EventArgs e)
        {
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.InforFaltaEnergia);
        }

        void tileDesligamentoProg_Clicked(object sender, EventArgs e)
        {
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.DesligamentoProg);
        }

        void tileBandeiraTarifaria_Clicked(object sender, EventArgs e)
        {
            App.NaoClienteMainPageView.NavigateTo(NavigateOpt.BandeiraTarifaria);
        }

       

        /// <summary>
        /// This method is async void, so callers cannot await it or see when it finishes. Any
        /// failure is handled inside the method instead of reaching the caller.
        /// </summary>
        public async void AbrirDesligamentosProgramados(bool ehCliente = true)
        {
            try
            {
                // The loading overlay is shown before the fetch and hidden in finally. It
                // therefore goes away whether the fetch succeeds, the fetch fails or the push
                // fails.
                Infra.Utils.AlertUtils.ShowLoading("Buscando desligamentos");
                // The fetch always passes false, whatever ehCliente is. ehCliente only reaches the
                // list page.
                var lstDesligProg = await new DesligamentoController().GetDesligamentosProg(false);
                await Navigation.PushAsync(new View.DesligamentoProgramado.DesligamentoProgramadoView(lstDesligProg,ehCliente));
            }
            catch (Exception ex)
            {
                // An exception from either the fetch or the push is reported through the base
                // page's UseMsgError and does not leave the method.
                UseMsgError(ex);
            }
            finally
            {
                Infra.Utils.AlertUtils.HideLoading();
            }
        }

        #endregion


    }
}
