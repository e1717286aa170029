namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    /// <summary>
    /// Interface do platform specific para copiar textos para a área de transferense do dispositivo.
    /// </summary>
    internal interface IClipboardService
    {
        /// <param name="text">Texto a ser copiado para área de transferencia.</param>
        void CopyToClipboard(string text);
    }
}
