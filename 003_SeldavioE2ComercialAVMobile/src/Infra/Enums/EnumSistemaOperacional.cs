/*
 * Device operating system, numbered from 1; 0 is not a defined value.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum EnumSistemaOperacional
    {
        Android = 1,
        IOS = 2
    }
}
