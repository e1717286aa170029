/*
 * Shows one avatar as a centered image that does not take touches, sized 110 on tablets and 80 on
 * phones. Its source is reset from the bound item's string form each time the binding context
 * changes.
 */
using System;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Login
{
    public class AvatarListViewCell : ViewCell
    {
        public AvatarListViewCell()
        {
            View = new Infra.Componentes.UseImage.UseImage(true)
            {
                WidthRequest = App.IsTablet ? 110 : 80,
                HeightRequest = App.IsTablet ? 110 : 80,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true
            };

            BindingContextChanged += AvatarListViewCell_BindingContextChanged;
        }

        private void AvatarListViewCell_BindingContextChanged(object sender, EventArgs e)
        {
            // A null context leaves the previous image in place instead of calling ToString on
            // null.
            if (BindingContext == null)
                return;

            (View as Infra.Componentes.UseImage.UseImage).Source = BindingContext.ToString();
        }
    }
}
