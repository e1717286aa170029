/*
 * Sets the background of a UseTileHome frame to a rounded drawable chosen by its TileHomeColor and
 * keeps it in step with the element. OnElementChanged detaches the handler from any previous tile,
 * stores the new tile, applies its color at once and then subscribes to OnColorChange. The handler
 * maps each listed HomeColor to its own drawable resource. Any other value leaves the current
 * background in place.
 */
using System;
using Android.Content;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UseTileHome), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseTileHomeRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    /// <summary>
    /// Tile home rendererssss
    /// </summary>
    public class UseTileHomeRenderer : FrameRenderer
    {


        //ALTERAR TAMBEM EM : UseTileHome :D
        private UseTileHome tile;


        /// <summary>
        /// Passes the Android context to the base FrameRenderer.
        /// </summary>
        public UseTileHomeRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            // Base setup runs before the background is replaced, so the drawable set here is the
            // one left on the view.
            base.OnElementChanged(e);

            // Unsubscribing the old tile keeps its color events from changing this renderer after
            // a switch.
            if (e.OldElement is UseTileHome antigo)
                antigo.OnColorChange -= tile_OnColorChange;

            if (e.NewElement != null)
            {
                // Direct cast: this renderer is registered only for UseTileHome.
                tile = (UseTileHome)e.NewElement;                
                // Applying the color now gives the tile its background before any change event
                // arrives.
                tile_OnColorChange(tile, EventArgs.Empty);
                // Subscribing after the first apply means later TileHomeColor changes reach the
                // handler.
                tile.OnColorChange += tile_OnColorChange;
            }
        }

        void tile_OnColorChange(object sender, EventArgs e)
        {
            // Reads the stored tile field rather than the sender, so it always reflects the
            // element currently attached.
            switch (tile.TileHomeColor)
            {
                case HomeColor.Azul:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_blue);
                    break;
                case HomeColor.Green:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_green);
                    break;
                case HomeColor.Indigo:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_indigo);
                    break;
                case HomeColor.Orange:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_orange);
                    break;
                case HomeColor.Teal:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_teal);
                    break;
                case HomeColor.Red:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_red);
                    break;
                case HomeColor.Purple:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_purple);
                    break;
                case HomeColor.RedMilator1:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_red_milator1);
                    break;
                case HomeColor.RedMilator2:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_red_milator2);
                    break;
                case HomeColor.RedMilator3:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_red_milator3);
                    break;
                case HomeColor.RedMilator4:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_red_milator4);
                    break;
                case HomeColor.RedMilator5:
                    this.SetBackgroundResource(Resource.Drawable.round_tile_home_red_milator5);
                    break;
                // An unlisted color leaves whatever background was set before.
                default:
                    break;
            }
        }


    }
}
