/*
 * Pairs a Logins record with a Uc record so they travel together.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO
{
    public class InserirLoginUcDto
    {
        public Logins Login { get; set; }
        public Uc Uc { get; set; }
    }

}
