/*
 * Fetches billing data for the logged-in Uc: barcode info, bill summaries, bill and bloqueto PDFs,
 * bill and consumption history, the monthly tariff flag and pending debits. The private
 * montaParams helpers read ids from the static VariaveisAmbiente session (Authorization and
 * UCLogada) at call time and build the query string appended to each endpoint path, so that state
 * must be filled before any call. The Exibir methods pick a file path under AppDocumentsDir, call
 * the matching Salvar method to download the bytes and write the file, then open it with
 * Utils().AbrirPDF.
 */
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.IO;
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
    public class FinanceiroController
    {
        
        //GetCodigoBarraFaturaMobile
        private string montaParamsCodigoBarra(int codigoFatura, DebitosTipoFaturaMobile tipo)
        {
            // idAtendWebConf and idAtendWeb both come from AtendWeb.Id, and idUCConf and iduc both
            // come from Uc.CodigoUc, so each of those values is sent under two names. Example:
            // AtendWeb.Id 7, CodigoUc 3, CodigoLogin 5, CodigoConsumidor 9 and codigoFatura 42
            // give
            // "?idatendWebConf=7&iducConf=3&idlogin=5&idatendWeb=7&iduc=3&idconsumidor=9&id=42&tipoFatura="
            // followed by the enum member's name, because tipo is interpolated without a cast.
            int idAtendWebConf, idUCConf, idLogin, idAtendWeb, iduc, idconsumidor;

            idAtendWebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            idUCConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin;
            idAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id;
            iduc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idconsumidor = VariaveisAmbiente.Authorization.CodigoConsumidor;

            return $"?idatendWebConf={idAtendWebConf}" +
                $"&iducConf={idUCConf}" +
                $"&idlogin={idLogin}" +
                $"&idatendWeb={idAtendWeb}" +
                $"&iduc={iduc}" +
                $"&idconsumidor={idconsumidor}" +
                $"&id={codigoFatura}" +
                $"&tipoFatura={tipo}";
        }

        public async Task<CodigoBarraMobileDTO> GetCodigoBarraInfo(int codigoFatura, DebitosTipoFaturaMobile tipo)
        {
            try
            {
                var result = await RequisicaoUtils.GetAsync<CodigoBarraMobileDTO>("UcLogadaMobile/GetCodigoBarraFaturaMobile" + montaParamsCodigoBarra(codigoFatura, tipo), false);
                // The returned DTO's Id is set to the requested codigoFatura, replacing whatever
                // the server sent. A null result from GetAsync would throw here.
                result.Id = codigoFatura;
                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        //GetRecuperarFatura
        private static string montaParamsRecuperaFatura(int codigoFatura)
        {
            // Builds the same query as the barcode helper without tipoFatura. It is static so the
            // static GetRecuperaFatura can call it.
            int idAtendWebConf, idUCConf, idLogin, idAtendWeb, iduc, idconsumidor;

            idAtendWebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            idUCConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin;
            idAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id;
            iduc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idconsumidor = VariaveisAmbiente.Authorization.CodigoConsumidor;

            return $"?idatendWebConf={idAtendWebConf}" +
                $"&iducConf={idUCConf}" +
                $"&idlogin={idLogin}" +
                $"&idatendWeb={idAtendWeb}" +
                $"&iduc={iduc}" +
                $"&idconsumidor={idconsumidor}" +
                $"&id={codigoFatura}";
        }

        public static async Task<FaturaResumidaMobileDTO> GetRecuperaFatura(int codigoFatura)
        {
            try
            {
                var faturaDTO = await RequisicaoUtils.GetAsync<FaturaResumidaAgenciaDTO>("UcLogadaMobile/GetRecuperarFatura" + montaParamsRecuperaFatura(codigoFatura), false);
                // The raw FaturaResumidaAgenciaDTO is converted to the mobile DTO by the IAplicUc
                // resolved from the TinyIoC container, together with
                // VariaveisAmbiente.DadosAmbiente, so an IAplicUc registration must exist before
                // this runs.
                return TinyIoCContainer.Current.Resolve<IAplicUc>().RecuperarFaturaResumida(VariaveisAmbiente.DadosAmbiente, faturaDTO);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        //GetEmiteFaturaMobile
        private static string montaParamsSalvarPDFFatura(int codigoFatura, DebitosTipoFaturaMobile tipoFatura)
        {
            // Unlike the barcode query, the bill id goes under idcodFatura, and tipoFatura is cast
            // to int, so its numeric value is sent rather than its name. Both PDF downloads share
            // this query.
            int idAtendWebConf, idUCConf, idLogin, idAtendWeb, iduc, idconsumidor;

            idAtendWebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            idUCConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin;
            idAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id;
            iduc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idconsumidor = VariaveisAmbiente.Authorization.CodigoConsumidor;

            return $"?idatendWebConf={idAtendWebConf}" +
                $"&iducConf={idUCConf}" +
                $"&idlogin={idLogin}" +
                $"&idatendWeb={idAtendWeb}" +
                $"&iduc={iduc}" +
                $"&idconsumidor={idconsumidor}" +
                $"&idcodFatura={codigoFatura}" +
                $"&tipoFatura={(int)tipoFatura}";
        }

        public async Task<bool> SalvarPDFFatura(int idcodFatura, DebitosTipoFaturaMobile tipoFatura, string diretorio)
        {
            byte[] pdf;
            try
            {
                string param = montaParamsSalvarPDFFatura(idcodFatura, tipoFatura);
                pdf = await RequisicaoUtils.GetByteArrayAsync("HistoricoFaturas/GetEmiteFaturaMobile" + param, false);
                // A null or empty body is rejected before the file is touched, so an existing file
                // at diretorio survives a failed download.
                if (pdf == null || pdf.Length == 0)
                    throw new Exception("PDF inválido ou corrompido.");
                if (File.Exists(diretorio))
                    File.Delete(diretorio);
                File.WriteAllBytes(diretorio, pdf);
                return true;
            }
            catch (Exception e)
            {
                // Every failure, including the invalid-PDF one above, is rethrown as a new
                // Exception whose message is this prefix plus the original message; only the
                // message is carried over.
                throw new Exception("Erro ao salvar PDF.\n" + e.Message);
            }
            finally
            {
                // The finally block runs on both success and failure. It drops the array reference
                // and forces a collection after each download.
                pdf = null;
                GC.Collect();
            }
        }

        
        //GetBarraFaturaPDF
        public async Task<bool> SalvarPDFBloqueto(int idcodFatura, DebitosTipoFaturaMobile tipoFatura, string diretorio)
        {
            // Same flow as SalvarPDFFatura with the same query, but it downloads from
            // GetBarraFaturaPDF.
            byte[] pdf;
            try
            {
                string param = montaParamsSalvarPDFFatura(idcodFatura, tipoFatura);
                pdf = await RequisicaoUtils.GetByteArrayAsync("HistoricoFaturas/GetBarraFaturaPDF" + param, false);
                if (pdf == null || pdf.Length == 0)
                    throw new Exception("PDF inválido ou corrompido.");
                if (File.Exists(diretorio))
                    File.Delete(diretorio);
                File.WriteAllBytes(diretorio, pdf);
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("Erro ao salvar PDF.\n" + e.Message);
            }
            finally
            {
                pdf = null;
                GC.Collect();
            }
        }

        public async Task<bool> ExibirPDFFatura(FaturaResumidaMobileDTO faturaDTO, DebitosTipoFaturaMobile tipoFatura)
        {
            try
            {
                string pathPDF = VariaveisAmbiente.AppDocumentsDir;
                // The file name holds only the due date, so two bills with the same due date
                // overwrite each other; a null Vencimento throws here.
                pathPDF = Path.Combine(pathPDF, $"Fatura_{faturaDTO.Vencimento.Value.ToString("yyyy-MM-dd")}.pdf");
                // faturaDTO.Id is sent as idcodFatura. If saving throws, the exception propagates
                // and AbrirPDF is never reached, so only a freshly written file is opened.
                await SalvarPDFFatura(faturaDTO.Id, tipoFatura, pathPDF);

                new Utils().AbrirPDF(pathPDF);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<bool> ExibirPDFBloqueto(DateTime _vencimento, int _idFatura, DebitosTipoFaturaMobile tipoFatura)
        {
            try
            {
                string pathPDF = VariaveisAmbiente.AppDocumentsDir;
                // The file name follows the same due-date rule as ExibirPDFFatura, with a
                // Bloqueto_ prefix. The due date and bill id arrive as separate arguments, so no
                // FaturaResumidaMobileDTO is needed here.
                pathPDF = Path.Combine(pathPDF, $"Bloqueto_{_vencimento.ToString("yyyy-MM-dd")}.pdf");
                await SalvarPDFBloqueto(_idFatura, tipoFatura, pathPDF);

                new Utils().AbrirPDF(pathPDF);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        //HistoricoFaturas/GetHistoricoFaturasMobile
        private string montaParamsHistorico(int quantAnos)
        {
            // The history query leaves out idlogin and idatendWeb. It takes the consumer from
            // UCLogada.Uc.CodigoConsumidor, whereas the other helpers use
            // Authorization.CodigoConsumidor. quantAnos is passed through unchecked, e.g. 2
            // becomes "&quantAnos=2".
            int idAtendWebConf, idUCConf, iduc, idconsumidor;

            idAtendWebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            idUCConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            iduc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idconsumidor = VariaveisAmbiente.UCLogada.Uc.CodigoConsumidor;

            return $"?idatendWebConf={idAtendWebConf}" +
                $"&iducConf={idUCConf}" +
                $"&iduc={iduc}" +
                $"&idconsumidor={idconsumidor}" +
                $"&quantAnos={quantAnos}";
        }

        public async Task<HistoricoFaturasMobileDTO> GetHistoricoFatura(int quantAnos)
        {
            try
            {
                // All three history methods share the montaParamsHistorico query and differ only
                // in endpoint and result type.
                return await RequisicaoUtils.GetAsync<HistoricoFaturasMobileDTO>("HistoricoFaturas/GetHistoricoFaturasMobile" + montaParamsHistorico(quantAnos), false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<List<HistoricoConsumoAnoDTO>> GetGraficoTodosPorAnos(int quantAnos)
        {
            try
            {
                return await RequisicaoUtils.GetAsync<List<HistoricoConsumoAnoDTO>>("HistoricoConsumo/GetTodosPorAnosMobile" + montaParamsHistorico(quantAnos), false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<List<HistoricoConsumoEvolucaoDTO>> GetGraficoEvolucaoConsumo(int quantAnos)
        {
            try
            {
                return await RequisicaoUtils.GetAsync<List<HistoricoConsumoEvolucaoDTO>>("HistoricoConsumo/GetDadosGraficoEvolucaoConsumo" + montaParamsHistorico(quantAnos), false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //FaturaBase
        public async Task<TipoBandeira> GetBandeiraTarifariaMes()
        {
            try
            {
                // This request sends no query parameters, so it reads no session state.
                return await RequisicaoUtils.GetAsync<TipoBandeira>("FaturaBase/GetBandeiraTarifariaMes", false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        //UcLogadaMobile/GetDebitosPendentesUc
        private string montaParamsUrlGetDebitosPendente()
        {
            // Same four ids as the history query except the consumer, which comes from
            // Authorization.CodigoConsumidor. No bill id or year count is sent.
            int idAtendWebConf, idUCConf, iduc, idconsumidor;

            idAtendWebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            idUCConf = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            iduc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            idconsumidor = VariaveisAmbiente.Authorization.CodigoConsumidor;

            return $"?idatendWebConf={idAtendWebConf}" +
                $"&iducConf={idUCConf}" +
                $"&iduc={iduc}" +
                $"&idconsumidor={idconsumidor}";
        }

        public async Task<List<DebitosUcMobileDTO>> GetDebitosPendente()
        {
            try
            {
                // The protocol request is awaited first and its result discarded. If it throws,
                // the debts request is never sent.
                await new ProtocoloController().GetProtocolo(false);
                return await RequisicaoUtils.GetAsync<List<DebitosUcMobileDTO>>("UcLogadaMobile/GetDebitosPendentesUc" + montaParamsUrlGetDebitosPendente(), false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
