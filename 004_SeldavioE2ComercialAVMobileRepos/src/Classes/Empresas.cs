/*
 * Maps the EMPRESAS table of the local SQLite database to the company's registration and contact
 * data, one property per column.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    /// <summary>
    /// The distributor's own data, synchronised from the server; the app reads company 1.
    /// </summary>
    [Table("EMPRESAS")]
    public class Empresas : ICrud
    {
        #region propriedades
        /// <summary>
        /// Not marked AutoIncrement, so the row keeps the code the server gives it.
        /// </summary>
        [Column("IDEMPRESA"), PrimaryKey]
        public int CodigoEmpresa { get; set; }
        /// <summary>
        /// MaxLength only sets the declared varchar size. SQLite neither cuts nor refuses longer
        /// text.
        /// </summary>
        [Column("NOME"), MaxLength(100)]
        public string Nome { get; set; }
        [Column("RAZAO_SOCIAL"), MaxLength(100)]
        public string RazaoSocial { get; set; }
        [Column("APELIDO"), MaxLength(100)]
        public string Apelido { get; set; }
        [Column("INSCRICAO"), MaxLength(20)]
        public string Inscricao { get; set; }
        [Column("ENDERECO"), MaxLength(100)]
        public string Endereco { get; set; }
        [Column("BAIRRO"), MaxLength(100)]
        public string Bairro { get; set; }
        [Column("CIDADE"), MaxLength(100)]
        public string Cidade { get; set; }
        /// <summary>
        /// Eight characters fit a CEP written as digits only.
        /// </summary>
        [Column("CEP"), MaxLength(8)]
        public string Cep { get; set; }
        [Column("FONE"), MaxLength(20)]
        public string Fone { get; set; }
        [Column("FONE0800"), MaxLength(20)]
        public string Fone0800 { get; set; }
        [Column("EMAIL"), MaxLength(100)]
        public string Email { get; set; }
        [Column("PAGINA_WEB"), MaxLength(100)]
        public string PaginaWeb { get; set; }
        #endregion
    }
}
