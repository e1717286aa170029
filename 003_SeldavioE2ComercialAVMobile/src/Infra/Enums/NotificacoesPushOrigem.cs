/*
 * Push notification sources; SemNotificacao is -1, and 0 is not a defined member.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum NotificacoesPushOrigem
    {
        SemNotificacao = -1,
        Generico = 1,
        Faturas = 2,
        DesligamentoProgramado = 3,
    }
}
