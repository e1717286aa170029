/*
 * Looks up Bairros for a region through the IAplicBairros service, resolved from TinyIoC on each
 * call, and passes the shared VariaveisAmbiente.DadosAmbiente. The optional descricao is passed
 * through unchanged and is null by default.
 */
using System.Collections.Generic;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class BairroController
    {
        public List<Bairros> RecuperarBairros(int codigoRegiao, string descricao = null)
        {
            return TinyIoCContainer.Current.Resolve<IAplicBairros>().RecuperarPorRegiao(VariaveisAmbiente.DadosAmbiente, codigoRegiao, descricao);
        }

        public Bairros RecuperarPorId(int codigoRegiao, int _id)
        {
            return TinyIoCContainer.Current.Resolve<IAplicBairros>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, codigoRegiao, _id);
        }
    }
}
