/*
 * Bindable UC record with the same properties as UcDTO plus CodigoConsumidor, each writing its
 * private field through BaseModel.SetField under its own name. It serves as the Uc part of
 * InserirLoginUcDtoModel. The using Infra.Model inside the namespace resolves against the
 * enclosing namespaces, which is how the short name finds Infra.Model.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    using System;

    using Infra.Model;
    public class UcModel : BaseModel
    {
        /// <summary>
        /// Zero until assigned, so 0 and an unset code look the same.
        /// </summary>
        private int codigoUc;
        public int CodigoUc
        {
            get { return codigoUc; }
            // Keep this literal equal to the property name when renaming, or listeners receive the
            // wrong name.
            set { SetField(ref codigoUc, value, "CodigoUc"); }
        }

        private string endereco;
        public string Endereco
        {
            get { return endereco; }
            set { SetField(ref endereco, value, "Endereco"); }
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

        private string complemento;
        public string Complemento
        {
            get { return complemento; }
            set { SetField(ref complemento, value, "Complemento"); }
        }

        private string cep;
        public string Cep
        {
            get { return cep; }
            set { SetField(ref cep, value, "Cep"); }
        }

        /// <summary>
        /// CodigoBairro and CodigoRegiao are ints here, whereas DadosCadastraisUcModel keeps Bairro
        /// and Cidade as text.
        /// </summary>
        private int codigoBairro;
        public int CodigoBairro
        {
            get { return codigoBairro; }
            set { SetField(ref codigoBairro, value, "CodigoBairro"); }
        }

        private int codigoRegiao;
        public int CodigoRegiao
        {
            get { return codigoRegiao; }
            set { SetField(ref codigoRegiao, value, "CodigoRegiao"); }
        }

        /// <summary>
        /// Decimals that start at 0, so readings keep their fraction digits exactly.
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

        /// <summary>
        /// An int code that is 0 until set; its meaning is not checked here.
        /// </summary>
        private int codigoDiaVencto;
        public int CodigoDiaVencto
        {
            get { return codigoDiaVencto; }
            set { SetField(ref codigoDiaVencto, value, "CodigoDiaVencto"); }
        }

        /// <summary>
        /// Free text, not a bool.
        /// </summary>
        private string debitoConta;
        public string DebitoConta
        {
            get { return debitoConta; }
            set { SetField(ref debitoConta, value, "DebitoConta"); }
        }

        /// <summary>
        /// Reads DateTime.MinValue until assigned.
        /// </summary>
        private DateTime proximaLeitura;
        public DateTime ProximaLeitura
        {
            get { return proximaLeitura; }
            set { SetField(ref proximaLeitura, value, "ProximaLeitura"); }
        }

        private string uf;
        public string Uf
        {
            get { return uf; }
            set { SetField(ref uf, value, "Uf"); }
        }

        /// <summary>
        /// The only property UcDTO lacks, so it cannot survive a copy that passes through UcDTO.
        /// </summary>
        private int codigoConsumidor;
        public int CodigoConsumidor
        {
            get { return codigoConsumidor; }
            set { SetField(ref codigoConsumidor, value, "CodigoConsumidor"); }
        }     
    }
}
