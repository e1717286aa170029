/*
 * SQLite mapping of the RUAS table. IDRUA and IDBAIRRO both carry PrimaryKey while IDREGIAO does
 * not, and TIPO holds up to six characters beside the 100-character description.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    [Table("RUAS")]
    public class Ruas : ICrud
    {
        #region propriedades
        [Column("IDRUA"),PrimaryKey]
        public int CodigoRua { get; set; }
        [Column("IDREGIAO")]
        public int CodigoRegiao { get; set; }
        [Column("IDBAIRRO"),PrimaryKey]
        public int CodigoBairro { get; set; }
        [Column("DESCRICAO"),MaxLength(100)]
        public string Descricao { get; set; }
        [Column("TIPO"),MaxLength(6)]
        public string Tipo { get; set; }
        #endregion
    }
}
