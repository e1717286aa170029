/*
 * Fetches the reading calendar for the logged UC from the API, awaiting a protocol request through
 * ProtocoloController before the data call.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class CalendarioController
    {
        /// <summary>
        /// Needs Authorization.AtendWeb and UCLogada to be set. The UC code fills both UC
        /// parameters, so AtendWeb id 7 and UC 1234 give
        /// "?idatendWebConf=7&amp;iducConf=1234&amp;codigoUc=1234".
        /// </summary>
        private string montaParamsUrlCalendario()
        {
            var idAtendWebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            var iducConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            var codigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            return string.Format("?idatendWebConf={0}&iducConf={1}&codigoUc={2}", idAtendWebConf, iducConf, codigoUc);
        }

        public async Task<List<CalendarioLeituraMobileDTO>> GetCalendarioLeitura()
        {
            try
            {
                // A failure in the protocol request ends the method before the calendar request is
                // sent.
                await new ProtocoloController().GetProtocolo(false);
                return await RequisicaoUtils.GetAsync<List<CalendarioLeituraMobileDTO>>($"CalendarioLeitura/GetCalendarioLeituraPorUc{montaParamsUrlCalendario()}", false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
