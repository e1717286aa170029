/*
 * Summary of one invoice: Vcto, a decimal Valor, a Pago flag and CodigoFatura.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    using System;

    public class UltimaFaturaUcDTO
    {
        public DateTime Vcto { get; set; }
        public decimal Valor { get; set; }
        public bool Pago { get; set; }
        public int CodigoFatura { get; set; }
    }
}
