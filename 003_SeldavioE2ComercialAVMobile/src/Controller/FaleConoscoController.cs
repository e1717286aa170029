/*
 * Sends the four kinds of contact message (Duvidas, Elogios, Sugestoes, Reclamacoes) to the
 * server. Each method posts its model object unchanged to its own "<Kind>/Post" endpoint, passing
 * true as the third argument, where the other controllers pass false. Each method returns true
 * once the post completes, and any exception from PostAsync reaches the caller.
 */
using System;
using System.Threading.Tasks;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;

using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class FaleConoscoController
    {
        public async Task<bool> EnviarDuvida(Duvidas duvida)
        {
            try
            {
                // The UseHttpResponseMessage result is not inspected, so true means only that
                // PostAsync did not throw.
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, Duvidas>("Duvidas/Post", duvida, true);
                return true;
            }
            catch (Exception e)
            {
                // Failures are rethrown rather than turned into false, so no method in this class
                // ever returns false.
                throw e;
            }
        }

        public async Task<bool> EnviarElogio(Elogios elogios)
        {
            try
            {
                // Same pattern as EnviarDuvida, with the Elogios endpoint.
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, Elogios>("Elogios/Post", elogios, true);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<bool> EnviarSugestao(Sugestoes sugestoes)
        {
            try
            {
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, Sugestoes>("Sugestoes/Post", sugestoes, true);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<bool> EnviarReclamacao(Reclamacoes reclamacao)
        {
            try
            {
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, Reclamacoes>("Reclamacoes/Post", reclamacao, true);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
