using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    /// <summary>
    /// Holds no state and defines nothing beyond an empty constructor.
    /// </summary>
    public class ClipboardService : IClipboardService
    {
        public ClipboardService()
        {
        }
    }
}
