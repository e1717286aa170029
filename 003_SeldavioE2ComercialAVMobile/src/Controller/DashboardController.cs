/*
 * Fetches the logged UC's dashboard data from the API, awaiting a protocol request through
 * ProtocoloController before the data call.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using System;
using System.Threading.Tasks;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class DashboardController
    {
        /// <summary>
        /// Uses the UC code for both iducConf and iduc and adds the consumer code from
        /// Authorization. For example, id 7, UC 1234 and consumer 55 give
        /// "?idatendWebConf=7&amp;iducConf=1234&amp;iduc=1234&amp;idconsumidor=55". UCLogada and
        /// AtendWeb must be set.
        /// </summary>
        private string montaParamsUrlGetDashboard()
        {
            var idAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id;
            var iducConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            var iduc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            var idconsumidor = VariaveisAmbiente.Authorization.CodigoConsumidor;
            return string.Format("?idatendWebConf={0}&iducConf={1}&iduc={2}&idconsumidor={3}", idAtendWeb, iducConf, iduc, idconsumidor);
        }

        public async Task<DashBoardUcLogadaMobileDTO> GetDashboard()
        {
            try
            {
                await new ProtocoloController().GetProtocolo(false);
                return await RequisicaoUtils.GetAsync<DashBoardUcLogadaMobileDTO>($"UcLogadaMobile/GetDadosUcLogada{montaParamsUrlGetDashboard()}", false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
