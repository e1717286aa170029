/*
 * Service contract for Regiao that adds SincronizarRegioes to IServBase<Regiao>. IAplicRegiao
 * declares the same signature.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico
{
    public interface IServRegiao : IServBase<Regiao>
    {
        void SincronizarRegioes(DadosAmbiente amb, List<Regiao> listaDeRegioes);
    }
}
