/*
 * Carries a device's identifier, operating system and token for registration. An unset
 * SistemaOperacional holds 0, which is undefined.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class InserirEquipamentoDTO
    {
        public string Identificador { get; set; }

        public EnumSistemaOperacional SistemaOperacional { get; set; }

        public string Token { get; set; }
    }
}
