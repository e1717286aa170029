/*
 * Gathers values for one UC into a single object: three flags, debt and notification counts, the
 * DesligProgramado list, UltimaFatura, current reading, next reading date, BandeiraAtual and an
 * invoice code. The list and UltimaFatura stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class DashBoardUcLogadaMobileDTO
    {
        public bool UcPossuiFaltaEnergia { get; set; }
        public int QtdeDebitosUc { get; set; }
        public List<DesligProgramadoUcDTO> DesligProgramado { get; set; }
        public UltimaFaturaUcDTO UltimaFatura { get; set; }
        public decimal LeituraAtualKwh { get; set; }
        public bool PossuiAutoLeitura { get; set; }
        public DateTime ProximaLeitura { get; set; }
        public int BandeiraAtual { get; set; }
        public int QtdeNotificacoes { get; set; }
        public int CodigoFaturaLeituraAtual { get; set; }
        public bool UcPossuiLeituraReativa { get; set; }
    }
}
