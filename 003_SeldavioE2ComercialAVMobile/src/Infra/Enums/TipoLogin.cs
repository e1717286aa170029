/*
 * Login modes, numbered 0 to 7. Nenhum, value 0, is what an unset field of this type holds.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum TipoLogin
    {
        Nenhum = 0,
        UCDigitoeSenha = 1,
        UCDigitoeCPFCNPJ = 2,
        UC = 3,
        UCeDigito = 4,
        UCeSenha = 5,
        UCeCPFCNPJ = 6,
        EmailESenha = 7
    }
}
