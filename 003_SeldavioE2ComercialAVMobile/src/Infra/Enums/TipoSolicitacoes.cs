namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    /// <summary>
    /// Values are not contiguous (10, 11, 30, 31, 32), so do not iterate or validate by range.
    /// </summary>
    public enum TipoSolicitacoes
    {
        /// <summary>
        /// Solicitação do tipo Aferição de Medidor
        /// </summary>
        AfericaoDeMedidor = 10,

        /// <summary>
        /// Solicitação do tipo Falta de Energia
        /// </summary>
        FaltaDeEnergia = 11,

        /// <summary>
        /// Solicitação do tipo reparo de Iluminação Pública
        /// </summary>
        ReparoIluminacaoPublica = 30,

        /// <summary>
        /// Solicitação do tipo Remoção ou Recolocação de Postes
        /// </summary>
        PedidosRemocaoRecolocacaoPostes = 31,

        /// <summary>
        /// Solicitação do tipo Outros
        /// </summary>
        Outros = 32
    }
}
