/*
 * Holds login and account-selection state as a bindable model, and every property setter goes
 * through SetField from BaseModel. The constructor starts the model with an AtendWebDTO whose Id
 * is 0 and with TipoLogin.Nenhum. IdUC and Digito stay null until they are set.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class Authorization : BaseModel
    {
        private AtendWebDTO atendWeb;
        /// <summary>
        /// IdUC and Digito are nullable, so an unset value is distinct from 0; CodigoConsumidor, by
        /// contrast, defaults to 0.
        /// </summary>
        private int? idUC;
        private int? digito;
        private TipoLogin tipoLogin;
        private string email;
        private string senha;
        private string cpfCNPJ;
        private int codigoConsumidor;
        private bool segundaViaRapida;
        private bool consumidorAnterior;

        public AtendWebDTO AtendWeb
        {
            get => atendWeb;
            set => SetField(ref atendWeb, value);
        }
        public int? IdUC
        {
            get => idUC;
            set => SetField(ref idUC, value);
        }
        public int? Digito
        {
            get => digito;
            set => SetField(ref digito, value);
        }
        public TipoLogin TipoLogin
        {
            get => tipoLogin;
            set => SetField(ref tipoLogin, value);
        }
        public string Email
        {
            get => email;
            set => SetField(ref email, value);
        }
        public string Senha
        {
            get => senha;
            set => SetField(ref senha, value);
        }
        public string CPFCNPJ
        {
            get => cpfCNPJ;
            set => SetField(ref cpfCNPJ, value);
        }
        public int CodigoConsumidor
        {
            get => codigoConsumidor;
            set => SetField(ref codigoConsumidor, value);
        }
        public bool SegundaViaRapida
        {
            get => segundaViaRapida;
            set => SetField(ref segundaViaRapida, value);
        }
        public bool ConsumidorAnterior
        {
            get => consumidorAnterior;
            set => SetField(ref consumidorAnterior, value);
        }

        public Authorization()
        {
            // AtendWeb starts out non-null, so AtendWeb.Id can be read before anything else
            // assigns it.
            this.AtendWeb = new AtendWebDTO() { Id = 0 };
            // Both defaults are set through the properties, so SetField also runs for these
            // values.
            this.TipoLogin = TipoLogin.Nenhum;
        }
    }
}
