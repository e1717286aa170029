/*
 * Opens a local PDF file in an external viewer app. It checks that the file exists and builds a
 * content URI through the app's FileProvider, falling back to a file URI. It then grants read
 * access and starts an ACTION_VIEW intent from the current activity, showing a toast when no app
 * can handle it.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Widget;
using Java.IO;
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.PDFView))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    public class PDFView : IPDFView
    {
        public void OpenPdf(string filePath)
        {
            var authorities = "br.com.seldavio.e2comercial.milator";

            var appContext = global::Android.App.Application.Context;

            var file = new File(filePath);

            // A missing file throws at once, before any URI or intent is built.
            if (!file.Exists())
                throw new Exception("Arquivo não encontrado");

            global::Android.Net.Uri fileUri;
            try
            {
                fileUri = FileProvider.GetUriForFile(appContext, authorities + ".fileprovider", file);
            }
            catch (Exception ex)
            {
                // Used when GetUriForFile throws, for example when the file lies outside the paths
                // the provider exposes.
                fileUri = global::Android.Net.Uri.FromFile(file);
            }

            appContext.GrantUriPermission(authorities, fileUri, ActivityFlags.GrantReadUriPermission);

            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(fileUri, "application/pdf");
            // GrantReadUriPermission passes read access for the URI to whichever app receives the
            // intent.
            intent.SetFlags(ActivityFlags.NewTask
                | ActivityFlags.NewDocument
                | ActivityFlags.GrantReadUriPermission);

            try
            {
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception e)
            {
                Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, "Nenhuma aplicação disponível para visualizar PDF.", ToastLength.Long).Show();
            }
        }
    }
}
