/*
 * Platform contract that opens a URL in the device's native browser.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    public interface IURLView
    {
        void OpenInNativeBrowser(string url);
    }
}
