/*
 * Push notification states, spaced by ten from Pendente at 10 to Cancelado at 50.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum NotificacoesPushStatus
    {
        Pendente = 10,
        Enviado = 20,

        Entregue = 30, 

        Lido = 40, 

        Cancelado = 50 
    }
}
