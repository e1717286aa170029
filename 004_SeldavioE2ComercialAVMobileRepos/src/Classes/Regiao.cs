/*
 * SQLite mapping of the REGIAO table: an IDREGIAO key and a description of at most 100 characters.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    [Table("REGIAO")]
    public class Regiao : ICrud
    {
        [Column("IDREGIAO"), PrimaryKey]
        public int CodigoRegiao { get; set; }
        [Column("DESCRICAO"), MaxLength(100)]
        public string Descricao { get; set; }
    }
}
