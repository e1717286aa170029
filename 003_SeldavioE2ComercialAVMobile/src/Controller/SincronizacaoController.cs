/*
 * Decides whether cached registration data must be downloaded again, and performs that download.
 * ValidaParaSincronizar compares two stored parameters, the last sync date and the app version,
 * against today and the running version. SincronizaDadosCadastrais runs the downloads only when
 * that check returns true: regions, then neighbourhoods, then company data. It then loads the
 * company data, registers push for unconfigured logins, and writes both parameters last. A failure
 * at any step therefore leaves the parameters unchanged, and the next call repeats the whole
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyIoC;
using System.Globalization;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class SincronizacaoController
    {

        /// <summary>
        /// The date is stored as text in VariaveisAmbiente.SIMPLE_DATE_FORMAT; an empty value means
        /// no completed sync.
        /// </summary>
        public static string PARAMETER_KEY_DATA_SINC = "DataSinc";
        public static string PARAMETER_KEY_VERSAO_SISTEMA = "VersaoSistema";

        public bool ValidaParaSincronizar()
        {
            ParameterHandler parametroHandler = new ParameterHandler();
            //busca data de sincronização
            string dataSincronizacao = parametroHandler.ReadParameter(PARAMETER_KEY_DATA_SINC);

            // A missing date, on first run or after a bad value was blanked, always forces a sync.
            if (string.IsNullOrEmpty(dataSincronizacao)) return true;

            if (!DateTime.TryParseExact(dataSincronizacao, VariaveisAmbiente.SIMPLE_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime novaDataSinc))
            {
                // An unparsable date is blanked, so later reads fall into the empty case instead
                // of failing to parse again.
                parametroHandler.WriteParameter(PARAMETER_KEY_DATA_SINC, "");
                return true;
            }

            // valida data => 60 dias
            if ((DateTime.Now.Date - novaDataSinc).TotalDays > 60) return true;

            // valida versao do app
            if (parametroHandler.ReadParameter(PARAMETER_KEY_VERSAO_SISTEMA) != VariaveisTheme.AppVersao) return true;
        
            return false;
        }

        /// <summary>
        /// Método que realiza a sincronização dos dados que podem ser sincronizáveis na primeira utilização do APP
        /// Dados que já tinham na versão da Web.
        /// </summary>
        public async Task<bool> SincronizaDadosCadastrais()
        {
            try
            {
                // The network is checked before the date and version checks, so being offline
                // throws even when no sync is due.
                if (!RequisicaoUtils.IsNetworkAvailable())
                    throw new Exception("Não é possível sincronizar os dados cadastrais, por esse motivo a aplicação será finalizada.\nVerifique sua conexão com a internet.");

                try
                {
                    // True is returned both when no sync is due and when a full sync succeeds, so
                    // callers cannot tell the two apart.
                    if (!ValidaParaSincronizar()) return true;
              
                    // Each step wraps its own failure in an exception with a step-specific
                    // message, which stops all later steps.
                    await SincronizaRegiao();
                    await SincronizaBairro();
                    await SincronizaEmpresas();

                    EmpresaController empresaController = new EmpresaController();
                    empresaController.CarregaDadosEmpresa();

                    // Only logins not yet configured are registered. A missing device token leaves
                    // them unconfigured instead of failing the sync.
                    await new PushController().RegistrarTodos();

                    ParameterHandler parametroHandler = new ParameterHandler();
                    // Today's date is written only after every step above has succeeded; it is the
                    // value that ValidaParaSincronizar later parses.
                    parametroHandler.WriteParameter(PARAMETER_KEY_DATA_SINC, DateTime.Now.Date.ToString(VariaveisAmbiente.SIMPLE_DATE_FORMAT));

                    parametroHandler.WriteParameter(PARAMETER_KEY_VERSAO_SISTEMA, VariaveisTheme.AppVersao);

                    return true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private async Task<bool> SincronizaRegiao()
        {
            try
            {
                List<Regiao> regioes = await RequisicaoUtils.GetAsync<List<Regiao>>("Regioes/GetTodosMobile", true);
                var aplicacao = TinyIoCContainer.Current.Resolve<IAplicRegiao>();
                aplicacao.SincronizarRegioes(VariaveisAmbiente.DadosAmbiente, regioes);
                return true;
            }
            catch (Exception ex)
            {
                // Only the original message text is carried into the new exception; the original
                // exception object is not attached.
                throw new Exception("Não foi possível sincronizar as regiões.\nA aplicação será finalizada.\n" + ex.Message);
            }
        }

        private async Task<bool> SincronizaBairro()
        {
            try
            {
                List<Bairros> bairros = await RequisicaoUtils.GetAsync<List<Bairros>>("Bairros/GetTodosMobile", true);
                var aplicacao = TinyIoCContainer.Current.Resolve<IAplicBairros>();
                aplicacao.SincronizarBairros(VariaveisAmbiente.DadosAmbiente, bairros);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Não foi possível sincronizar os bairros.\nA aplicação será finalizada.\n" + ex.Message);
            }
        }

        private async Task<bool> SincronizaEmpresas()
        {
            try
            {
                Empresas retorno = await RequisicaoUtils.GetAsync<Empresas>("Empresas/GetSincronismoMobile", true);
                var aplicacao = TinyIoCContainer.Current.Resolve<IAplicEmpresas>();
                // Stored company data is replaced rather than merged. When a record exists,
                // Remover is called with the downloaded object before Inserir stores that same
                // object.
                if (aplicacao.RecuperarDadosEmpresa(VariaveisAmbiente.DadosAmbiente) != null)
                    aplicacao.Remover(VariaveisAmbiente.DadosAmbiente, retorno);

                aplicacao.Inserir(VariaveisAmbiente.DadosAmbiente, retorno);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Não foi possível sincronizar os dados da empresa.\nA aplicação será finalizada.\n" + ex.Message);
            }
        }
    }
}
