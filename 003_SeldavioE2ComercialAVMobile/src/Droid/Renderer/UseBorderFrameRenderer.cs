/*
 * Gives each UseBorderFrame on Android the CardBorder drawable as its background.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseBorderFrame.UseBorderFrame), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseBorderFrameRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    public class UseBorderFrameRenderer : FrameRenderer
    {
        public UseBorderFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            // The base setup runs first and the background is set after it, so this drawable is
            // the last one applied here.
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // Runs only when a frame is attached; on detach, when NewElement is null, nothing
                // changes.
                SetBackgroundResource(Resource.Drawable.CardBorder);
            }
        }
    }
}
