/*
 * A start and end DateTime pair; nothing checks that DataFinal follows DataInicio.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class DesligProgramadoUcDTO
    {
        public DateTime DataInicio { get; set; }
        public DateTime DataFinal { get; set; }
    }
}
