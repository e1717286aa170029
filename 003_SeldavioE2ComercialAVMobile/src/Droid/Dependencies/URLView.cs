/*
 * Opens a URL in whichever app handles ACTION_VIEW for it, starting that app from the current
 * activity.
 */
using System;
using Android.Content;
using Android.Net;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.URLView))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    public class URLView : IURLView
    {
        public void OpenInNativeBrowser(string url)
        {
            try
            {
                var uri = global::Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView, uri);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception e)
            {
                // Any failure, whether in parsing or in starting the activity, is replaced by a
                // generic exception whose message ends with the URL.
                throw new Exception("Erro ao abrir o link. Verifique se o mesmo é válido.\n" + url);
            }

        }
    }
}
