/*
 * Title source choices, numbered 0 to 2; ApelidoUC, value 0, is the default.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum TipoTitulo
    {
        ApelidoUC = 0,
        NomeCoop = 1,
        Personalizado = 2
    }
}
