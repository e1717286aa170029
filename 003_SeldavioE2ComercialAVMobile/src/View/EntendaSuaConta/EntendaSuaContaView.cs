/*
 * Builds a scrolling page with a title, a short explanatory label and an image of a bill, and
 * opens that same image in a separate image viewer when it is tapped. The image is created once,
 * wired to its click handler and then placed in the layout. The handler reads the image's Source
 * back, so the viewer shows whatever picture the page shows.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImageViewer;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.EntendaSuaConta
{
    public class EntendaSuaContaView : UseContentPage
    {
        #region Variaveis

        /// <summary>
        /// Kept as a field rather than built inline so the click handler can reach its Source.
        /// </summary>
        UseImage imgFatura;


        #endregion

        public EntendaSuaContaView() : base(TipoTitulo.ApelidoUC)
        {
            // Spacing comes from the ThemeStyle stacks inside, so the page itself adds none.
            this.Padding = 0;

            imgFatura = new UseImage(true)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "ImgEntendaSuaConta"
            };

            imgFatura.Clicked += ImgFatura_Clicked;

            this.Content = new ScrollView(){

                Content = new StackLayout(){
                    
                    Style = ThemeStyle.StackContent,
                    Children = {

                        new UseTitle("Entenda sua conta",false),

                        new StackLayout(){

                            Style = ThemeStyle.StackContentPadding,
                            Spacing = 20,
                            Children = {

                                 new UseLabel()
                                 {
                                    VerticalOptions = LayoutOptions.Start,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Text = "Aqui você pode entender um pouco mais dos itens que compõe sua fatura."
                                 },
                                imgFatura
                            }
                        }
                    }
                }
            };
        }

        private async void ImgFatura_Clicked(object sender, EventArgs e)
        {
            // Passes the image's current Source, so changing the Source set above also changes
            // what the viewer opens.
            await App.MainPageView.OpenInNavigation(new UseImageViewer(imgFatura.Source), false);
        }
    }
}
