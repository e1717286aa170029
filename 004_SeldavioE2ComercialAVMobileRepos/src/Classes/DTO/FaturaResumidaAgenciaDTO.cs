/*
 * Summary invoice shape with a list of line items, each item holding a classification, a value and
 * a name.
 */
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO
{
    public class FaturaResumidaAgenciaDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// Next reading, presentation, consumption days, amount and due date are nullable; the
        /// reading dates, AnoMesOriginal and Pagto are not nullable and stay DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime? ProximaLeitura { get; set; }
        public DateTime? Apresentacao { get; set; }
        public int? DiasConsumo { get; set; }
        public DateTime DataLeituraAtual { get; set; }
        public DateTime DataLeituraAnterior { get; set; }
        public decimal? ValorFatura { get; set; }
        public DateTime? Vencimento { get; set; }
        public string NumeroFiscalStr { get; set; }
        public int CodigoUc { get; set; }
        public DateTime AnoMesOriginal { get; set; }
        public DateTime Pagto { get; set; }
        public List<HistoricoFaturasItensMobileDTO> Itens { get; set; }
    }

    public class HistoricoFaturasItensMobileDTO
    {
        public int? Classificacao { get; set; }
        public decimal? Valor { get; set; }
        public string NomeItem { get; set; }
    }
}
