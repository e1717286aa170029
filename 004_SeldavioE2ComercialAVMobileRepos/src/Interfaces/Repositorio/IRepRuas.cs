/*
 * Repository contract for Ruas that adds three reads to IRepositorioBase<Ruas>, each taking a
 * DadosAmbiente first.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepRuas : IRepositorioBase<Ruas>
    {
        Ruas RecuperarPorId(DadosAmbiente amb, int idRua);
        List<Ruas> RecuperarTodos(DadosAmbiente amb, string descricao);
        /// <summary>
        /// Narrows the list by a region code and a bairro code at once, with descricao as a further
        /// string argument.
        /// </summary>
        List<Ruas> RecuperarPorRegiaoEBairro(DadosAmbiente amb, int codigoRegiao, int codigoBairro, string descricao);
    }
}
