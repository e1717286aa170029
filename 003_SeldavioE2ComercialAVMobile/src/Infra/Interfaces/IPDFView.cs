/*
 * Platform contract that opens a PDF given its file path.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    public interface IPDFView
    {
        void OpenPdf(string filePath);
    }
}
