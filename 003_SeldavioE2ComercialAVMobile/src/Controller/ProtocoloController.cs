/*
 * Obtains the service protocol (AtendWeb) for the session and builds queries that depend on it.
 * GetProtocolo reuses the last locally stored protocol when it is at most 24 hours old; otherwise,
 * or when forced, it requests a new one from the server, stores it through IAplicProtocolo and
 * sets Authorization.AtendWeb. Formatting renders a protocol as "M" plus yearly code, slash, year.
 * The history and detail queries read Authorization.AtendWeb.Id and VariaveisAmbiente.UCLogada, so
 * they rely on GetProtocolo and login having populated them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class ProtocoloController
    {
        /// <summary>
        /// Without authorization or UC id, each parameter interpolates null as empty text, giving
        /// "?uc=&amp;digito=&amp;senha=&amp;cpfCnpj=&amp;email=". Otherwise password, CPF/CNPJ and
        /// e-mail pass through Uri.EscapeDataString so characters such as &amp; or + do not split
        /// the query; uc and digito are inserted unescaped.
        /// </summary>
        private string montaParamsUrlGetProtocolo()
        {
            String result;

            if (VariaveisAmbiente.Authorization == null || !VariaveisAmbiente.Authorization.IdUC.HasValue)
                result = $"?uc={null}&digito={null}&senha={null}&cpfCnpj={null}&email={null}";
            else
            {
                String email = (VariaveisAmbiente.Authorization.Email == null) ? "" : VariaveisAmbiente.Authorization.Email;

                result = $"?uc={VariaveisAmbiente.Authorization.IdUC}&digito={VariaveisAmbiente.Authorization.Digito}" +
                    $"&senha={Uri.EscapeDataString(VariaveisAmbiente.Authorization.Senha ?? "")}&cpfCnpj={Uri.EscapeDataString(VariaveisAmbiente.Authorization.CPFCNPJ ?? "")}&email={Uri.EscapeDataString(email)}";
            }

            return result;
        }

        public async Task<AtendWebDTO> GetProtocolo(bool forcarNovoProtocolo = false)
        {
            try
            {
                if (forcarNovoProtocolo || validaProtocolo())
                {
                    // When forcing, Authorization.AtendWeb must already exist, because its id is
                    // reset on that object.
                    if (forcarNovoProtocolo)
                        VariaveisAmbiente.Authorization.AtendWeb.Id = 0;
                    
                    //foi passando na ordem IdUc, digito e etc, pq no servidor as posições estão iguais a datatable
                    //foi passado desse modo não com mandando objeto AutorizationProc, pq pelo o que vi foi feito várias implementações.
                    var resp = await RequisicaoUtils.GetAsync<AtendWebUcDTO>("AtendWeb/GetNovoAtendMobile" +montaParamsUrlGetProtocolo(), false);

                    // Stored locally before being set on Authorization, so the next
                    // validaProtocolo call finds it with a fresh DataProtocolo.
                    GravaProtocolo(resp.AtendWeb);
                    VariaveisAmbiente.Authorization.AtendWeb = resp.AtendWeb;

                    return resp.AtendWeb;
                }
                else
                {
                    // Reuses the local record and republishes it on Authorization so later queries
                    // use its id.
                    AtendWebDTO protocolo = GetUltimoProtocolo();
                    VariaveisAmbiente.Authorization.AtendWeb = protocolo;

                    return protocolo;


                }
               


            }
            catch (Exception ex)
            {
                // Shows an alert and still rethrows, so callers must handle the exception too.
                AlertUtils.Alert("erro " + ex.Message, "ATENÇÃO");
                throw ex;
            }
        }

        /// <summary>
        /// Returns true when a new protocol is needed. Example: stored 25 hours ago gives
        /// TotalHours 25 &gt; 24, so a new request; exactly 24 hours is reused.
        /// </summary>
        private bool validaProtocolo()
        {
            try
            {
                AtendWebDTO protocolo = GetUltimoProtocolo();
                if (protocolo == null)
                {
                    return true;
                }

                if ((DateTime.Now - protocolo.DataProtocolo).TotalHours > 24)
                { 
                    return true;
                }
                return false;
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Faz a formatação do protocolo no padrão "numero/ano", com prefixo de Mobile "M"
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public String GetProtocoloFormatado(AtendWebDTO dto)
        {
            if (dto == null)
                return "";

            // Example: CodigoAtendWebAnual 15 gives "M15/" followed by Ano.
            return $"M{dto.CodigoAtendWebAnual}/{dto.Ano}";
        }

        /// <summary>
        /// faz a formatação do protocolo atual em authorization
        /// </summary>
        /// <returns></returns>
        public String GetProtocoloFormatado()
        {
            return GetProtocoloFormatado(VariaveisAmbiente.Authorization.AtendWeb); 
        }


        private void GravaProtocolo(AtendWebDTO dto)
        {
            try
            {
                // DataProtocolo is the local save time, not a server value, and the origin is
                // always Mobile.
                Protocolo protocoloDB = new Protocolo()
                {
                    Id = dto.Id,
                    CodigoAtendWebAnual = dto.CodigoAtendWebAnual,
                    Ano = dto.Ano,
                    DataProtocolo = DateTime.Now,
                    OrigemAtendimento = (int)OrigemAtendimento.Mobile
                };

                TinyIoCContainer.Current.Resolve<IAplicProtocolo>().Inserir(VariaveisAmbiente.DadosAmbiente, protocoloDB);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public AtendWebDTO GetUltimoProtocolo()
        {
            try
            {
                // Only the most recent stored protocol is considered.
                Protocolo protocolo = TinyIoCContainer.Current.Resolve<IAplicProtocolo>().RecuperarUltimoProtocolo(VariaveisAmbiente.DadosAmbiente);

                if (protocolo == null)
                    return null;

                return new AtendWebDTO()
                {
                    Id = protocolo.Id,
                    Ano = protocolo.Ano,
                    CodigoAtendWebAnual = protocolo.CodigoAtendWebAnual,                    
                    OrigemAtendimento = (OrigemAtendimento)protocolo.OrigemAtendimento,
                    DataProtocolo = protocolo.DataProtocolo
                };
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar protocolo.\n" + ex.Message);
            }
        }

        private String montaParamsHistoricoAtendimento(int quantidade)
        {
            string result;
            // The null-conditional chain yields null when Authorization or AtendWeb is missing,
            // which interpolates as an empty id.
            string idAtend = VariaveisAmbiente.Authorization?.AtendWeb?.Id.ToString();

            if (VariaveisAmbiente.Authorization == null || !VariaveisAmbiente.Authorization.IdUC.HasValue)
                result = $"?idatendWebConf={idAtend}&iducConf={null}&iduc={null}&idconsumidor={null}&qtdeAtendimento={quantidade}";
            else
            {
                // Requires UCLogada once Authorization has a UC id; the same UC code is sent as
                // both iducConf and iduc.
                var ucLogada = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
                var consumidorUcLogada = VariaveisAmbiente.UCLogada.Uc.CodigoConsumidor;

                result = $"?idatendWebConf={idAtend}&iducConf={ucLogada}&iduc={ucLogada}&idconsumidor={consumidorUcLogada}&qtdeAtendimento={quantidade}";
            }

            return result;
        }

        public async Task<List<HistoricoAtendimentoWebMobileDTO>> GetHistoricoAtendimento(int qtdAtendimentos)
        {
            try
            {
                // qtdAtendimentos is passed to the server as qtdeAtendimento.
                return await RequisicaoUtils.GetAsync<List<HistoricoAtendimentoWebMobileDTO>>("HistoricoAtendWeb/GetTodosAtendimentoMobile" + montaParamsHistoricoAtendimento(qtdAtendimentos), false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the history query there are no null checks: Authorization.AtendWeb and UCLogada
        /// must both be set.
        /// </summary>
        private string montaParamsProtocoloMobile(int idprotocolo)
        {
            var idAtend = VariaveisAmbiente.Authorization.AtendWeb.Id;
            var ucLogada = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
            var consumidorUcLogada = VariaveisAmbiente.UCLogada.Uc.CodigoConsumidor;

            return $"?idatendWebConf={idAtend}&iducConf={ucLogada}&iduc={ucLogada}&idconsumidor={consumidorUcLogada}&idprotocolo={idprotocolo}";
            
        }
        public async Task<List<ProtocoloWebMobileDTO>> GetDadosProtocoloWebMobile(int idprotocolo)
        {
            try
            {
                return await RequisicaoUtils.GetAsync<List<ProtocoloWebMobileDTO>>("ProtocoloWeb/GetDadosProtocoloWebMobile" + montaParamsProtocoloMobile(idprotocolo), false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
