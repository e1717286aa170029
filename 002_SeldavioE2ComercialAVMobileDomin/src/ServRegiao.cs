/*
 * Replaces all stored Regiao records of an environment with a supplied list, removing the existing
 * ones before inserting each new item.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Dominio
{
    public class ServRegiao: ServicoBase<Regiao>,IServRegiao
    {
        public ServRegiao(IRepRegiao repRegiao):base(repRegiao)
        {
            
        }


        public void SincronizarRegioes(DadosAmbiente amb, List<Regiao> listaDeRegioes)
        {
            GetRepositorio().RemoverTodos(amb);

            foreach (var regiao in listaDeRegioes)
            {
                // Goes through the service's Inserir rather than the repository, so an override of
                // Inserir would apply to each item. If an insert throws, the loop stops and
                // nothing here undoes the earlier removal.
                Inserir(amb, regiao);
            } 
        }

    }
}
