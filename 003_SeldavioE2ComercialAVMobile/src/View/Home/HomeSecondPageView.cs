/*
 * Builds the second home page: a title bar with a notification icon above a grid of four tiles for
 * the last invoice, services, service calls and self-reading. The constructor runs initComponent
 * to create the controls and the empty grid, then criaGridTiles to place them. AtualizaDashBoard
 * reads the shared VariaveisAmbiente state (UCLogada and DashboardInfo) to fill in the title, the
 * notification icon and the tile subtitles. Tile clicks navigate through App.MainPageView. The
 * invoice tile, and the reading tile when self-reading is off, fetch the invoice through
 * FinanceiroController and open its details.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.View.Financeiro;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Home
{
    public class HomeSecondPageView : UseContentPage
    {
        UseTileHome tileConsultServico;
        UseTileHome tileConsultAtendimento;
        UseTileHome tileFatura;
        UseTileHome tileAutoLeitura;
        UseTitle titleHomePage;
        Grid gridTiles;


        public HomeSecondPageView():base(TipoTitulo.ApelidoUC)
        {
            Padding = 0;
            FixPortrait = true;
            // initComponent must run before criaGridTiles, because criaGridTiles adds tiles to
            // gridTiles and initComponent creates both; the other order would find null fields.
            initComponent();
            criaGridTiles();

            StackLayout mainStack = new StackLayout() {
                Padding = new Thickness(0, 0, 0, 20),
                Style = ThemeStyle.StackContent
            };

            // The title is added first, so it sits above the tile grid in the vertical stack.
            mainStack.Children.Add(titleHomePage);
            mainStack.Children.Add(gridTiles);

            Content = mainStack;
        }

        private void initComponent()
        {
            tileConsultServico = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2);
            tileConsultServico.ImgIcon.Source = "ImgHomeConsultarServicos";
            tileConsultServico.LbTitle.Text = "Consultar serviços";

            tileConsultServico.Clicked += tileConsultServico_Clicked;

            tileConsultAtendimento = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tileConsultAtendimento.ImgIcon.Source = "ImgHomeConsultarAtendimento";
            tileConsultAtendimento.LbTitle.Text = "Consultar atendimentos";

            tileConsultAtendimento.Clicked += tileConsultAtendimento_Clicked;

            // AtualizaDashBoard rewrites this tile's title and subtitle based on
            // PossuiAutoLeitura, so the text set here only shows until the first refresh.
            tileAutoLeitura = new UseTileHome(HomeType.Full, HomeColor.RedMilator1);
            tileAutoLeitura.ImgIcon.Source = "ImgHomeAutoLeitura";
            tileAutoLeitura.LbTitle.Text = "Auto leitura";

            tileAutoLeitura.Clicked += tileAutoLeitura_Clicked;

            tileFatura = new UseTileHome(HomeType.Full, HomeColor.RedMilator2);
            tileFatura.ImgIcon.Source = "ImgHomeFatura";
            tileFatura.LbTitle.Text = "Última fatura";

            tileFatura.Clicked += tileFatura_Clicked;

            // The title text starts empty, and AtualizaDashBoard later sets it to the logged-in
            // UC's name.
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
        /// Layout: the invoice tile spans both columns of row 0, services and service calls share
        /// row 1, and self-reading spans both columns of row 2.
        /// </summary>
        private void criaGridTiles()
        {
            gridTiles.Children.Add(tileFatura, 0, 0);
            Grid.SetColumnSpan(tileFatura, 2);

            gridTiles.Children.Add(tileConsultServico, 0, 1);
            gridTiles.Children.Add(tileConsultAtendimento, 1, 1);

            gridTiles.Children.Add(tileAutoLeitura, 0, 2);
            Grid.SetColumnSpan(tileAutoLeitura, 2);
        }

        public void AtualizaNotificacoes()
        {
            // A null DashboardInfo counts as no notifications, so this can run before dashboard
            // data exists. For example, QtdeNotificacoes of 3 selects the pending icon and 0
            // selects the plain one.
            bool possuiNotificacoes = VariaveisAmbiente.DashboardInfo != null ? VariaveisAmbiente.DashboardInfo.QtdeNotificacoes > 0 : false;

            titleHomePage.SetImage(possuiNotificacoes ? "ImgNotificacaoPendente" : "ImgNotificacao");
        }

        /// <summary>
        /// Unlike AtualizaNotificacoes, this reads UCLogada and DashboardInfo without null checks,
        /// so both must be loaded before it is called.
        /// </summary>
        public void AtualizaDashBoard()
        {
            try
            {
                titleHomePage.SetText(VariaveisAmbiente.UCLogada.Uc.Nome);
                AtualizaNotificacoes();

                string subtitle = "";

                // A missing invoice, or one whose CodigoFatura is 0 or below, falls through to the
                // "no invoice calculated" text.
                if (VariaveisAmbiente.DashboardInfo.UltimaFatura != null && VariaveisAmbiente.DashboardInfo.UltimaFatura.CodigoFatura > 0)
                {
                    // The subtitle has two lines: the due date as day/month/year, then the value
                    // formatted as currency with two decimals in the current culture.
                    subtitle = VariaveisAmbiente.DashboardInfo.UltimaFatura.Vcto.ToString("dd/MM/yyyy") + "\n";
                    subtitle += VariaveisAmbiente.DashboardInfo.UltimaFatura.Valor.ToString("C2");
                }
                else
                {
                    subtitle = "Nenhuma fatura calculada.";
                }

                tileFatura.LbSubtitle.Text = subtitle;

                if (VariaveisAmbiente.DashboardInfo.PossuiAutoLeitura)
                {
                    // With self-reading, the title is "Auto Leitura" and the reading goes on the
                    // subtitle's second line. Without it, the reading label becomes the title. A
                    // reading of 0 shows "Sem leitura"; other readings are rounded to whole
                    // numbers with group separators.
                    tileAutoLeitura.LbSubtitle.Text = "Leitura kWh atual \n" + (VariaveisAmbiente.DashboardInfo.LeituraAtualKwh == 0 ? "Sem leitura" : VariaveisAmbiente.DashboardInfo.LeituraAtualKwh.ToString("N0"));
                    tileAutoLeitura.LbTitle.Text = "Auto Leitura";
                }
                else
                {
                    tileAutoLeitura.LbTitle.Text = "Leitura kWh atual";
                    tileAutoLeitura.LbSubtitle.Text = VariaveisAmbiente.DashboardInfo.LeituraAtualKwh == 0 ? "Sem leitura" : VariaveisAmbiente.DashboardInfo.LeituraAtualKwh.ToString("N0");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This tile has two roles. It goes to the self-reading screen when that is available, and
        /// otherwise behaves like the invoice tile. It does nothing when no UC is logged in.
        /// </summary>
        void tileAutoLeitura_Clicked(object sender, EventArgs e)
        {
            if (VariaveisAmbiente.UCLogada == null)
                return;

            if (VariaveisAmbiente.DashboardInfo.PossuiAutoLeitura)
            {
                App.MainPageView.NavigateTo(NavigateOpt.AutoLeitura);
            }
            else {
                abreDetalhesFatura();
            }
        }

        void tileConsultAtendimento_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.ConsultaDeAtendimento);
        }

        void tileConsultServico_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.ConsultaDeServico);
        }

        void tileFatura_Clicked(object sender, EventArgs e)
        {
            abreDetalhesFatura();
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Errors from the fetch or the navigation
        /// are caught here and shown with UseMsgError.
        /// </summary>
        private async void abreDetalhesFatura()
        {
            if (VariaveisAmbiente.UCLogada == null)
                return; 

            // Both a null UltimaFatura and a CodigoFatura of 0 show a message and return before
            // the loading indicator appears.
            if (VariaveisAmbiente.DashboardInfo.UltimaFatura == null || VariaveisAmbiente.DashboardInfo.UltimaFatura.CodigoFatura == 0)
            {
                UseMsgAlert("Nenhuma fatura processada e disponivel para esta UC.");
                return;
            }

            // The loading indicator shows only after the checks pass, and the finally block hides
            // it whether the fetch and navigation succeed or fail.
            AlertUtils.ShowLoading("Abrindo detalhes da fatura");
            try
            {
                // The invoice fetched is identified by DashboardInfo.CodigoFaturaLeituraAtual. The
                // UltimaFatura check above only decides whether the fetch happens.
                FaturaResumidaMobileDTO fatura = await FinanceiroController.GetRecuperaFatura(VariaveisAmbiente.DashboardInfo.CodigoFaturaLeituraAtual);                

                await App.MainPageView.OpenInNavigation(new DadosFaturaView(fatura, DebitosTipoFaturaMobile.Energia), false);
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
    }
}
