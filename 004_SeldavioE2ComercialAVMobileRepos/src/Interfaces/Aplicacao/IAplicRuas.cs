/*
 * Application-level contract for Ruas that is disposable. It combines the three reads of IRepRuas
 * with SincronizarRuas from IServRuas.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicRuas : IAplicBase<Ruas>, IDisposable
    {
        Ruas RecuperarPorId(DadosAmbiente amb, int idRua);
        List<Ruas> RecuperarTodos(DadosAmbiente amb, string descricao);
        /// <summary>
        /// Takes a region code and a bairro code together, plus a descricao string, matching how
        /// IRepBairros keys a Bairros by region and id.
        /// </summary>
        List<Ruas> RecuperarPorRegiaoEBairro(DadosAmbiente amb, int codigoRegiao, int codigoBairro, string descricao);
        void SincronizarRuas(DadosAmbiente amb, List<Ruas> listaDeRuas);
    }
}
