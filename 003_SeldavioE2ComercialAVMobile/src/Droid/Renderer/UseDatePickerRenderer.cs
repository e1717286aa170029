/*
 * Styles the Android text view behind a UseDatePicker from the picker's own properties: a
 * RoundBottom drawable on the right, the placeholder as hint, the text colour, a named font size,
 * and a border colour that tints the background.
 */
using Android.Content;
using Android.Graphics;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseDatePicker;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UseDatePicker), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseDatePickerRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{    
    public class UseDatePickerRenderer : DatePickerRenderer
    {
        UseDatePicker picker;

        public UseDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                this.picker = (UseDatePicker)e.NewElement;
                // The four arguments are left, top, right and bottom resource ids; zero means no
                // drawable on that side.
                Control.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.RoundBottom, 0);
                Control.Hint = picker.PlaceHolder;
                Control.SetTextColor(picker.TextColor.ToAndroid());
                Control.TextSize = (float)Device.GetNamedSize(picker.FontSize, e.NewElement);
                Control.Background.SetColorFilter(picker.BorderColor.ToAndroid(), PorterDuff.Mode.SrcAtop);

                // A Default placeholder colour leaves the platform hint colour as it is.
                if (picker.PlaceHolderTextColor != Xamarin.Forms.Color.Default)
                {
                    Control.SetHintTextColor(picker.PlaceHolderTextColor.ToAndroid());
                }
            }
        }
    }
}
