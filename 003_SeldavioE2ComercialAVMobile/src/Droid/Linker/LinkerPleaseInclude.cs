/*
 * Constructs the toast implementation so that the linker keeps that type.
 */
using Plugin.Toasts;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Linker
{
    public class LinkerPleaseInclude
    {
        public LinkerPleaseInclude()
        {
            new ToastNotificatorImplementation();
        }
    }
}
