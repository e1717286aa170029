/*
 * Carries a UC code together with the device's platform, token and Dispositivo string for push
 * registration.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class RegistrarUcDTO
    {
        public int CodigoUc { get; set; }

        public SistemaOperacionalUcPush SistemaOperacional { get; set; }

        public string Token { get; set; }

        public string Dispositivo { get; set; }
    }
}
