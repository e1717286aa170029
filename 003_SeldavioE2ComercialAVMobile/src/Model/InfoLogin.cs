/*
 * Bindable login data with a nullable UC, Digito and CodigoConsumidor, so missing input stays
 * null. It also holds CpfCnpj, Senha, Email, Apelido and Avatar as strings, and Avatar mirrors
 * itself into ImageSourceAvatar through the implicit string conversion.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class InfoLogin : BaseModel
    {
        private int? uC;
        public int? UC
        {
            get { return uC; }
            set { SetField(ref uC, value, "UC"); }
        }

        private int? digito;
        public int? Digito
        {
            get { return digito; }
            set { SetField(ref digito, value, "Digito"); }
        }

        private string cpfCnpj;
        public string CpfCnpj
        {
            get { return cpfCnpj; }
            set { SetField(ref cpfCnpj, value, "CpfCnpj"); }
        }

        private string senha;
        public string Senha
        {
            get { return senha; }
            set { SetField(ref senha, value, "Senha"); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetField(ref email, value, "Email"); }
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
                SetField(ref avatar, value, "Avatar");
                // Reads the field that SetField has just written, so these two lines must keep
                // this order.
                ImageSourceAvatar = avatar;
                // The only notification ImageSourceAvatar ever gets, since its own setter calls
                // nothing.
                OnPropertyChanged("ImageSourceAvatar");
            }
        }

        private int? codigoConsumidor;
        public int? CodigoConsumidor
        {
            get { return codigoConsumidor; }
            set { SetField(ref codigoConsumidor, value, "CodigoConsumidor"); }
        }

        /// <summary>
        /// Setting this directly bypasses Avatar, so the avatar text and the image can diverge.
        /// </summary>
        public ImageSource ImageSourceAvatar { get; set; }
    }
}
