/*
 * Holds whether a UC is without power, plus the request code and expected return time. An unset
 * PrevisaoRetorno is DateTime.MinValue.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class UcSemEnergiaDTO
    {

        public bool SemEnergia { get; set; }

        public int CodigoSolicitacao { get; set; }

        public DateTime PrevisaoRetorno { get; set; }

    }
}
