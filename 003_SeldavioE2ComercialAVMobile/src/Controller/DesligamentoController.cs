/*
 * Queries the API for scheduled power cuts and for whether the logged UC is currently without
 * power. Each public method awaits a protocol request through ProtocoloController before its data
 * call. Each builds its query from Authorization.AtendWeb and the logged UC, using 0 for the UC
 * code when no UC is logged.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyIoC;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class DesligamentoController
    {
        /// <summary>
        /// The municipality, neighbourhood and street filters are always null and format as empty
        /// values. With AtendWeb id 7, UC 1234 and somenteEstaUC true, the query is
        /// "?idatendWebConf=7&amp;iducConf=1234&amp;somenteDesligUc=True&amp;codigoUc=1234&amp;codigoMunicipio=&amp;codigoBairro=&amp;nomeRua=".
        /// </summary>
        private string montaParamsDesligamentos(bool somenteEstaUC)
        {
            var idAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id;
            var iduc = VariaveisAmbiente.UCLogada != null ? VariaveisAmbiente.UCLogada.Uc.CodigoUc : 0;
            var codigoUC = VariaveisAmbiente.UCLogada != null ? VariaveisAmbiente.UCLogada.Uc.CodigoUc : 0;
            int? codigoMunicipio = null;
            int? codigoBairro = null;
            string nomeRua = null;
            return string.Format("?idatendWebConf={0}&iducConf={1}&somenteDesligUc={2}&codigoUc={3}&codigoMunicipio={4}&codigoBairro={5}&nomeRua={6}",
                idAtendWeb, iduc, somenteEstaUC, codigoUC, codigoMunicipio, codigoBairro, nomeRua);
        }

        public async Task<List<DesligProgramadoMobileDTO>> GetDesligamentosProg(bool somenteEstaUC)
        {
            try
            {
                await new ProtocoloController().GetProtocolo(false);
                // The server answers with agency DTOs. IAplicUc.ProcessarDesligProgramadoMobile,
                // given DadosAmbiente, turns them into the mobile DTO list returned to the caller.
                var desligProg = await RequisicaoUtils.GetAsync<List<DesligProgramadoAgenciaDTO>>($"DesligamentosProgramados/GetDesligProgramadoMobile{montaParamsDesligamentos(somenteEstaUC)}", false);
                return TinyIoCContainer.Current.Resolve<IAplicUc>().ProcessarDesligProgramadoMobile(VariaveisAmbiente.DadosAmbiente, desligProg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string montaParamsJaEstaSemEnergia()
        {
            var idAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id;
            var iduc = VariaveisAmbiente.UCLogada != null ? VariaveisAmbiente.UCLogada.Uc.CodigoUc : 0;
            // The UC code fills both iducConf and iduc; with no logged UC, both are 0.
            return string.Format("?idatendWebConf={0}&iducConf={1}&iduc={2}",
                idAtendWeb, iduc, iduc);
        }

        public async Task<UcSemEnergiaDTO> GetUcSemEnergia()
        {
            try
            {
                await new ProtocoloController().GetProtocolo(false);
                return await RequisicaoUtils.GetAsync<UcSemEnergiaDTO>($"UcLogadaMobile/GetVerificarSeUcEstaSemEnergia{montaParamsJaEstaSemEnergia()}", false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
