/*
 * Nested transfer shapes. The base carries a start and end date, region and bairro codes, and a
 * list of street entries; the derived type adds region and bairro as text.
 */
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO
{
    public class DesligProgramadoMobileDTO : DesligProgramadoAgenciaDTO 
    {
        public string Regiao { get; set; }
        public string Bairro { get; set; }
    }

    public class DesligProgramadoAgenciaDTO
    {
        public DateTime DataInicio { get; set; }
        public DateTime DataFinal { get; set; }
        public int CodigoRegiao { get; set; }
        public int CodigoBairro { get; set; }
        public List<DesligProgRuasAgenciaDTO> Ruas { get; set; }
    }

    public class DesligProgRuasAgenciaDTO
    {
        /// <summary>
        /// This is nullable, so a street entry can carry only a name with no code.
        /// </summary>
        public int? CodigoRua { get; set; }
        public string NomeRua { get; set; }
        public bool RuaUc { get; set; }        
    }
}
