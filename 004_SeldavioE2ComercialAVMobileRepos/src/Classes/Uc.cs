/*
 * SQLite mapping of the UC table keyed by IDUC. It holds contact details, the address, numeric
 * bairro and region references, decimal meter readings and billing settings.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes
{
    [Table("UC")]
    public class Uc : ICrud
    {
        #region propriedades
        [Column("IDUC"), PrimaryKey]
        public int CodigoUc { get; set; }
        [Column("ENDERECO"), MaxLength(100)]
        public string Endereco { get; set; }
        [Column("NOME"), MaxLength(100)]
        public string Nome { get; set; }
        [Column("FONE_CELULAR"), MaxLength(20)]
        public string FoneCelular { get; set; }
        [Column("FONE"), MaxLength(20)]
        public string Fone { get; set; }
        [Column("EMAIL"), MaxLength(100)]
        public string Email { get; set; }
        [Column("COMPLEMENTO"), MaxLength(100)]
        public string Complemento { get; set; }
        [Column("CEP"), MaxLength(8)]
        public string Cep { get; set; }
        /// <summary>
        /// These are numeric codes; bairro and city names appear as text only in query shapes such
        /// as DadosCadastraisUcDTO.
        /// </summary>
        [Column("IDBAIRRO")]
        public int CodigoBairro { get; set; }
        [Column("IDREGIAO")]
        public int CodigoRegiao { get; set; }
        [Column("LEITURA_ATUAL_KWH")]
        public decimal LeituraAtualKwh { get; set; }
        [Column("LEITURA_ATUAL_QH")]
        public decimal LeituraAtualQh { get; set; }
        [Column("IDDIAVENCTO")]
        public int CodigoDiaVencto { get; set; }
        /// <summary>
        /// This is a single-character flag stored as a string, like Cidade.Inativo.
        /// </summary>
        [Column("DEBITO_CONTA"), MaxLength(1)]
        public string DebitoConta { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        [Column("PROXIMA_LEITURA")]
        public DateTime ProximaLeitura { get; set; }
        [Column("UF"), MaxLength(2)]
        public string Uf { get; set; }
        [Column("IDCONSUMIDOR")]
        public int CodigoConsumidor { get; set; }
        #endregion
    }
}
