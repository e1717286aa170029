/*
 * Builds the tariff-flag information page: a tile for the current month's flag, an explanatory
 * text, a horizontally scrolling strip of three explanation images and a link that opens an
 * external page in the native browser. The constructor picks the title type from the client flag,
 * creates the controls in initComponent, arranges them in initLayout, wraps stackContent in a
 * vertical ScrollView and only then starts the asynchronous flag lookup. The lookup is the only
 * code that sets the tile's image source, and it does so after the page content is already
 * assigned. Errors from both the lookup and the link are routed to UseMsgError.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.BandeiraTarifaria
{
    public class BandeiraTarifariaView : UseContentPage
    {
        private ScrollView scrollInfoBandeiras;
        private StackLayout stackContent;
        private UseTileHorizontal tileBandeiraAtual;
        private UseLabel lbMaisInfoBandeiras;

        /// <summary>
        /// The _cliente flag chooses the title type: true gives the consumer-unit nickname title,
        /// false gives the cooperative-name title.
        /// </summary>
        public BandeiraTarifariaView(bool _cliente) : base(TipoTitulo.Personalizado)
        {
            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            this.Padding = 0;

            // initComponent must run before initLayout, because initLayout places
            // tileBandeiraAtual, scrollInfoBandeiras and lbMaisInfoBandeiras into its stacks; in
            // the reverse order those fields would still be null when added.
            initComponent();
            initLayout();

            var scrollContent = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = stackContent
            };

            this.Content = scrollContent;
            // This is an async void call that is not awaited, so the constructor returns at once;
            // the loading indicator and the image assignment happen later, on top of content that
            // is already set.
            BuscaBandeiraAtual();
        }

        void initComponent()
        {
            tileBandeiraAtual = new UseTileHorizontal(PosicaoImagem.Abaixo)
            {
                IsClickable = false,
                BackgroundColor = Color.Transparent
            };
            tileBandeiraAtual.SetText("Bandeira atual: ");
            // Width and height get the same value, so the flag image is square: 90 on tablets and
            // 70 on other devices.
            tileBandeiraAtual.imgTile.WidthRequest = App.IsTablet ? 90 : 70;
            tileBandeiraAtual.imgTile.HeightRequest = App.IsTablet ? 90 : 70;

            lbMaisInfoBandeiras = new UseLabel
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Mais informações",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Style = ThemeStyle.LbLink,
                TextColor = VariaveisTheme.CorTheme
            };
            lbMaisInfoBandeiras.Clicked += lbMaisInfoBandeiras_Clicked;

            // The horizontal orientation lets the three explanation images sit side by side even
            // when together they are wider than the screen.
            scrollInfoBandeiras = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Horizontal,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new UseImage(true)
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                            Source = "ImgExplicacaoBandeiraVerde"
                        },
                        new UseImage(true)
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                            Source = "ImgExplicacaoBandeiraAmarela"
                        },
                        new UseImage(true)
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                            Source = "ImgExplicacaoBandeiraVermelha"
                        }
                    }
                }
            };
        }

        void initLayout()
        {
            var layoutInfo = new StackLayout()
            {
                Style = ThemeStyle.StackContentPadding,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Children =
                {
                    tileBandeiraAtual,
                    new UseLabel
                    {
                        Text = "As bandeiras irão indicar se a energia custará mais ou menos, em função das condições da geração de eletricidade.\nDependendo das usinas utilizadas para gerar energia elétrica, estes custos podem variar.",
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap
                    },
                    scrollInfoBandeiras,
                    lbMaisInfoBandeiras
                }
            };

            stackContent = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Bandeiras tarifárias"),
                    layoutInfo
                }
            };
        }

        /// <summary>
        /// Any exception from resolving IURLView through DependencyService or from opening the
        /// browser is shown through UseMsgError instead of escaping the event handler.
        /// </summary>
        private void lbMaisInfoBandeiras_Clicked(object sender, EventArgs e)
        {
            try
            {
                DependencyService.Get<IURLView>().OpenInNativeBrowser("http://www.aneel.gov.br/bandeiras-tarifarias");
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }


        /// <summary>
        /// Because the method is async void and nothing awaits it, every exception has to be caught
        /// here. The finally block hides the loading indicator whether the controller call succeeds
        /// or throws.
        /// </summary>
        private async void BuscaBandeiraAtual()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando bandeira atual");
                var controller = new FinanceiroController();
                var bandeira = await controller.GetBandeiraTarifariaMes();
                // Verde and Amarela get their own images. Vermelha and every other value get the
                // red image, so an unrecognised flag is shown as red.
                switch (bandeira)
                {
                    case TipoBandeira.Verde:
                        tileBandeiraAtual.imgTile.Source = "ImgBandeiraVerde";
                        break;
                    case TipoBandeira.Amarela:
                        tileBandeiraAtual.imgTile.Source = "ImgBandeiraAmarela";
                        break;
                    case TipoBandeira.Vermelha:
                        tileBandeiraAtual.imgTile.Source = "ImgBandeiraVermelha";
                        break;
                    default:
                        tileBandeiraAtual.imgTile.Source = "ImgBandeiraVermelha";
                        break;
                }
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
