/*
 * Builds a fixed waiting page with a spinning activity indicator and a label in one horizontal
 * row, centred on the page and coloured from the theme. Nothing in this class stops the indicator
 * or changes the text, so it keeps spinning for as long as the page is shown.
 */
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Main
{
    public class LoadingAplicacaoView : Infra.Componentes.UseContentPage.UseContentPage
    {
        private ActivityIndicator activityIndicator;

        public LoadingAplicacaoView() : base(Infra.Enums.TipoTitulo.Personalizado)
        {
            Title = "Sincronizando";

            BackgroundColor = VariaveisTheme.BackgroundViewColor;

            // IsRunning is set once here and never cleared by this class. The 40 by 40 request
            // fixes the size of the spinner next to the label.
            activityIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                IsVisible = true,
                Color = VariaveisTheme.CorTheme,
                WidthRequest = 40,
                HeightRequest = 40,
            };

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = VariaveisTheme.BackgroundViewColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    activityIndicator,
                    new Label
                    {
                        TextColor = VariaveisTheme.CorTheme,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Text="Sincronizando...",
                    }
                }
            };
        }
    }
}
