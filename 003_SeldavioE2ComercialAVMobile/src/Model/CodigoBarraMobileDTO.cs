/*
 * Holds NumeroFiscal, Vencimento, ValorFatura, five Legenda lines, LinhaDigitavel, Barra and
 * RecebeBloqueto as plain auto-properties, of which the first three may be null.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class CodigoBarraMobileDTO : BaseModel
    {
        public string NumeroFiscalStr { get; set; }
        /// <summary>
        /// Independent of NumeroFiscalStr; nothing keeps the text and the number in step.
        /// </summary>
        public int? NumeroFiscal { get; set; }
        public DateTime? Vencimento { get; set; }
        public decimal? ValorFatura { get; set; }
        public string Legenda5 { get; set; }
        public string Legenda4 { get; set; }
        public string Legenda3 { get; set; }
        public string Legenda2 { get; set; }
        public string Legenda1 { get; set; }
        public string LinhaDigitavel { get; set; }
        public string Barra { get; set; }
        public string RecebeBloqueto { get; set; }

        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue until set.
        /// </summary>
        public DateTime AnoMesOriginal { get; set; }
    }
}
