/*
 * Service contract for Ruas that adds SincronizarRuas, which takes the full list of Ruas in one
 * call together with a DadosAmbiente.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico
{
    public interface IServRuas : IServBase<Ruas>
    {
        void SincronizarRuas(DadosAmbiente amb, List<Ruas> listaDeRuas);
    }
}
