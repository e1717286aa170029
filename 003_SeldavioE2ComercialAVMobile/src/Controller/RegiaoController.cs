/*
 * Resolves IAplicRegiao from the TinyIoC container on every call and passes it the shared
 * VariaveisAmbiente.DadosAmbiente, to list regions (optionally filtered by description) or fetch
 * one by id.
 */
using System.Collections.Generic;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class RegiaoController
    {
        public List<Regiao> RecuperarRegioes(string descricao = null)
        {
            return TinyIoCContainer.Current.Resolve<IAplicRegiao>().RecuperarTodos(VariaveisAmbiente.DadosAmbiente, descricao);
        }

        public Regiao RecuperarPorId(int _id)
        {
            return TinyIoCContainer.Current.Resolve<IAplicRegiao>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, _id);
        }
    }
}
