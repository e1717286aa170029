/*
 * Repository contract for Cidade. It adds a lookup by idcidade and a list filtered by a descricao
 * string to IRepositorioBase<Cidade>, and both take a DadosAmbiente.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepCidade : IRepositorioBase<Cidade>
    {
        Cidade RecuperarPorId(DadosAmbiente amb, int idcidade);
        List<Cidade> RecuperarTodos(DadosAmbiente amb, string descricao);
    }
}
