/*
 * Repository contract for Protocolo. It adds a lookup by codigoProtocolo and
 * RecuperarUltimoProtocolo, which needs only the DadosAmbiente, to IRepositorioBase<Protocolo>.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepProtocolo : IRepositorioBase<Protocolo>
    {
        Protocolo RecuperarPorId(DadosAmbiente amb, int codigoProtocolo);
        Protocolo RecuperarUltimoProtocolo(DadosAmbiente amb);
    }
}
