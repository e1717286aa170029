/*
 * Gives a UseTileHorizontal frame a rounded background, using a separate clickable-style drawable
 * when its IsClickable flag is true.
 */
using Android.Content;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UseTileHorizontal), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseTileHorizontalRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    /// <summary>
    /// Tile horizontal rendereerssss
    /// </summary>
    public class UseTileHorizontalRenderer : FrameRenderer
    {

        public UseTileHorizontalRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // IsClickable is read only here when the element is attached; this renderer does
                // not react to later changes of the flag.
                if (((UseTileHorizontal)e.NewElement).IsClickable)
                {
                    this.SetBackgroundResource(Resource.Drawable.round_tile_clickable);
                }
                else
                {
                    this.SetBackgroundResource(Resource.Drawable.round_tile);
                }
            }
        }
    }
}
