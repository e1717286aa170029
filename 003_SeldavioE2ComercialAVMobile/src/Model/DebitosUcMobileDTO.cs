/*
 * One debt row: Id, decimal ValorTotal, due date Vcto, CodigoConsumidor, AnoMesOriginal held as a
 * full DateTime, and a DebitosTipoFaturaMobile kind.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class DebitosUcMobileDTO
    {
        public int Id { get; set; }
        public decimal ValorTotal { get; set; }
        public DateTime Vcto { get; set; }
        public int CodigoConsumidor { get; set; }
        public DateTime AnoMesOriginal { get; set; }
        public DebitosTipoFaturaMobile TipoFatura { get; set; }
    }
}
