/*
 * Bindable form data: UC and check digit, Cnpj, e-mail and password each with a confirmation copy,
 * name, date, TipoPessoa, nickname and avatar. Setting Avatar also rebuilds ImageSourceAvatar from
 * the new text and announces that property, so a bound image follows the avatar string.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class DadosCadastroDTO : BaseModel
    {
        /// <summary>
        /// Nullable, so an empty entry stays null instead of becoming 0; Digito behaves the same
        /// way.
        /// </summary>
        private int? codigoUc;
        public int? CodigoUc
        {
            get { return codigoUc; }
            set { SetField(ref codigoUc, value, "CodigoUc"); }
        }

        private int? digito;
        public int? Digito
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

        /// <summary>
        /// Stored independently. Nothing in this class compares it with Email, and ConfSenha is
        /// likewise never compared with Senha.
        /// </summary>
        private string confEmail;
        public string ConfEmail
        {
            get { return confEmail; }
            set { SetField(ref confEmail, value, "ConfEmail"); }
        }

        private string nome;
        public string Nome
        {
            get { return nome; }
            set { SetField(ref nome, value, "Nome"); }
        }

        private DateTime data;
        public DateTime Data
        {
            get { return data; }
            set { SetField(ref data, value, "Data"); }
        }

        private string senha;
        public string Senha
        {
            get { return senha; }
            set { SetField(ref senha, value, "Senha"); }
        }

        private string confSenha;
        public string ConfSenha
        {
            get { return confSenha; }
            set { SetField(ref confSenha, value, "ConfSenha"); }
        }

        /// <summary>
        /// An int that starts at 0; no range is checked here.
        /// </summary>
        private int tipoPessoa;
        public int TipoPessoa
        {
            get { return tipoPessoa; }
            set { SetField(ref tipoPessoa, value, "TipoPessoa"); }
        }

        private string apelido;
        public string Apelido
        {
            get { return apelido; }
            set { SetField(ref apelido, value, "Apelido"); }
        }

        private string avatar;
        public string Avatar
        {
            get { return avatar; }
            set
            {
                // The field must be written first, because the next line reads the field, not
                // value.
                SetField(ref avatar, value, "Avatar");
                // Uses the implicit string-to-ImageSource conversion of Xamarin.Forms, which
                // treats the text as a file path or URI.
                ImageSourceAvatar = avatar;
                // ImageSourceAvatar is an auto-property with no SetField, so this call is its only
                // notification, and it runs even when Avatar did not change.
                OnPropertyChanged("ImageSourceAvatar");

            }
        }

        /// <summary>
        /// Assigning this directly skips Avatar and announces nothing, which leaves the image and
        /// the avatar text out of step.
        /// </summary>
        public  ImageSource ImageSourceAvatar { get; set; }
    }
}
