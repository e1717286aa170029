/*
 * Application-layer contract for one entity type: writes and a full read, each taking a
 * DadosAmbiente. Because it is IDisposable, instances can sit in a using block.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao
{
    public interface IAplicBase<TEntidade> : IDisposable where TEntidade : ICrud
    {
        void Inserir(DadosAmbiente amb, TEntidade reg);
        void Alterar(DadosAmbiente amb, TEntidade reg);
        void Remover(DadosAmbiente amb, TEntidade reg);
        void RemoverTodos(DadosAmbiente amb);
        List<TEntidade> RecuperarTodos(DadosAmbiente amb);
    }
}
