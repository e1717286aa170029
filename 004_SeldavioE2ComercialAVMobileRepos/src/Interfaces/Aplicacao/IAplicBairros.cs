/*
 * Extends the generic Bairros contract with a lookup by region and bairro code, listings filtered
 * by description or by region, and a bulk sync that takes a whole list.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicBairros : IAplicBase<Bairros>, IDisposable
    {
        Bairros RecuperarPorId(DadosAmbiente amb, int idRegiao, int idBairro);
        List<Bairros> RecuperarTodos(DadosAmbiente amb, string descricao);
        List<Bairros> RecuperarPorRegiao(DadosAmbiente amb, int codigoRegiao, string descricao);
        void SincronizarBairros(DadosAmbiente amb, List<Bairros> listaDeBairros);
    }
}
