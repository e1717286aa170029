/*
 * Invoice types for debits, numbered from 1, so 0 names no member.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum DebitosTipoFaturaMobile
    {
        Energia = 1,
        Outras = 2
    }
}
