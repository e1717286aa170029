namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseBorderFrame
{
    using Xamarin.Forms;

    /// <summary>
    /// Frame that the Android head draws with the CardBorder background (UseBorderFrameRenderer).
    /// </summary>
    public class UseBorderFrame : Frame
    {
        public UseBorderFrame()
        {
        }
    }
}
