/*
 * Replaces all stored Ruas records of an environment with the given list: RemoverTodos clears
 * them, then each item goes through the repository's Inserir.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Dominio
{
    public class ServRuas: ServicoBase<Ruas>,IServRuas
    {
        public ServRuas(IRepRuas repRuas):base(repRuas)
        {
            
        }

        public void SincronizarRuas(DadosAmbiente amb, List<Ruas> listaDeRuas)
        {
            // Removal comes first, so an empty list leaves the environment with no Ruas records,
            // and nothing here restores them if a later insert throws.
            GetRepositorio().RemoverTodos( amb);

            foreach (var rua in listaDeRuas)
            {
                GetRepositorio().Inserir(amb, rua);
            }

        }
    }
}
