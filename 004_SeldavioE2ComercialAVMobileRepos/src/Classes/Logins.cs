using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    /// <summary>
    /// Stored login of one consumer unit, keyed by CodigoUc: one server login may bring several
    /// units, each stored as its own row.
    /// </summary>
    [Table("LOGINS")]
    public class Logins : ICrud
    {
        #region propriedades
        [Column("IDUC"), PrimaryKey]
        public int CodigoUc { get; set; }
        [Column("IDLOGIN")]
        public int CodigoLogin { get; set; }
        [Column("DIGITO")]
        public int Digito { get; set; }
        [Column("SENHA")]
        public string Senha { get; set; }
        [Column("EMAIL"), MaxLength(100)]
        public string Email { get; set; }
        [Column("CNPJ"), MaxLength(20)]
        public string Cnpj { get; set; }
        /// <summary>
        /// 1 when the unit receives push notifications, 0 when it does not.
        /// </summary>
        [Column("RECEBER_PUSH")]
        public int ReceberPush { get; set; }
        [Column("AVATAR")]
        public string Avatar { get; set; }
        [Column("APELIDO"), MaxLength(30)]
        public string Apelido { get; set; }
        [Column("PUSH_CONFIGURADO")]
        public bool PushConfigurado { get; set; }
        #endregion
    }
}
