/*
 * Holds one invoice row of the history as plain auto-properties, with no change notification. An
 * unset TipoFatura holds 0, which matches neither Energia nor Outras. KwhFaturado is a string,
 * while KwhReal is an int.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class HistoricoFaturasDadosFaturaDTO
    {
        public int Id { get; set; }
        public string KwhFaturado { get; set; }
        public int KwhReal { get; set; }
        public decimal ValorTotal { get; set; }
        public string FaturaPaga { get; set; }
        public DateTime Pagto { get; set; }
        public DateTime Vcto { get; set; }
        public DateTime AnoMesOriginal { get; set; }
        public DebitosTipoFaturaMobile TipoFatura { get; set; }

    }
}
