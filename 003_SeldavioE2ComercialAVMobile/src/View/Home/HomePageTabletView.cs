/*
 * Builds the tablet home screen: a scrolling page with a title bar over two side-by-side grids of
 * tappable tiles, each of which opens another screen through App.MainPageView. The constructor
 * calls initComponent, which creates every tile first, then the right and left grids that position
 * them, then the outer two-column grid that holds both. AtualizaDashBoard is called from outside
 * to refresh the title, badges and subtitles from the shared VariaveisAmbiente.DashboardInfo. When
 * that data lists scheduled shutdowns, the first two rows of the left grid are swapped so the
 * shutdown tile moves to the top. The layoutParaDesligamentoProgramado flag records which
 * arrangement is current, so tiles are only re-placed when the state changes.
 */
using System;

using Xamarin.Forms;

using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.View.Financeiro;
using Seldavio.E2.Comercial.AV.Mobile.View.UC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Home
{
    public class HomePageTabletView : UseContentPage
    {
        /// <summary>
        /// One field per tile. All are created in criaTiles before any grid places them, and the
        /// refresh methods later change their text, colour, badge and alert state directly through
        /// these references.
        /// </summary>
        private UseTileHome tileInforFaltaEnergia;
        private UseTileHome tileDesligamentoProg;
        private UseTileHome tileIluminacaoPublica;
        private UseTileHome tileHistoConsumo;
        private UseTileHome tileDebitos;
        private UseTileHome tileFaturaPorEmail;
        private UseTileHome tileConsultServico;
        private UseTileHome tileConsultAtendimento;
        private UseTileHome tileFatura;
        private UseTileHome tileAutoLeitura;
        private UseTileHome tileCalendario;
        private UseTileHome tileDadosCadastrais;
        private UseTileHome tileBandeiraTarifaria;
        private UseTileHome tilePostosAtendimento;
        private UseTileHome tileFaleConosco;
        private UseTitle titleHome;
        /// <summary>
        /// Outer grid with one row and two equal star columns; gridTileEsquerda sits in column 0
        /// and gridTileDireita in column 1.
        /// </summary>
        private Grid gridDadosBase;
        private Grid gridTileEsquerda;
        private Grid gridTileDireita;

        /// <summary>
        /// HeightRequest given to every tile. Each grid row therefore asks for 160 units, so a
        /// five-row side grid asks for about 5 * 160 + 4 * 5 (RowSpacing) = 820 units, which is why
        /// the page content sits inside a ScrollView.
        /// </summary>
        private int gridItemHeight = 160;

        /// <summary>
        /// Variavel para verificar o layout de tigles. Na UI, quando existe um atendimento OU chegou a verficação de desligamento programado,
        /// o layout deve ser modificado para dar visibilidade aos mesmos. Enquanto que se não for deve estar no layou normal.
        /// </summary>
        private bool layoutParaDesligamentoProgramado = false;

        public HomePageTabletView() : base(TipoTitulo.ApelidoUC)
        {
            // initComponent must run before the stack is built, because titleHome and
            // gridDadosBase are null until it has run.
            initComponent();
            Padding = 0;
            FixPortrait = false;

            // The ScrollView lets the tile grids scroll vertically when they are taller than the
            // screen.
            ScrollView conteiner = new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 20,
                Padding = 0
            };

            // The title goes first so it stays above the tile grids; both children are separated
            // by the stack's Spacing of 20.
            stackLayout.Children.Add(titleHome);
            stackLayout.Children.Add(gridDadosBase);

            conteiner.Content = stackLayout;

            Content = conteiner;
        }

        /// <summary>
        /// The order matters. The tiles must exist before the grids place them, and both grids must
        /// exist before they are added to gridDadosBase.
        /// </summary>
        private void initComponent()
        {
            // The title starts with empty text. AtualizaDashBoard later fills it with the logged
            // unit's name, and AtualizaNotificacoes swaps this icon for the pending variant.
            titleHome = new UseTitle("", true);
            titleHome.SetImage("ImgNotificacao");
            titleHome.ImageInfo.Clicked += ImageInfo_Clicked;

            criaTiles();
            // The two side grids are built independently of each other, so the right grid being
            // built first has no effect on the result.
            criaGridTileDireita();
            criaGridTileEsquerda();           

            // VerticalOptions CenterAndExpand centres the pair of grids vertically when they are
            // shorter than the available space.
            gridDadosBase = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 10,
                RowSpacing = 5,
                ColumnSpacing = 20,

                ColumnDefinitions = {
                    new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                    new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                 }
            };

            // Children.Add(view, column, row): both side grids share row 0 of the outer grid.
            gridDadosBase.Children.Add(gridTileEsquerda, 0, 0);
            gridDadosBase.Children.Add(gridTileDireita, 1, 0);
        }

        private void criaGridTileDireita()
        {
            // Two equal star columns. A tile that gets ColumnSpan 2 takes the full width; the
            // others share a row in pairs. Rows are not declared and are created as tiles are
            // added with a row index.
            gridTileDireita = new Grid()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 5,
                ColumnSpacing = 5,

                ColumnDefinitions = {
                     new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                     new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                 }
            };

            adicionaTilesGridDireita();
        }

        private void criaGridTileEsquerda()
        {
            // Same two-column setup as the right grid; rows 0 and 1 here are the ones rearranged
            // when scheduled shutdowns appear.
            gridTileEsquerda = new Grid()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 5,
                ColumnSpacing = 5,

                ColumnDefinitions = {
                     new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                     new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                 }
            };

            adicionaTilesGridEsquerda();
        }

        private void adicionaTilesGridDireita()
        {
            // Final right-hand layout, rows 0 to 4: last invoice (full width); service requests
            // and services side by side; auto reading (full width); registration data and invoice
            // by e-mail; contact (full width).
            gridTileDireita.Children.Add(tileFatura, 0, 0);
            Grid.SetColumnSpan(tileFatura, 2);

            gridTileDireita.Children.Add(tileConsultAtendimento, 0, 1);
            gridTileDireita.Children.Add(tileConsultServico, 1, 1);

            gridTileDireita.Children.Add(tileAutoLeitura, 0, 2);
            Grid.SetColumnSpan(tileAutoLeitura, 2);

            gridTileDireita.Children.Add(tileDadosCadastrais, 0, 3);
            gridTileDireita.Children.Add(tileFaturaPorEmail, 1, 3);

            gridTileDireita.Children.Add(tileFaleConosco, 0, 4);
            Grid.SetColumnSpan(tileFaleConosco, 2);
        }

        private void adicionaTilesGridEsquerda()
        {
            // Rows 0 and 1 start in the no-shutdown arrangement;
            // atualizaTileDesligamentosProgramados may swap them later. Rows 2 to 4 below never
            // move.
            montaLayoutTileSemDesligamento();

            gridTileEsquerda.Children.Add(tileIluminacaoPublica, 0, 2);
            gridTileEsquerda.Children.Add(tileHistoConsumo, 1, 2);

            gridTileEsquerda.Children.Add(tileCalendario, 0, 3);
            Grid.SetColumnSpan(tileCalendario, 2);

            gridTileEsquerda.Children.Add(tileBandeiraTarifaria, 0, 4);
            gridTileEsquerda.Children.Add(tilePostosAtendimento, 1, 4);
        }

        /// <summary>
        /// Places the power-outage and debts tiles side by side in row 0 and the shutdown tile
        /// across both columns in row 1. It is used for the initial layout and again when shutdowns
        /// disappear after a refresh.
        /// </summary>
        private void montaLayoutTileSemDesligamento()
        {
            gridTileEsquerda.Children.Add(tileInforFaltaEnergia, 0, 0);
            gridTileEsquerda.Children.Add(tileDebitos, 1, 0);

            gridTileEsquerda.Children.Add(tileDesligamentoProg, 0, 1);
            Grid.SetColumnSpan(tileDesligamentoProg, 2);
        }

        /// <summary>
        /// Mirror of montaLayoutTileSemDesligamento using the same three tiles: the shutdown tile
        /// moves to row 0 across both columns, and the power-outage and debts pair drops to row 1.
        /// </summary>
        private void montaLayoutTileComDesligamento()
        {
            gridTileEsquerda.Children.Add(tileDesligamentoProg, 0, 0);
            Grid.SetColumnSpan(tileDesligamentoProg, 2);

            gridTileEsquerda.Children.Add(tileInforFaltaEnergia, 0, 1);
            gridTileEsquerda.Children.Add(tileDebitos, 1, 1);
        }

        private void criaTiles()
        {
            // Every tile gets the same four settings: icon, title, the shared height and a click
            // handler. HomeType.Full is used for the tiles that are later given ColumnSpan 2, and
            // HomeType.Simple for the half-width ones.
            tileInforFaltaEnergia = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2);
            tileInforFaltaEnergia.ImgIcon.Source = "ImgHomeFaltaFornecedimento.png";
            tileInforFaltaEnergia.LbTitle.Text = "Falta de energia";
            tileInforFaltaEnergia.HeightRequest = gridItemHeight;
            tileInforFaltaEnergia.Clicked += tileInforFaltaEnergia_Clicked;

            tileDebitos = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3);
            tileDebitos.ImgIcon.Source = "ImgHomeDebitos";
            tileDebitos.LbTitle.Text = "Débitos";
            tileDebitos.HeightRequest = gridItemHeight;
            tileDebitos.Clicked += tileDebitos_Clicked;

            // Its colour here is only the starting value; atualizaTileDesligamentosProgramados
            // replaces it on every refresh according to whether shutdowns exist.
            tileDesligamentoProg = new UseTileHome(HomeType.Full, HomeColor.RedMilator4);
            tileDesligamentoProg.ImgIcon.Source = "ImgHomeDesligamentos";
            tileDesligamentoProg.LbTitle.Text = "Desligamentos programados";
            tileDesligamentoProg.HeightRequest = gridItemHeight;
            tileDesligamentoProg.Clicked += tileDesligamentoProg_Clicked;

            tileIluminacaoPublica = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tileIluminacaoPublica.ImgIcon.Source = "ImgHomeEnergiaPublica";
            tileIluminacaoPublica.LbTitle.Text = "Iluminação pública";
            tileIluminacaoPublica.HeightRequest = gridItemHeight;
            tileIluminacaoPublica.Clicked += tileIluminacaoPublica_Clicked;

            tileHistoConsumo = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2);
            tileHistoConsumo.ImgIcon.Source = "ImgHomeHistConsumo";
            tileHistoConsumo.LbTitle.Text = "Histórico de consumo";
            tileHistoConsumo.HeightRequest = gridItemHeight;
            tileHistoConsumo.Clicked += tileHistoConsumo_Clicked;

            tileCalendario = new UseTileHome(HomeType.Full, HomeColor.RedMilator4);
            tileCalendario.ImgIcon.Source = "ImgHomeCalendarioLeitura";
            tileCalendario.LbTitle.Text = "Calendário de leitura";
            tileCalendario.HeightRequest = gridItemHeight;
            tileCalendario.Clicked += tileCalendario_Clicked;

            tileBandeiraTarifaria = new UseTileHome(HomeType.Simple, HomeColor.RedMilator3);
            tileBandeiraTarifaria.ImgIcon.Source = "ImgHomeBandeiraTareifaria";
            tileBandeiraTarifaria.LbTitle.Text = "Bandeiras tarifárias";
            tileBandeiraTarifaria.HeightRequest = gridItemHeight;
            tileBandeiraTarifaria.Clicked += tileBandeiraTarifaria_Clicked;

            tilePostosAtendimento = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tilePostosAtendimento.ImgIcon.Source = "ImgHomePostosAtendimento";
            tilePostosAtendimento.LbTitle.Text = "Postos de atendimento";
            tilePostosAtendimento.HeightRequest = gridItemHeight;
            tilePostosAtendimento.Clicked += tilePostosAtendimento_Clicked;

            tileFatura = new UseTileHome(HomeType.Full, HomeColor.RedMilator2);
            tileFatura.ImgIcon.Source = "ImgHomeFatura";
            tileFatura.LbTitle.Text = "Última fatura";
            tileFatura.HeightRequest = gridItemHeight;
            tileFatura.Clicked += tileFatura_Clicked;

            tileConsultAtendimento = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tileConsultAtendimento.ImgIcon.Source = "ImgHomeConsultarAtendimento";
            tileConsultAtendimento.LbTitle.Text = "Consultar atendimentos";
            tileConsultAtendimento.HeightRequest = gridItemHeight;
            tileConsultAtendimento.Clicked += tileConsultAtendimento_Clicked;

            tileConsultServico = new UseTileHome(HomeType.Simple, HomeColor.RedMilator2);
            tileConsultServico.ImgIcon.Source = "ImgHomeConsultarServicos";
            tileConsultServico.LbTitle.Text = "Consultar serviços";
            tileConsultServico.HeightRequest = gridItemHeight;
            tileConsultServico.Clicked += tileConsultServico_Clicked;

            // The title set here is replaced by atualizaTileAutoLeitura on each refresh, depending
            // on whether the unit has auto reading.
            tileAutoLeitura = new UseTileHome(HomeType.Full, HomeColor.RedMilator1);
            tileAutoLeitura.ImgIcon.Source = "ImgHomeAutoLeitura";
            tileAutoLeitura.LbTitle.Text = "Auto leitura";
            tileAutoLeitura.HeightRequest = gridItemHeight;
            tileAutoLeitura.Clicked += tileAutoLeitura_Clicked;

            tileDadosCadastrais = new UseTileHome(HomeType.Simple, HomeColor.RedMilator5);
            tileDadosCadastrais.ImgIcon.Source = "ImgHomeDadosCadastrais";
            tileDadosCadastrais.LbTitle.Text = "Dados cadastrais";
            tileDadosCadastrais.HeightRequest = gridItemHeight;
            tileDadosCadastrais.Clicked += tileDadosCadastrais_Clicked;

            tileFaturaPorEmail = new UseTileHome(HomeType.Simple, HomeColor.RedMilator1);
            tileFaturaPorEmail.ImgIcon.Source = "ImgHomeEmail";
            tileFaturaPorEmail.LbTitle.Text = "Enviar fatura por e-mail";
            tileFaturaPorEmail.HeightRequest = gridItemHeight;
            tileFaturaPorEmail.Clicked += tileFaturaPorEmail_Clicked;

            tileFaleConosco = new UseTileHome(HomeType.Full, HomeColor.RedMilator2);
            tileFaleConosco.ImgIcon.Source = "ImgHomeFaleConosco";
            tileFaleConosco.LbTitle.Text = "Fale conosco";
            tileFaleConosco.HeightRequest = gridItemHeight;
            tileFaleConosco.Clicked += tileFaleConosco_Clicked;
        }

        private void ImageInfo_Clicked(object sender, EventArgs e)
        {
            // The notification icon in the title opens the notification list and does not navigate
            // to another screen.
            App.MainPageView.AbrirNotificacoes();
        }

        #region ClickTiles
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

        private void tileAutoLeitura_Clicked(object sender, EventArgs e)
        {
            // Does nothing until both a logged unit and dashboard data are present, so a tap
            // before the first load has no effect.
            if (VariaveisAmbiente.UCLogada == null || VariaveisAmbiente.DashboardInfo == null) return;

            // Without auto reading, the tile behaves like the last-invoice tile. This matches
            // atualizaTileAutoLeitura, which then shows only the current reading instead of the
            // auto-reading title.
            if (VariaveisAmbiente.DashboardInfo.PossuiAutoLeitura)
                App.MainPageView.NavigateTo(NavigateOpt.AutoLeitura, null);
            else
                abreDetalhesFatura();
        }

        private void tileConsultAtendimento_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.ConsultaDeAtendimento, null);
        }

        private void tileConsultServico_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.ConsultaDeServico, null);
        }

        private void tileFatura_Clicked(object sender, EventArgs e)
        {
            abreDetalhesFatura();
        }

        /// <summary>
        /// Shared by the last-invoice tile and, when the unit has no auto reading, the auto-reading
        /// tile. It first checks locally that an invoice exists and only then calls the controller.
        /// </summary>
        private async void abreDetalhesFatura()
        {
            if (VariaveisAmbiente.UCLogada == null || VariaveisAmbiente.DashboardInfo == null) return;

            // A missing invoice object and a CodigoFatura of 0 are both treated as "no invoice":
            // the user gets a message and no request is made.
            if (VariaveisAmbiente.DashboardInfo.UltimaFatura == null || VariaveisAmbiente.DashboardInfo.UltimaFatura.CodigoFatura == 0)
            {
                UseMsgAlert("Nenhuma fatura processada e disponivel para esta UC.");
                return;
            }

            try
            {
                // The loading indicator is shown before the request, and the finally block hides
                // it whether the fetch and navigation succeed or throw.
                AlertUtils.ShowLoading("Abrindo detalhes da fatura");
                // The invoice is fetched by CodigoFaturaLeituraAtual from the dashboard data, then
                // passed to DadosFaturaView as an energy invoice.
                FaturaResumidaMobileDTO fatura = await FinanceiroController.GetRecuperaFatura(VariaveisAmbiente.DashboardInfo.CodigoFaturaLeituraAtual);
                await App.MainPageView.OpenInNavigation(new DadosFaturaView(fatura, DebitosTipoFaturaMobile.Energia), false);
            }
            catch (Exception ex)
            {
                // Any error from the fetch or the navigation is shown to the user here and is not
                // propagated further.
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }

        private void tileFaleConosco_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.FaleConosco, null);
        }

        private void tilePostosAtendimento_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.PostosAtendimento, null);
        }

        private void tileBandeiraTarifaria_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.BandeiraTarifaria, null);
        }

        private void tileDadosCadastrais_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.DadosCadastrais, null);
        }

        private void tileCalendario_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.CalendarioDeLeitura, null);
        }

        private async void tileFaturaPorEmail_Clicked(object sender, EventArgs e)
        {
            // Needs only a logged unit; the dashboard data is not consulted for this tile.
            if (VariaveisAmbiente.UCLogada is null) return;

            var objController = new UCController();

            // Verificando o endereço de Email
            var objDadosCadastrais = objController.BuscaDadosCadastraisUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);
            // Trims surrounding whitespace from the e-mail before the send screen receives it; a
            // null e-mail stays null thanks to the ?. operator.
            objDadosCadastrais.Email = objDadosCadastrais.Email?.Trim();

            await App.MainPageView.OpenInNavigation(new EnvioFaturaEmailView(objDadosCadastrais), false);
        }
        #endregion

        /// <summary>
        /// Public so the notification icon can be refreshed on its own. A missing dashboard and a
        /// count of 0 both select the plain icon; any count above 0 selects the pending icon.
        /// </summary>
        public void AtualizaNotificacoes()
        {
            bool bComNotificacao = VariaveisAmbiente.DashboardInfo != null && VariaveisAmbiente.DashboardInfo.QtdeNotificacoes > 0;
            titleHome.SetImage(bComNotificacao ? "ImgNotificacaoPendente" : "ImgNotificacao");
        }

        /// <summary>
        /// Refreshes every data-driven part of the page from VariaveisAmbiente. The title is set
        /// from UCLogada before DashboardInfo is checked, so UCLogada must already be set when this
        /// is called.
        /// </summary>
        public void AtualizaDashBoard()
        {
            try
            {
                titleHome.SetText(VariaveisAmbiente.UCLogada.Uc.Nome, true);

                // Without dashboard data only the title changes, and all tiles keep whatever they
                // last showed.
                if (VariaveisAmbiente.DashboardInfo == null) return;

                AtualizaNotificacoes();
                var dto = VariaveisAmbiente.DashboardInfo;
                // Runs before the other tile updates; it may re-place the shutdown, power-outage
                // and debts tiles in the left grid.
                atualizaTileDesligamentosProgramados(dto);
                atualizaTileAutoLeitura(dto);

                // The debt count becomes the badge text when positive, for example 3 gives "3"; a
                // count of 0 passes null to SetBadge.
                tileDebitos.SetBadge(dto.QtdeDebitosUc > 0 ? dto.QtdeDebitosUc.ToString() : null);
                tileInforFaltaEnergia.SetAlert(dto.UcPossuiFaltaEnergia);


                // Tile última fatura
                string strFatura = "";
                // Uses the same "no invoice" rule as abreDetalhesFatura: a null invoice or a code
                // of 0 shows the fallback text.
                if (dto.UltimaFatura != null && dto.UltimaFatura.CodigoFatura > 0)
                {
                    // The subtitle has two lines: the due date as day/month/four-digit year, then
                    // the amount in the current culture's currency format with two decimals.
                    strFatura = dto.UltimaFatura.Vcto.ToString("dd/MM/yyyy") + "\n";
                    strFatura += dto.UltimaFatura.Valor.ToString("C2");
                }
                else
                {
                    strFatura = "Nenhuma fatura calculada.";
                }
                tileFatura.LbSubtitle.Text = strFatura;

                // Calendario de leitura
                tileCalendario.LbSubtitle.Text = "Próxima leitura\n" + dto.ProximaLeitura.ToString(VariaveisAmbiente.SIMPLE_DATE_FORMAT);

                // Fale Conosco
                tileFaleConosco.LbSubtitle.Text = VariaveisTheme.Empresa.TelComercial;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Expects DesligProgramado to be a list, since Count is read without a null check. The
        /// subtitle text and the tile colour are rewritten on every call, but the grid layout
        /// changes only when the presence of shutdowns differs from what
        /// layoutParaDesligamentoProgramado records.
        /// </summary>
        private void atualizaTileDesligamentosProgramados(DashBoardUcLogadaMobileDTO dashboardInfo)
        {
            if (dashboardInfo.DesligProgramado.Count > 0)
            {
                // The subtitle is cleared first because each entry is appended to it; without
                // this, repeated refreshes would keep adding lines.
                tileDesligamentoProg.LbSubtitle.Text = "";
                tileDesligamentoProg.TileHomeColor = HomeColor.RedMilator3;

                foreach (DesligProgramadoUcDTO desligamento in dashboardInfo.DesligProgramado)
                {
                    // One line per shutdown: start date and time, then end time only. For example,
                    // a shutdown from 08:00 to 12:00 on one day gives that day's date with "08:00
                    // - 12:00", and the text ends with a trailing newline.
                    tileDesligamentoProg.LbSubtitle.Text += string.Format("{0} - {1}\n",
                        desligamento.DataInicio.ToString("dd/MM/yy HH:mm"), desligamento.DataFinal.ToString("HH:mm"));
                }

                // The swap happens only on the change from no shutdowns to some, so repeated
                // refreshes with shutdowns do not place the tiles again.
                if (!layoutParaDesligamentoProgramado)
                {
                    montaLayoutTileComDesligamento();
                    layoutParaDesligamentoProgramado = true;
                }
            }
            else
            {
                tileDesligamentoProg.LbSubtitle.Text = "Não existem desligamentos programados para essa UC.";
                tileDesligamentoProg.TileHomeColor = HomeColor.RedMilator1;

                // Restores the original order only if the shutdown layout had been applied. On the
                // first refresh without shutdowns, the flag is still false and the initial layout
                // stays untouched.
                if (layoutParaDesligamentoProgramado)
                {
                    montaLayoutTileSemDesligamento();
                    layoutParaDesligamentoProgramado = false;
                }
            }
        }

        private void atualizaTileAutoLeitura(DashBoardUcLogadaMobileDTO dashboardInfo)
        {
            // A reading of 0 is shown as "Sem leitura". Other values use "N0", which groups
            // thousands and drops decimals under the current culture, so 12345 appears as 12,345
            // or 12.345 depending on the culture.
            string val = dashboardInfo.LeituraAtualKwh == 0 ? "Sem leitura" : dashboardInfo.LeituraAtualKwh.ToString("N0");
            // With auto reading, the tile keeps its auto-reading title and puts the reading in a
            // two-line subtitle. Without it, the reading label becomes the title and the value
            // alone becomes the subtitle, since tapping the tile then opens the invoice instead.
            if (dashboardInfo.PossuiAutoLeitura)
            { 
                tileAutoLeitura.LbTitle.Text = "Auto Leitura";
                tileAutoLeitura.LbSubtitle.Text = "Leitura kWh atual \n" + val;
            }
            else
            {
                tileAutoLeitura.LbTitle.Text = "Leitura kWh atual";
                tileAutoLeitura.LbSubtitle.Text = val;
            }
        }
    }
}
