/*
 * Repository contract for Bairros that adds three reads to IRepositorioBase<Bairros>, each taking
 * a DadosAmbiente first.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepBairros : IRepositorioBase<Bairros>
    {
        /// <summary>
        /// A Bairros is looked up by a region id together with its own id, unlike the single-key
        /// RecuperarPorId of the other repositories.
        /// </summary>
        Bairros RecuperarPorId(DadosAmbiente amb, int idregiao, int idBairro);
        List<Bairros> RecuperarTodos(DadosAmbiente amb, string descricao);
        List<Bairros> RecuperarPorRegiao(DadosAmbiente amb, int codigoRegiao, string descricao);
    }
}
