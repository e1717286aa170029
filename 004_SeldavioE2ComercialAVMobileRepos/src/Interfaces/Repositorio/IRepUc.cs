/*
 * Repository contract for Uc. Both lookups are keyed by codigoUc: one returns the Uc entity, and
 * the other returns a DadosCadastraisUcDTO instead.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepUc : IRepositorioBase<Uc>
    {
        Uc RecuperarPorId(DadosAmbiente amb, int codigoUc);
        DadosCadastraisUcDTO RecuperarDadosCadastraisPorUc(DadosAmbiente amb, int codigoUc);
    }
}
