/*
 * Column-mapped query result combining login settings (push flag, avatar, nickname) with the
 * unit's name and address.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO
{
	public class LoginUcDto
	{
        [Column("IDUC")]
        public int CodigoUc { get; set; }
		/// <summary>
		/// This is stored as an int flag rather than a bool.
		/// </summary>
		[Column("RECEBER_PUSH")]
		public int ReceberPush { get; set; }
		[Column("AVATAR")]
		public string Avatar { get; set; }
		[Column("APELIDO")]
		public string Apelido { get; set; }
		[Column("ENDERECO")]
		public string Endereco { get; set; }
		[Column("NOME")]
		public string Nome { get; set; }
		[Column("BAIRRO")]
		public string Bairro { get; set; }
		[Column("CIDADE")]
		public string Cidade { get; set; }
		[Column("UF")]
		public string Uf { get; set; }
		[Column("COMPLEMENTO")]
		public string Complemento { get; set; }
        /// <summary>
        /// This maps IDCONSUMIDOR as text, whereas Uc maps the same column as int.
        /// </summary>
        [Column("IDCONSUMIDOR")]
        public string CodigoConsumidor { get; set; }
    }
}
