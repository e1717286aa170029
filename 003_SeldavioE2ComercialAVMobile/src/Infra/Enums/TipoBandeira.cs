/*
 * Flag colours Verde, Amarela and Vermelha, numbered 1 to 3; 0 is undefined.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum TipoBandeira
    {
        Verde = 1,
        Amarela = 2,
        Vermelha = 3
    }
}
