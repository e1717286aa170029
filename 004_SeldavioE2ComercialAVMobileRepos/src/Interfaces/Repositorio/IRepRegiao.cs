/*
 * Adds to IRepositorioBase<Regiao> a lookup by idregiao and a list filtered by a descricao string.
 * SincronizarRegioes is not declared here; it is declared on IServRegiao and IAplicRegiao.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    /// <summary>
    /// Repository contract for regions.
    /// </summary>
    public interface IRepRegiao : IRepositorioBase<Regiao>
    {
        Regiao RecuperarPorId(DadosAmbiente amb, int idregiao);
        List<Regiao> RecuperarTodos(DadosAmbiente amb, string descricao);
    }
}
