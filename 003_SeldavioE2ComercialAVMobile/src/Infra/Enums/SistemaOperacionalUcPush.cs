/*
 * Platform sent with a UC push registration, numbered 1 to 3; 0 is undefined.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum SistemaOperacionalUcPush
    {
        Android = 1,
        iOS = 2,
        WindowsPhone = 3
    }
}
