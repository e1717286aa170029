/*
 * SQLite mapping of the CIDADE table keyed by IDCIDADE, with a two-character UF column and a
 * one-character INATIVO flag stored as a string.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    [Table("CIDADE")]
    public class Cidade : ICrud
    {
        #region propriedades
        [Column("IDCIDADE"), PrimaryKey]
        public int CodigoCidade { get; set; }
        [Column("DESCRICAO"), MaxLength(100)]
        public string Descricao { get; set; }
        [Column("UF"), MaxLength(2)]
        public string UF { get; set; }
        [Column("INATIVO"), MaxLength(1)]
        public string Inativo { get; set; }
        #endregion
    }
}
