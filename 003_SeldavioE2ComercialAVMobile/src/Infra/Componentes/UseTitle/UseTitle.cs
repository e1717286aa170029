/*
 * Builds a horizontal page header: a bold, non-wrapping label in the theme colour followed by a 30
 * by 30 info image that stays hidden until a source is set. The label is created before SetText is
 * first called, since SetText writes to it. SetText shows the text either as given or as an
 * uppercased greeting.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using System;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle
{
    public class UseTitle : StackLayout
    {
        public UseLabel.UseLabel Title;
        public UseImage.UseImage ImageInfo;

        private string title;

        public UseTitle(string _title, bool _usaSaudacao = false)
        {
           
            title = _title;
            Title = new UseLabel.UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = VariaveisTheme.CorTheme,
                FontAttributes = FontAttributes.Bold,
                FontSize = Utils.Utils.FontSize(NamedSize.Large),
                LineBreakMode = LineBreakMode.NoWrap
            };
            SetText(_title, _usaSaudacao);

            ImageInfo = new UseImage.UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                WidthRequest = 30,
                HeightRequest = 30,
                IsVisible = false
            };


            Style = ThemeStyle.stackTitle;
            this.Orientation = StackOrientation.Horizontal;
            this.Spacing = 10;
            Children.Add(Title);
            Children.Add(ImageInfo);
        }

        /// <summary>
        /// With usaSaudacao, "cliente" becomes "Olá CLIENTE" and the font drops from Large to
        /// Medium; a null _text then throws from ToUpper. The other branch leaves the font size
        /// alone, so a title once shown as a greeting stays Medium.
        /// </summary>
        public void SetText(string _text, bool usaSaudacao = false)
        { 
            if (usaSaudacao)
            {
                Title.Text = string.Format("Olá {0}", _text.ToUpper());
                Title.FontSize = Utils.Utils.FontSize(NamedSize.Medium);
            }
            else
            {
                Title.Text = _text;
         
            }
        }

        /// <summary>
        /// Passing null hides the image instead of leaving an empty slot in the row.
        /// </summary>
        public void SetImage(ImageSource _imgSource)
        {
            ImageInfo.Source = _imgSource;
            ImageInfo.IsVisible = _imgSource != null;
        }
    }


}
