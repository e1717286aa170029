/*
 * Shapes consumption history in two ways. HistoricoConsumoAnoDTO groups HistoricoConsumoMes
 * entries under a year, while HistoricoConsumoEvolucaoDTO is a flat series with the same four
 * values.
 */
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class HistoricoConsumoAnoDTO
    {
        public int Ano { get; set; }
        /// <summary>
        /// Nothing checks that each entry's Competencia falls within Ano, and the list stays null
        /// until assigned.
        /// </summary>
        public List<HistoricoConsumoMes> HistoricoConsumoMes { get; set; }
    }
    public class HistoricoConsumoMes
    {
        public DateTime Competencia { get; set; }
        public string Nome { get; set; }
        public int? KwhReal { get; set; }
        public decimal? LeituraLida { get; set; }
    }

    public class HistoricoConsumoEvolucaoDTO
    {
        public DateTime Competencia { get; set; }
        public int? KwhReal { get; set; }
        public decimal? LeituraLida { get; set; }
        public string Nome { get; set; }
    }
}
