/*
 * Application-level contract for Regiao that is disposable. It declares a lookup by id and a list
 * filtered by a descricao string. It also declares SincronizarRegioes, which takes a whole list in
 * one call and has the same signature as in IServRegiao.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicRegiao : IAplicBase<Regiao>, IDisposable
    {
        Regiao RecuperarPorId(DadosAmbiente amb, int idRegiao);
        List<Regiao> RecuperarTodos(DadosAmbiente amb, string descricao);
        void SincronizarRegioes(DadosAmbiente amb, List<Regiao> listaDeRegioes);
    }
}
