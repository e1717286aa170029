/*
 * Builds the third home page: a title bar with a notification icon above a grid of five tiles for
 * the reading calendar, registration data, tariff flags, service points and contact. As on the
 * second page, the constructor creates the controls in initComponent and then places them in
 * criaGridTiles. AtualizaDashBoard reads the shared VariaveisAmbiente state to set the title to
 * the UC name, refresh the notification icon and show the next reading date under the calendar
 * tile. Each tile click only passes one NavigateOpt value to App.MainPageView.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Home
{
    public class HomeThirdPageView : UseContentPage
    {
        UseTileHome tileCalendario;
        UseTileHome tileDadosCadastrais;
        UseTileHome tileBandeiraTarifaria;
        UseTileHome tilePostosAtendimento;
        UseTileHome tileFaleConosco;
        UseTitle titleHomePage;
        Grid gridTiles;


        public HomeThirdPageView():base(TipoTitulo.ApelidoUC)
        {
            Padding = 0;
            FixPortrait = true;
            // initComponent creates gridTiles and the tiles, so it must run before criaGridTiles
            // adds them to the grid.
            initComponent();
            criaGridTiles();

            StackLayout mainStack = new StackLayout() {
                Padding = new Thickness(0, 0, 0, 20),
                Style = ThemeStyle.StackContent
            };

            mainStack.Children.Add(titleHomePage);
            mainStack.Children.Add(gridTiles);

            Content = mainStack;
        }

        private void initComponent()
        {
            // Only this tile gets a subtitle, set in AtualizaDashBoard; the other four tiles keep
            // the static text set here.
            tileCalendario = new UseTileHome(HomeType.Full, HomeColor.RedMilator4);
            tileCalendario.ImgIcon.Source = "ImgHomeCalendarioLeitura";
            tileCalendario.LbTitle.Text = "Calendário de leitura";

            tileCalendario.Clicked += tileCalendario_Clicked;

            tileDadosCadastrais = new UseTileHome(HomeType.Simple, HomeColor.RedMilator5);
            tileDadosCadastrais.ImgIcon.Source = "ImgHomeDadosCadastrais";
            tileDadosCadastrais.LbTitle.Text = "Dados cadastrais";

            tileDadosCadastrais.Clicked += tileDadosCadastrais_Clicked;

            tileBandeiraTarifaria = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3);
            tileBandeiraTarifaria.ImgIcon.Source = "ImgHomeBandeiraTareifaria";
            tileBandeiraTarifaria.LbTitle.Text = "Bandeiras tarifárias";

            tileBandeiraTarifaria.Clicked += tileBandeiraTarifaria_Clicked;

            tilePostosAtendimento = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tilePostosAtendimento.ImgIcon.Source = "ImgHomePostosAtendimento";
            tilePostosAtendimento.LbTitle.Text = "Postos de atendimento";

            tilePostosAtendimento.Clicked += tilePostosAtendimento_Clicked;

            tileFaleConosco = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2);
            tileFaleConosco.ImgIcon.Source = "ImgHomeFaleConosco";
            tileFaleConosco.LbTitle.Text = "Fale conosco";

            tileFaleConosco.Clicked += tileFaleConosco_Clicked;

            // The title starts blank until AtualizaDashBoard sets the UC name, and its icon opens
            // the notifications list.
            titleHomePage = new UseTitle("", true);
            titleHomePage.ImageInfo.Source = "ImgNotificacao";

            titleHomePage.ImageInfo.Clicked += ImageInfo_Clicked;

            gridTiles = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 10,
                RowSpacing = 5,
                ColumnSpacing = 5
            };
        }

        private void ImageInfo_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.AbrirNotificacoes();
        }

        /// <summary>
        /// Layout: the calendar spans both columns of row 0, and rows 1 and 2 hold two tiles each,
        /// one per column.
        /// </summary>
        private void criaGridTiles()
        {
            gridTiles.Children.Add(tileCalendario, 0, 0);
            Grid.SetColumnSpan(tileCalendario, 2);

            gridTiles.Children.Add(tileDadosCadastrais, 0, 1);
            gridTiles.Children.Add(tileBandeiraTarifaria, 1, 1);

            gridTiles.Children.Add(tilePostosAtendimento, 0, 2);
            gridTiles.Children.Add(tileFaleConosco, 1, 2);
        }

        public void AtualizaNotificacoes()
        {
            // A null DashboardInfo is treated as having no notifications, so the plain icon stays.
            bool possuiNotificacoes = VariaveisAmbiente.DashboardInfo != null ? VariaveisAmbiente.DashboardInfo.QtdeNotificacoes > 0 : false;

            titleHomePage.SetImage(possuiNotificacoes ? "ImgNotificacaoPendente" : "ImgNotificacao");
        }
        /// <summary>
        /// Reads UCLogada.Uc and DashboardInfo without null checks, so both must be loaded before
        /// this is called.
        /// </summary>
        public void AtualizaDashBoard()
        {
            try
            {
                titleHomePage.SetText(VariaveisAmbiente.UCLogada.Uc.Nome);
                AtualizaNotificacoes();

                // The next reading date is formatted with the shared SIMPLE_DATE_FORMAT and placed
                // on the line below the label.
                string subtitle = "Próxima leitura\n" + VariaveisAmbiente.DashboardInfo.ProximaLeitura.ToString(VariaveisAmbiente.SIMPLE_DATE_FORMAT);

                tileCalendario.LbSubtitle.Text = subtitle;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// These handlers do not check UCLogada before navigating, unlike the self-reading and
        /// invoice handlers on the second page.
        /// </summary>
        void tileFaleConosco_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.FaleConosco);
        }

        void tilePostosAtendimento_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.PostosAtendimento);
        }

        void tileBandeiraTarifaria_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.BandeiraTarifaria);
        }

        void tileDadosCadastrais_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.DadosCadastrais);
        }

        void tileCalendario_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.CalendarioDeLeitura);
        }
    }
}
