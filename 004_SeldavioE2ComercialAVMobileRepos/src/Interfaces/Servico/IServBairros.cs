/*
 * Service contract for Bairros whose only addition to IServBase<Bairros> is SincronizarBairros,
 * which takes a whole list of Bairros in one call.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico
{
    public interface IServBairros : IServBase<Bairros>
    {
        void SincronizarBairros(DadosAmbiente amb, List<Bairros> listaDeBairros);
    }
}
