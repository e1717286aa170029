/*
 * Implements the shared clipboard interface on Android and is registered with the Xamarin.Forms
 * DependencyService, so shared code can resolve it at runtime.
 */
using Android.Content;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.ClipboardService))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    /// <summary>
    /// Copies text to the device clipboard through Android's ClipboardManager.
    /// </summary>
    public class ClipboardService : IClipboardService
    {
        public ClipboardService()
        {
        }

        public void CopyToClipboard(string text)
        {
            var clipboard = (ClipboardManager)global::Android.App.Application.Context.GetSystemService(Context.ClipboardService);
            // Replaces the primary clip with a plain-text clip that has an empty label; the text
            // itself is stored unchanged.
            clipboard.PrimaryClip = ClipData.NewPlainText("", text);
        }
    }
}
