/*
 * Reuses every field of InserirEquipamentoDTO unchanged, adding nothing, for token removal.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class RemoverTokenEquipamentoDTO : InserirEquipamentoDTO
    {
    }
}
