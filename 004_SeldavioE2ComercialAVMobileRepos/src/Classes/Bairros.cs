/*
 * SQLite mapping of the BAIRROS table. Both IDBAIRRO and IDREGIAO carry PrimaryKey, matching the
 * region-plus-bairro lookup in IAplicBairros.RecuperarPorId.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    [Table("BAIRROS")]
    public class Bairros : ICrud
    {
        #region propriedades
        [Column("IDBAIRRO"), PrimaryKey]
        public int CodigoBairro { get; set; }
        [Column("IDREGIAO"), PrimaryKey]
        public int CodigoRegiao { get; set; }
        [Column("DESCRICAO"), MaxLength(100)]
        public string Descricao { get; set; }
        #endregion
    }
}
