/*
 * Builds a tile: a Frame without shadow whose content is a stack holding one bold label and one
 * small image, placed and oriented by the PosicaoImagem given to the constructor. The constructor
 * first creates both children in initComponent, then arranges them, then attaches a tap recognizer
 * whose handler re-raises taps as the Clicked event. SetText and SetImageSource fill in text and
 * image afterwards by writing straight to the children.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using System;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile
{
    public class UseTileBasico : Frame
    {
        public UseLabel.UseLabel lbText { get; set; }
        public UseImage.UseImage imgTile { get; set; }
        /// <summary>
        /// Read only once, inside the constructor, where it still holds its initializer value; so
        /// the tap recognizer is attached at construction, and later changes to this field neither
        /// add nor remove it.
        /// </summary>
        public bool IsClickable = true;
        private TapGestureRecognizer tapGesture;

        private StackLayout stackLayoutBase;


        /// <summary>
        /// Raised with this tile as sender and EventArgs.Empty for each tap while the tile is
        /// enabled.
        /// </summary>
        public event EventHandler Clicked;

        public UseTileBasico(PosicaoImagem posicaoImagem = PosicaoImagem.Inicio)
        {
            HasShadow = false;
            // Must run before the switch below, which adds lbText and imgTile to the stack;
            // without it both would still be null there.
            initComponent();

                Padding = 5;
            
            BackgroundColor =  VariaveisTheme.BackgroundViewColor;
            stackLayoutBase = new StackLayout
            {
                Padding = 0,
                Spacing = 20,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
          

            // Inicio and Fim keep the horizontal row and only swap child order; Acima and Abaixo
            // turn the stack vertical, centre the image and let the label span the width with
            // centred text. A value outside these four adds no children.
            switch (posicaoImagem)
            {
                case PosicaoImagem.Inicio:
                    stackLayoutBase.Children.Add(imgTile);
                    stackLayoutBase.Children.Add(lbText);
                    break;
                case PosicaoImagem.Fim:
                    stackLayoutBase.Children.Add(lbText);
                    stackLayoutBase.Children.Add(imgTile);
                    break;
                case PosicaoImagem.Acima:
                    stackLayoutBase.Orientation = StackOrientation.Vertical;
                    imgTile.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    lbText.HorizontalOptions = LayoutOptions.FillAndExpand;
                    lbText.XAlign = TextAlignment.Center;
                    stackLayoutBase.Children.Add(imgTile);
                    stackLayoutBase.Children.Add(lbText);
                    break;
                case PosicaoImagem.Abaixo:
                    stackLayoutBase.Orientation = StackOrientation.Vertical;
                    imgTile.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    lbText.HorizontalOptions = LayoutOptions.FillAndExpand;
                    lbText.XAlign = TextAlignment.Center;
                    stackLayoutBase.Children.Add(lbText);
                    stackLayoutBase.Children.Add(imgTile);
                    break;
            }

            Content = stackLayoutBase;
            if (IsClickable)
            {
                tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += tapGesture_Tapped;
                GestureRecognizers.Add(tapGesture);
            }

        }

        /// <summary>
        /// Drops the tap when nothing subscribes to Clicked or when IsEnabled is false, so taps on
        /// a disabled tile are ignored.
        /// </summary>
        public void tapGesture_Tapped(object sender, EventArgs e)
        {
            if (Clicked != null)
                if (IsEnabled)
                {
                    Clicked(this, EventArgs.Empty);
                }

        }

        /// <summary>
        /// Both children are InputTransparent so taps on them fall through to the Frame's
        /// recognizer; the image is 50 by 50 on tablets and 30 by 30 otherwise.
        /// </summary>
        private void initComponent()
        {
            lbText = new UseLabel.UseLabel()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                FontSize = Utils.Utils.FontSize(NamedSize.Medium),
                InputTransparent = true
            };

            imgTile = new UseImage.UseImage(true)
            {
                Aspect = Aspect.AspectFill,
                HeightRequest =  App.IsTablet ? 50 : 30,
                WidthRequest =  App.IsTablet ? 50 : 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
        }

        

        public void SetText(string text)
        {
            lbText.Text = text;
        }

        public void SetImageSource(ImageSource imgSource)
        {
            imgTile.Source = imgSource;
        }
    }

}
