namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    /// <summary>
    /// Numbered 1 to 16 explicitly; keep the values unchanged when adding types.
    /// </summary>
    public enum TipoReclamacoes
    {
        /// <summary>
        /// Reclamação do tipo Tarifa
        /// </summary>
        Tarifa = 1,
        /// <summary>
        /// Reclamação do tipo faturas
        /// </summary>
        Faturas = 2,
        /// <summary>
        /// Reclamação do tipo corte de energia indevido
        /// </summary>
        CorteIndevido = 3,
        /// <summary>
        /// Reclamação do tipo do Atendimento
        /// </summary>
        DoAtendimento = 4,
        /// <summary>
        /// Reclamação do tipo prazo (de execuções, por exemplo)
        /// </summary>
        Prazos = 5,
        /// <summary>
        /// Reclamação do tipo tensão de fornecimento
        /// </summary>
        TensaoDeFornecimento = 6,
        /// <summary>
        /// Reclamação de tipo Problemas de instalação interna
        /// </summary>
        ProblemasDeInstInterna = 7,
        /// <summary>
        /// Reclamação do tipo danos elétricos
        /// </summary>
        DanosEletricos = 8,
        /// <summary>
        /// Reclamação do tipo Falta de agência ou posto
        /// </summary>
        FaltaDeAgenciaOuPosto = 9,
        /// <summary>
        /// Reclamação de tipo alteração Cadastral
        /// </summary>
        AlteracaoCadastral = 10,
        /// <summary>
        /// Reclamação de tipo Variação do consumo
        /// </summary>
        VariacaoDeConsumo = 11,
        /// <summary>
        /// Reclamação do tipo erro de leitura
        /// </summary>
        ErroDeLeitura = 12,
        /// <summary>
        /// Reclamação do tipo de apresentação e entrega da conta
        /// </summary>
        ApresentacaoEntregaDeConta = 13,
        /// <summary>
        /// Reclamação de tipo valores mínimos faturáveis
        /// </summary>
        ValMinimosFaturaveis = 14,
        /// <summary>
        /// Reclamação do tipo cobrança de irregularidade
        /// </summary>
        CobrancaDeIrregularidade = 15,
        /// <summary>
        /// Reclamação de tipo Outros - Qualquer outro tipo de reclamação
        /// </summary>
        Outros = 16
    }
}
