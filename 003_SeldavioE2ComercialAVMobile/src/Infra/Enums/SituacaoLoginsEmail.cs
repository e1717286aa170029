/*
 * Email login states, numbered 1 to 4; 0 is not a defined member.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum SituacaoLoginsEmail
    {
        AguardandoConfirmacao = 1,
        LinkExpirou = 2,
        Ativo = 3,
        Inativo = 4
    }
}
