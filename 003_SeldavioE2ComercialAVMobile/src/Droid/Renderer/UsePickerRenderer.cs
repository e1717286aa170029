/*
 * Styles the native picker behind UsePicker each time a new element is attached. It adds a
 * right-hand down-arrow drawable and takes the font size, text color, border tint, hint and hint
 * color from the element.
 */
using Android.Content;
using Android.Graphics;
using Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UsePicker), typeof(UsePickerRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    /// <summary>
    /// Picker rendererssss
    /// </summary>
    public class UsePickerRenderer : PickerRenderer
    {

        public UsePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {

                /*PICKER COM A SETINHA PRA BAIXO*/
                Control.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.icon_setinha_down, 0);

                var element = (UsePicker)e.NewElement;
                // Device.GetNamedSize turns the element's named font size into a numeric size for
                // the Android control.
                Control.TextSize = (float)Device.GetNamedSize(element.FontSize, e.NewElement);
                Control.SetTextColor(element.TextColor.ToAndroid());
                // SrcAtop tints only the background drawable's drawn pixels, so the underline
                // takes the border color.
                Control.Background.SetColorFilter(element.BorderColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                Control.Hint = element.PlaceHolder;

                // A hint color is set only when one was chosen, so Color.Default keeps the
                // platform's hint color.
                if (element.PlaceHolderTextColor != Xamarin.Forms.Color.Default)
                {
                    Control.SetHintTextColor(element.PlaceHolderTextColor.ToAndroid());
                }

            }
        }
    }
}
