/*
 * Replaces the stored Bairros records of an environment with a supplied list: every existing
 * record is removed, then each list item is inserted.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Dominio
{
    public class ServBairros: ServicoBase<Bairros>,IServBairros
    {
        public ServBairros(IRepBairros repBairros):base(repBairros)
        {
            
        }

        public void SincronizarBairros(DadosAmbiente amb, List<Bairros> listaDeBairros)
        {
            // Clearing first makes the result a full replacement. Items are written straight
            // through the repository, so an override of the service's Inserir is not applied to
            // them.
            GetRepositorio().RemoverTodos(amb);

            foreach (var bairro in listaDeBairros)
            {
                GetRepositorio().Inserir(amb, bairro);
            }

        }
    }
}
