/*
 * Persistence contract per entity: single-record insert, update and delete, plus reading or
 * deleting every stored record, each taking a DadosAmbiente.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio
{
    public interface IRepositorioBase<TEntidade> where TEntidade : ICrud
    {
        void Inserir(DadosAmbiente amb, TEntidade obj);
        void Alterar(DadosAmbiente amb, TEntidade obj);
        void Remover(DadosAmbiente amb, TEntidade obj);
        List<TEntidade> RecuperarTodos(DadosAmbiente amb);
        void RemoverTodos(DadosAmbiente amb);        
    }
}
