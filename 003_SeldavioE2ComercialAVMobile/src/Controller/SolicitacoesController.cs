/*
 * Sends service requests to the backend and fetches the request history of the logged-in unit. The
 * history query is built from the global AtendWeb authorization and VariaveisAmbiente.UCLogada, so
 * both must be set before GetHistoricoSolicitacoes is called.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class SolicitacoesController
    {
        public async Task<bool> FazerSolicitacao(Solicitacoes solicitacoes)
        {
            try
            {
                // The response is discarded; true is returned only when the post completes without
                // throwing.
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, Solicitacoes>($"Solicitacoes/PostNL", solicitacoes, true);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string montaParamsHistoricoSolicitacoes(int quantidade)
        {
            int idAtendwebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            int idUcLogada = VariaveisAmbiente.UCLogada.Uc.CodigoUc;

            int idConsumidor = VariaveisAmbiente.UCLogada.Uc.CodigoConsumidor;

            // AtendWeb id 3, unit 1001, consumer 55 and quantidade 10 give
            // "?idatendWebConf=3&iducConf=1001&iduc=1001&idconsumidor=55&qtdeServicos=10"; the
            // unit code fills both unit parameters.
            string query = $"?idatendWebConf={idAtendwebConf}&iducConf={idUcLogada}&iduc={idUcLogada}&idconsumidor={idConsumidor}&qtdeServicos={quantidade}";

            return query;
        }

        public async Task<List<HistoricoSolicitacoesMobileDTO>> GetHistoricoSolicitacoes(int qtdAtendimentos)
        {
            try
            {
                return await RequisicaoUtils.GetAsync<List<HistoricoSolicitacoesMobileDTO>>("HistoricoSolicitacoes/GetHistoricoSolicitacoesMobile" + montaParamsHistoricoSolicitacoes(qtdAtendimentos), false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
