/*
 * Bindable login record in which every property stores through BaseModel.SetField under its own
 * name. Unlike InfoLogin and DadosCadastroDTO, its codes are plain ints, and its Avatar is only a
 * string with no ImageSource derived from it.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class LoginsModel : BaseModel
    {
        private int codigoUc;
        public int CodigoUc
        {
            get { return codigoUc; }
            set { SetField(ref codigoUc, value, "CodigoUc"); }
        }

        /// <summary>
        /// An int rather than a bool; it starts at 0 and accepts any value.
        /// </summary>
        private int receberPush;
        public int ReceberPush
        {
            get { return receberPush; }
            set { SetField(ref receberPush, value, "ReceberPush"); }
        }

        private string avatar;
        public string Avatar
        {
            get { return avatar; }
            // Only the text is stored here; no image source is refreshed.
            set { SetField(ref avatar, value, "Avatar"); }
        }

        private string apelido;
        public string Apelido
        {
            get { return apelido; }
            set { SetField(ref apelido, value, "Apelido"); }
        }

        /// <summary>
        /// Non-nullable, so a missing digit reads 0, whereas InfoLogin.Digito would be null.
        /// </summary>
        private int digito;
        public int Digito
        {
            get { return digito; }
            set { SetField(ref digito, value, "Digito"); }
        }

        private string cnpj;
        public string Cnpj
        {
            get { return cnpj; }
            set { SetField(ref cnpj, value, "Cnpj"); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetField(ref email, value, "Email"); }
        }

        private string nome;
        public string Nome
        {
            get { return nome; }
            set { SetField(ref nome, value, "Nome"); }
        }

        /// <summary>
        /// Both dates are DateTime values and read DateTime.MinValue until assigned.
        /// </summary>
        private DateTime dataNascto;
        public DateTime DataNascto
        {
            get { return dataNascto; }
            set { SetField(ref dataNascto, value, "DataNascto"); }
        }

        private DateTime dataCadastro;
        public DateTime DataCadastro
        {
            get { return dataCadastro; }
            set { SetField(ref dataCadastro, value, "DataCadastro"); }
        }

        private string senha;
        public string Senha
        {
            get { return senha; }
            set { SetField(ref senha, value, "Senha"); }
        }

        /// <summary>
        /// Zero until assigned, and nothing here ties it to CodigoUc.
        /// </summary>
        private int codigoLogin;
        public int CodigoLogin
        {
            get { return codigoLogin; }
            set { SetField(ref codigoLogin, value, "CodigoLogin"); }
        }
    }
}
