/*
 * Plain data record of one reading: integer kWh and kvarh values, the reading time, a month-year
 * value stored as a DateTime, and integer linking codes.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class AutoLeitura
    {
        public int Id { get; set; }
        public string Fone { get; set; }
        public DateTime DataHora { get; set; }
        public int LeituraKvarh { get; set; }
        public int LeituraKwh { get; set; }
        public DateTime AnoMes { get; set; }
        public int CodigoUc { get; set; }
        public int CodigoAtendWeb { get; set; }
        public int CodigoLogin { get; set; }
    }
}
