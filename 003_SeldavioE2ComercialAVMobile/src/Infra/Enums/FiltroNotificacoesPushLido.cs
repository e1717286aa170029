namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum FiltroNotificacoesPushLido
    {
        Todos = 0,
        Lido = 1,
        NaoLido = 2
    }
}
