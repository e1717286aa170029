/*
 * Bindable snapshot of one UC's registration data: contact fields, address as text (Bairro,
 * Cidade, Uf), readings, a due-day code, DebitoConta, next reading date and consumer code. Each
 * property keeps a private field and writes it through BaseModel.SetField, passing the field by
 * ref together with the property name as a literal string. Compared with UcModel, it carries
 * Bairro and Cidade in place of CodigoBairro and CodigoRegiao.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
    using System;

    public class DadosCadastraisUcModel : BaseModel
    {
        /// <summary>
        /// Zero until assigned, so an unset code cannot be told apart from a real 0.
        /// </summary>
        private int codigoUc;
        public int CodigoUc
        {
            get { return codigoUc; }
            // Keep this literal equal to the property name whenever either is renamed, since it is
            // the only link between them.
            set { SetField(ref codigoUc, value, "CodigoUc"); }
        }
        private string nome;
        public string Nome
        {
            get { return nome; }
            set { SetField(ref nome, value, "Nome"); }
        }
        private string foneCelular;
        public string FoneCelular
        {
            get { return foneCelular; }
            set { SetField(ref foneCelular, value, "FoneCelular"); }
        }
        private string fone;
        public string Fone
        {
            get { return fone; }
            set { SetField(ref fone, value, "Fone"); }
        }
        private string email;
        public string Email
        {
            get { return email; }
            set { SetField(ref email, value, "Email"); }
        }
        private string cep;
        public string Cep
        {
            get { return cep; }
            set { SetField(ref cep, value, "Cep"); }
        }
        private string endereco;
        public string Endereco
        {
            get { return endereco; }
            set { SetField(ref endereco, value, "Endereco"); }
        }
        private string bairro;
        public string Bairro
        {
            get { return bairro; }
            set { SetField(ref bairro, value, "Bairro"); }
        }
        private string cidade;
        public string Cidade
        {
            get { return cidade; }
            set { SetField(ref cidade, value, "Cidade"); }
        }
        private string uf;
        public string Uf
        {
            get { return uf; }
            set { SetField(ref uf, value, "Uf"); }
        }
        private string complemento;
        public string Complemento
        {
            get { return complemento; }
            set { SetField(ref complemento, value, "Complemento"); }
        }
        /// <summary>
        /// Both readings are decimals that start at 0, and nothing here rejects negative values.
        /// </summary>
        private decimal leituraAtualKwh;
        public decimal LeituraAtualKwh
        {
            get { return leituraAtualKwh; }
            set { SetField(ref leituraAtualKwh, value, "LeituraAtualKwh"); }
        }
        private decimal leituraAtualQh;
        public decimal LeituraAtualQh
        {
            get { return leituraAtualQh; }
            set { SetField(ref leituraAtualQh, value, "LeituraAtualQh"); }
        }
        private int codigoDiaVencto;
        public int CodigoDiaVencto
        {
            get { return codigoDiaVencto; }
            set { SetField(ref codigoDiaVencto, value, "CodigoDiaVencto"); }
        }
        /// <summary>
        /// Held as free text rather than a bool, and this class does not interpret it.
        /// </summary>
        private string debitoConta;
        public string DebitoConta
        {
            get { return debitoConta; }
            set { SetField(ref debitoConta, value, "DebitoConta"); }
        }
        /// <summary>
        /// A DateTime value type, so it reads DateTime.MinValue until assigned rather than null.
        /// </summary>
        private DateTime proximaLeitura;
        public DateTime ProximaLeitura
        {
            get { return proximaLeitura; }
            set { SetField(ref proximaLeitura, value, "ProximaLeitura"); }
        }

        /// <summary>
        /// Kept separately from CodigoUc, and no code here keeps the two consistent.
        /// </summary>
        private int codigoConsumidor;
        public int CodigoConsumidor
        {
            get { return codigoConsumidor; }
            set { SetField(ref codigoConsumidor, value, "CodigoConsumidor"); }
        }
    }
}
