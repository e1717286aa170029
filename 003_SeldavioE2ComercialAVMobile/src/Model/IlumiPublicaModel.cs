/*
 * Bindable record of a city name with a responsible person's name and phone, each written through
 * BaseModel.SetField under its own property name. The short using Infra.Model works because the
 * compiler resolves it against the namespaces that enclose this one.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    using Infra.Model;

    public class IlumiPublicaModel : BaseModel
    {
        private string nomeCidade;
        public string NomeCidade
        {
            get { return nomeCidade; }
            set { SetField(ref nomeCidade, value, "NomeCidade"); }
        }

        private string nomeResponsavel;
        public string NomeResponsavel
        {
            get { return nomeResponsavel; }
            set { SetField(ref nomeResponsavel, value, "NomeResponsavel"); }
        }

        private string telefoneResponsavel;
        public string TelefoneResponsavel
        {
            get { return telefoneResponsavel; }
            set { SetField(ref telefoneResponsavel, value, "TelefoneResponsavel"); }
        }
    }
}
