/*
 * Builds the home dashboard page: a title bar with a notification icon above a grid of five
 * navigation tiles. The constructor creates the tiles and title, places them in the initial grid
 * layout and wraps them in a stack. AtualizaDashBoard is the refresh entry point: it reads the
 * shared VariaveisAmbiente state (logged unit and DashboardInfo), updates the title, notification
 * icon, alert and badge. It can also swap the grid between two tile arrangements depending on
 * whether programmed shutdowns exist. Tile taps forward to App.MainPageView for navigation.
 */
using System;


using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Home
{
    public class HomeMainPageView : UseContentPage
    {
        UseTileHome tileInforFaltaEnergia;
        UseTileHome tileDesligamentoProg;
        UseTileHome tileIluminacaoPublica;
        UseTileHome tileHistoConsumo;
        UseTileHome tileDebitos;
        UseTitle titleHomePage;
        
        Grid gridTiles;

        /// <summary>
        /// Tracks which arrangement the grid currently holds, so the tiles are only rearranged when
        /// the shutdown state actually changes; it starts false, matching the layout built in the
        /// constructor.
        /// </summary>
        bool isLayoutComDesligamento;

        public HomeMainPageView() : base(TipoTitulo.ApelidoUC)
        {
            Padding = 0;
            FixPortrait = true;
            // initComponent must run before criaGridTiles and before the stack is filled, since
            // both use the tile, title and grid fields it creates.
            initComponent();
            criaGridTiles();

            var stkMain = new StackLayout();
            stkMain.Padding = new Thickness(0, 0, 0, 20);
            stkMain.Style = ThemeStyle.StackContent;
            stkMain.Children.Add(titleHomePage);
            stkMain.Children.Add(gridTiles);
            Content = stkMain;
        }

        void initComponent()
        {
            #region Tiles

            tileInforFaltaEnergia = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2)
            {
                ImgIcon = { Source = "ImgHomeFaltaFornecedimento" },
                LbTitle = { Text = "Falta de energia" },
            };
            tileInforFaltaEnergia.Clicked += tileInforFaltaEnergia_Clicked;

            tileDebitos = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3)
            {
                ImgIcon = { Source = "ImgHomeDebitos" },
                LbTitle = { Text = "Débitos" }
            };
            tileDebitos.Clicked += tileDebitos_Clicked;

            tileIluminacaoPublica = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1)
            {
                ImgIcon = { Source = "ImgHomeEnergiaPublica" },
                
                LbTitle = { Text = "Iluminação pública" }
            };
            tileIluminacaoPublica.Clicked += tileIluminacaoPublica_Clicked;

            tileHistoConsumo = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2)
            {
                ImgIcon = { Source = "ImgHomeHistConsumo" },
                LbTitle = { Text = "Histórico de consumo" }
            };
            tileHistoConsumo.Clicked += tileHistoConsumo_Clicked;

            tileDesligamentoProg = new UseTileHome(HomeType.Full, HomeColor.RedMilator4)
            {
                ImgIcon = { Source = "ImgHomeDesligamentos" },
                LbTitle = { Text = "Desligamentos programados" }
            };
            tileDesligamentoProg.Clicked += tileDesligamentoProg_Clicked;

            #endregion

            // The title starts with empty text; AtualizaDashBoard fills in the unit's name later.
            titleHomePage = new UseTitle("", true)
            {
                ImageInfo = { Source = "ImgNotificacao" }
            };
            titleHomePage.ImageInfo.Clicked += ImageInfo_Clicked;

            gridTiles = new Grid()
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

        public void AtualizaNotificacoes()
        {
            // A missing DashboardInfo counts as no pending notifications rather than failing, so
            // the plain icon is shown.
            var existeNotificacao = VariaveisAmbiente.DashboardInfo == null ? false : VariaveisAmbiente.DashboardInfo.QtdeNotificacoes > 0;
            ImageSource imgNotificacao = existeNotificacao ? "ImgNotificacaoPendente" : "ImgNotificacao";
            
            titleHomePage.SetImage(imgNotificacao);
        }

        private void criaGridTiles()
        {
            // The page always starts in the no-shutdown arrangement, which is what the false
            // default of isLayoutComDesligamento assumes.
            montaLayoutSemDesligamento();

            //Adiciona tiles que sempre serão exibidos
            gridTiles.Children.Add(tileIluminacaoPublica, 0, 2);
            gridTiles.Children.Add(tileHistoConsumo, 1, 2);
        }

        /// <summary>
        /// Places Falta de energia and Débitos side by side in row 0, with the shutdown tile
        /// spanning both columns in row 1.
        /// </summary>
        void montaLayoutSemDesligamento()
        {
            gridTiles.Children.Add(tileInforFaltaEnergia, 0, 0);
            gridTiles.Children.Add(tileDebitos, 1, 0);

            gridTiles.Children.Add(tileDesligamentoProg, 0, 1);
            Grid.SetColumnSpan(tileDesligamentoProg, 2);
        }

        /// <summary>
        /// Moves the shutdown tile to the top so it spans both columns of row 0, and pushes the
        /// other two tiles down to row 1. Row 2 keeps the tiles added in criaGridTiles.
        /// </summary>
        void montaLayoutComDesligamento()
        {
            gridTiles.Children.Add(tileDesligamentoProg, 0, 0);
            Grid.SetColumnSpan(tileDesligamentoProg, 2);
            gridTiles.Children.Add(tileInforFaltaEnergia, 0, 1);
            gridTiles.Children.Add(tileDebitos, 1, 1);
        }

        /// <summary>
        /// Expects VariaveisAmbiente.UCLogada and DashboardInfo to be set. Unlike
        /// AtualizaNotificacoes, the steps after it read DashboardInfo directly, and any exception
        /// escapes to the caller.
        /// </summary>
        public void AtualizaDashBoard()
        {
            try
            {
                titleHomePage.SetText(VariaveisAmbiente.UCLogada.Uc.Nome, true);
                AtualizaNotificacoes();
                atualizaTileDesligamento();

                if (VariaveisAmbiente.DashboardInfo.UcPossuiFaltaEnergia)
                {
                    tileInforFaltaEnergia.SetAlert(true);
                }
                else
                {
                    tileInforFaltaEnergia.SetAlert(false);
                }

                if (VariaveisAmbiente.DashboardInfo.QtdeDebitosUc > 0)
                {
                    // The badge shows the raw debt count, for example 3 debts gives "3"; any count
                    // of zero or below clears the badge by passing null.
                    tileDebitos.SetBadge(VariaveisAmbiente.DashboardInfo.QtdeDebitosUc.ToString());
                }
                else
                {
                    tileDebitos.SetBadge(null);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        void atualizaTileDesligamento()
        {
            // DesligProgramado must be non-null here; an empty list is treated as having no
            // shutdowns.
            if (VariaveisAmbiente.DashboardInfo.DesligProgramado.Count > 0)
            {
                tileDesligamentoProg.TileHomeColor = HomeColor.RedMilator3;

                // The subtitle is cleared first because the loop appends to it; without this,
                // entries from the previous refresh would pile up.
                tileDesligamentoProg.LbSubtitle.Text = "";

                foreach (var item in VariaveisAmbiente.DashboardInfo.DesligProgramado)
                {
                    // Each shutdown becomes one line in the form start "dd/MM/yy HH:mm - HH:mm"
                    // plus a newline. The end shows only its time of day, so the line ends with a
                    // trailing newline.
                    tileDesligamentoProg.LbSubtitle.Text += string.Format("{0} - {1}\n", item.DataInicio.ToString("dd/MM/yy HH:mm"), item.DataFinal.ToString("HH:mm"));
                }

                // The layout is rebuilt only on the transition from no shutdowns to some; repeated
                // refreshes with shutdowns only update color and text.
                if (isLayoutComDesligamento == false)
                {
                    montaLayoutComDesligamento();
                    isLayoutComDesligamento = true;
                }
            }
            else
            {
                tileDesligamentoProg.TileHomeColor = HomeColor.RedMilator1;
                tileDesligamentoProg.LbSubtitle.Text = "Não existem desligamentos programados para essa UC.";

                // Reverts to the original arrangement only when switching back from the shutdown
                // layout, then clears the flag.
                if(isLayoutComDesligamento == true)
                {
                    montaLayoutSemDesligamento();
                    isLayoutComDesligamento = false;
                }
            }
        }

        private void tileDesligamentoProg_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.DesligamentoProg, null);
        }

        private void tileHistoConsumo_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.HistoricoDeConsumo, null);
        }

        private void tileDebitos_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.Debitos, null);
        }

        private void tileIluminacaoPublica_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.IluminacaoPublica, null);
        }

        private void tileInforFaltaEnergia_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.InforFaltaEnergia, null);
        }
    }
}
