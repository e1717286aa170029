/*
 * Flat query-result shape for a consumer unit. It has no Table attribute, only Column attributes,
 * so rows bind to properties by column name. It combines the UC fields with BAIRRO and CIDADE held
 * as text, where Uc keeps numeric IDBAIRRO and IDREGIAO codes.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO
{
    public class DadosCadastraisUcDTO
    {
        [Column("IDUC")]
        public int CodigoUc { get; set; }
        [Column("NOME")]
        public string Nome { get; set; }
        [Column("FONE_CELULAR")]
        public string FoneCelular { get; set; }
        [Column("FONE")]
        public string Fone { get; set; }
        [Column("EMAIL")]
        public string Email { get; set; }
        [Column("CEP")]
        public string Cep { get; set; }
        [Column("ENDERECO")]
        public string Endereco { get; set; }
        [Column("BAIRRO")]
        public string Bairro { get; set; }
        [Column("CIDADE")]
        public string Cidade { get; set; }
        [Column("UF")]
        public string Uf { get; set; }
        [Column("COMPLEMENTO")]
        public string Complemento { get; set; }
        /// <summary>
        /// The readings are decimals, matching Uc.LeituraAtualKwh and Uc.LeituraAtualQh.
        /// </summary>
        [Column("LEITURA_ATUAL_KWH")]
        public decimal LeituraAtualKwh { get; set; }
        [Column("LEITURA_ATUAL_QH")]
        public decimal LeituraAtualQh { get; set; }
        [Column("IDDIAVENCTO")]
        public int CodigoDiaVencto { get; set; }
        [Column("DEBITO_CONTA")]
        public string DebitoConta { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so an unset value stays DateTime.MinValue.
        /// </summary>
        [Column("PROXIMA_LEITURA")]
        public DateTime ProximaLeitura { get; set; }
        [Column("IDCONSUMIDOR")]
        public int CodigoConsumidor { get; set; }
    }
}
