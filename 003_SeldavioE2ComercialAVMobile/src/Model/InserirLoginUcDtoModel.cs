/*
 * Pairs a LoginsModel with a UcModel in one bindable object. Replacing either reference goes
 * through SetField here, but a change inside either object goes through that object's own SetField
 * call instead.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;

    public class InserirLoginUcDtoModel : BaseModel
    {
        private LoginsModel login;
        public LoginsModel Login
        {
            get { return login; }
            set { SetField(ref login, value, "Login"); }
        }

        private UcModel uc;
        public UcModel Uc
        {
            get { return uc; }
            set { SetField(ref uc, value, "Uc"); }
        }
    }
}
