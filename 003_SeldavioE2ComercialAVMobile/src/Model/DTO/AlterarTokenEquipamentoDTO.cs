/*
 * Adds TokenAntigo, the old token string, to everything inherited from InserirEquipamentoDTO.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class AlterarTokenEquipamentoDTO : InserirEquipamentoDTO
    {
        public string TokenAntigo { get; set; }
    }

}
