/*
 * Plain carrier for one history row: Id, name, observation, status and type texts, plus a DataHora
 * and a CodigoAtendWeb that may both be null.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class HistoricoAtendimentoWebMobileDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Observacao { get; set; }
        public string NomeStatus { get; set; }
        public DateTime? DataHora { get; set; }
        public int? CodigoAtendWeb { get; set; }
        public string NomeTipo { get; set; }
        public string Solicitacao { get; set; }
    }
}
