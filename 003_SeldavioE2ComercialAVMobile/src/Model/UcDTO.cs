/*
 * Plain form of a UC with the same properties as UcModel except CodigoConsumidor, and with no
 * change notification. Adding a field to one class does not add it to the other.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class UcDTO
    {
        public int CodigoUc { get; set; }
        public string Endereco { get; set; }
        public string Nome { get; set; }
        public string FoneCelular { get; set; }
        public string Fone { get; set; }
        public string Email { get; set; }
        public string Complemento { get; set; }
        public string Cep { get; set; }
        public int CodigoBairro { get; set; }
        public int CodigoRegiao { get; set; }
        public decimal LeituraAtualKwh { get; set; }
        public decimal LeituraAtualQh { get; set; }
        public int CodigoDiaVencto { get; set; }
        public string DebitoConta { get; set; }
        public DateTime ProximaLeitura { get; set; }
        public string Uf { get; set; }
    }
}
