/*
 * Builds a page titled for image viewing whose whole content is a tappable UseImage filling both
 * directions, with ResizeEnable on, showing the given source.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Xamarin.Forms;
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImageViewer
{
    public class UseImageViewer : ContentPage
    {
        public UseImageViewer(ImageSource _imgSource)
        {
            this.Title = "Visualização de imagens";

            this.Content = new UseImage.UseImage(true)
            {
                ResizeEnable = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = _imgSource,
            };
        }
    }
}
