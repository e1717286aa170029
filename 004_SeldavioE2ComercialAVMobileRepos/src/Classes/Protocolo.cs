/*
 * SQLite mapping of the PROTOCOLO table keyed by IDATENDIMENTO, alongside a per-year number with
 * its ANO, the protocol date and an origin code.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    [Table("PROTOCOLO")]
    public class Protocolo : ICrud
    {
        #region propriedades
        [Column("IDATENDIMENTO"), PrimaryKey]
        public int Id { get; set; }
        [Column("IDATENDIMENTO_ANUAL")]
        public int CodigoAtendWebAnual { get; set; }
        [Column("ANO")]
        public int Ano { get; set; }
        [Column("DATA_PROTOCOLO")]
        public DateTime DataProtocolo {get; set; }
        /// <summary>
        /// This is nullable, so a row can be stored without an IDLOG value.
        /// </summary>
        [Column("IDLOG")]        
        public int? CodigoLog { get; set; }
        [Column("ORIGEM_ATENDIMENTO")]
        public int OrigemAtendimento { get; set; }
        #endregion
    }
}
