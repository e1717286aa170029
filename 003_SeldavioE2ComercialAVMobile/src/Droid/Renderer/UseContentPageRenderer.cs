/*
 * Locks the Android activity to sensor portrait, or releases that lock, each time a UseContentPage
 * appears, according to the page's FixPortrait flag. When a page is attached, the renderer
 * subscribes to its PageOnAppearing event and drops the subscription on the previous page. The
 * handler then reads the page kept in the page field.
 */
using Android.Content;
using Android.Content.PM;
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UseContentPage), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseContentPageRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    public class UseContentPageRenderer : PageRenderer
    {
        /// <summary>
        /// The page attached last; the appearing handler reads FixPortrait from it.
        /// </summary>
        UseContentPage page;

        public UseContentPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement is UseContentPage antiga)
                antiga.PageOnAppearing -= Page_PageOnAppearing;
            if (e.NewElement != null)
            {
                this.page = e.NewElement as UseContentPage;
                this.page.PageOnAppearing += Page_PageOnAppearing;
            }
        }

        private void Page_PageOnAppearing(object sender, EventArgs e)
        {
            var mainActivity = MainActivity.CurrentContext as MainActivity;

            
            // Orientation is only written when it differs, so no request is made when it already
            // matches.
            if (page.FixPortrait)
            {
                if (mainActivity.RequestedOrientation != ScreenOrientation.SensorPortrait)
                {
                    mainActivity.RequestedOrientation = ScreenOrientation.SensorPortrait;
                }
            }
            else
            {
                if (mainActivity.RequestedOrientation != ScreenOrientation.Unspecified)
                {
                    mainActivity.RequestedOrientation = ScreenOrientation.Unspecified;
                }
            }
        }
    }
}
