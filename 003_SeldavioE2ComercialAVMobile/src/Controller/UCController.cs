/*
 * Manages consumer units (UCs). It stores and clears the code of the last unit used, as a text
 * parameter. It reads and writes unit records through IAplicUc resolved from TinyIoC, converting
 * between entities and models with AutoMapper. It pairs each unit with the login stored under the
 * same code, and posts phone, email, e-mail sending and self-reading requests to the backend.
 * Persistence failures are rethrown as new exceptions with a Portuguese message followed by the
 * original message text.
 */
using System.Collections.Generic;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using AutoMapper;
using System;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using System.Threading.Tasks;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class UCController
    {

        public static string PARAMETER_KEY_ULT_UC = "UltimaUC";

        /// <summary>
        /// Null is stored as an empty string, which BuscaUltimaUCLogada reads back as null; 1234 is
        /// stored as "1234".
        /// </summary>
        public void SetaUltimaUCLogada(int? codigoUC)
        {
            ParameterHandler parametroHandler = new ParameterHandler();
            parametroHandler.WriteParameter(PARAMETER_KEY_ULT_UC, (codigoUC.HasValue? codigoUC.ToString() : ""));
        }

        public int? BuscaUltimaUCLogada()
        {
            ParameterHandler parametroHandler = new ParameterHandler();
            string ult_uc = parametroHandler.ReadParameter(PARAMETER_KEY_ULT_UC);
            if (string.IsNullOrEmpty(ult_uc)) return null;

            // Text that is not a valid integer yields null instead of an exception, so a corrupted
            // parameter acts like "no last unit".
            if (int.TryParse(ult_uc, out int ult_codigoUC)) return ult_codigoUC;
            else return null;
        }
        /// <summary>
        /// This has the same effect as SetaUltimaUCLogada(null).
        /// </summary>
        public void RemoverUltimaUCLogada()
        {
            ParameterHandler parametroHandler = new ParameterHandler();
            parametroHandler.WriteParameter(PARAMETER_KEY_ULT_UC, "");
        }

        public UcModel BuscaDadosUC(int codigoUc)
        {
            return Mapper.Map<Uc, UcModel>(TinyIoCContainer.Current.Resolve<IAplicUc>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, codigoUc));
        }

        public InserirLoginUcDtoModel BuscaDadosUCLogins(int codigoUc)
        {
            var _uc = Mapper.Map<Uc, UcModel>(TinyIoCContainer.Current.Resolve<IAplicUc>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, codigoUc));
            // The login is looked up using the unit code as its id, so a unit and its login share
            // the same key.
            var login = Mapper.Map<Logins, LoginsModel>(TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, codigoUc));

            return new InserirLoginUcDtoModel()
            {
                Uc = _uc,
                Login = login
            };
        }

        public List<InserirLoginUcDtoModel> RecuperarListaLoginUc()
        {
            try
            {
                IAplicUc _aplUC = TinyIoCContainer.Current.Resolve<IAplicUc>();
                IAplicLogins _aplLog = TinyIoCContainer.Current.Resolve<IAplicLogins>();

                List<InserirLoginUcDtoModel> inserirLoginUcDtoModels = new List<InserirLoginUcDtoModel>();

                // Each stored unit costs one extra login lookup by its unit code.
                foreach (Uc item in _aplUC.RecuperarTodos(VariaveisAmbiente.DadosAmbiente))
                {
                    InserirLoginUcDtoModel inserirLoginUcDtoModel = new InserirLoginUcDtoModel()
                    {
                        Uc = Mapper.Map<Uc, UcModel>(item),
                        Login = Mapper.Map<Logins, LoginsModel>(_aplLog.RecuperarPorId(VariaveisAmbiente.DadosAmbiente, item.CodigoUc))
                    };

                    inserirLoginUcDtoModels.Add(inserirLoginUcDtoModel);
                }

                return inserirLoginUcDtoModels;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar UCs cadastradas.\n" + ex.Message);
            }

        }

        /// <summary>
        /// Método que retorna todas as UCs salvas no banco
        /// </summary>
        /// <returns>Retorna lista com as UCS -> List<Uc> </returns>
        public List<Uc> RecuperarUCs()
        {
            return TinyIoCContainer.Current.Resolve<IAplicUc>().RecuperarTodos(VariaveisAmbiente.DadosAmbiente);
        }

        /// <summary>
        /// Método que remove a Uc através do codigo da uc passado na model.
        /// </summary>
        /// <param name="_uc">Uc Model</param>
        public void RemoverUC(UcModel _uc)
        {
            try
            {
                TinyIoCContainer.Current.Resolve<IAplicUc>().Remover(VariaveisAmbiente.DadosAmbiente, Mapper.Map<UcModel, Uc>(_uc));
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao remover UC.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Método que remove a Uc através da chave primaria da Uc.
        /// </summary>
        /// <param name="_idUC">Chave primaria da Uc</param>
        public void RemoverUC(int _idUC)
        {
            try
            {
                IAplicUc _aplicacao = TinyIoCContainer.Current.Resolve<IAplicUc>();
                // The stored entity is fetched first, so Remover receives the persisted record
                // rather than one mapped from a model.
                Uc uc = _aplicacao.RecuperarPorId(VariaveisAmbiente.DadosAmbiente, _idUC);
                _aplicacao.Remover(VariaveisAmbiente.DadosAmbiente, uc);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao remover UC.\n" + ex.Message);
            }
        }

        public DadosCadastraisUcModel BuscaDadosCadastraisUC(int? _codigoUC = null)
        {
            // With no argument, the logged-in unit is used, so calling this without an argument
            // while VariaveisAmbiente.UCLogada is null throws a NullReferenceException.
            int _codConta = _codigoUC.HasValue ? _codigoUC.Value : VariaveisAmbiente.UCLogada.Uc.CodigoUc;

            return Mapper.Map<DadosCadastraisUcDTO, DadosCadastraisUcModel>(TinyIoCContainer.Current.Resolve<IAplicUc>().RecuperarDadosCadastraisPorUc(VariaveisAmbiente.DadosAmbiente, _codConta));
        }

        /// <summary>
        /// Método que insere ou atualiza os dados da Uc.
        /// </summary>
        /// <param name="uc">Objeto da model que será salvo.</param>
        public void SalvarUc(UcModel uc)
        {
            try
            {
                IAplicUc _aplicacao = TinyIoCContainer.Current.Resolve<IAplicUc>();

                // This is an upsert keyed by CodigoUc: a missing record is inserted and an
                // existing one is altered. The model is mapped to an entity in either branch.
                if (_aplicacao.RecuperarPorId(VariaveisAmbiente.DadosAmbiente, uc.CodigoUc) == null)
                {
                    _aplicacao.Inserir(VariaveisAmbiente.DadosAmbiente, Mapper.Map<UcModel, Uc>(uc));
                }
                else
                {
                    _aplicacao.Alterar(VariaveisAmbiente.DadosAmbiente, Mapper.Map<UcModel, Uc>(uc));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao salvar dados da uc.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Método que insere ou atualiza os dados da Uc.
        /// </summary>
        /// <param name="uc">Objeto que será salvo.</param>
        public void SalvarUc(Uc uc)
        {
            try
            {
                IAplicUc _aplicacao = TinyIoCContainer.Current.Resolve<IAplicUc>();

                // The same upsert as the model overload, but the entity is passed on as received,
                // without mapping.
                if (_aplicacao.RecuperarPorId(VariaveisAmbiente.DadosAmbiente, uc.CodigoUc) == null)
                {
                    _aplicacao.Inserir(VariaveisAmbiente.DadosAmbiente, uc);
                }
                else
                {
                    _aplicacao.Alterar(VariaveisAmbiente.DadosAmbiente, uc);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao salvar dados da uc.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Like the other posts below, the response is ignored, and true means only that the
        /// request completed without throwing.
        /// </summary>
        public async Task<bool> AlterarFone(TrocaFone fone)
        {
            try
            {
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, TrocaFone>($"TrocaFone/Post", fone, true);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> TrocarEmail(TrocaEmail email)
        {
            try
            {
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, TrocaEmail>($"TrocaEmail/Post", email, true);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> EnvioEmail(EnvioEmail envio)
        {
            try
            {
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, EnvioEmail>($"EnvioEmail/Post", envio, true);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InformarAutoLeitura(AutoLeitura leitura)
        {
            try
            {
                await RequisicaoUtils.PostAsync<UseHttpResponseMessage, AutoLeitura>($"AutoLeitura/Post", leitura, true);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string montaParamsEnergiaReativa()
        {
            int idAtendwebConf = VariaveisAmbiente.Authorization.AtendWeb.Id;
            // Unlike the history query in SolicitacoesController, a missing logged-in unit sends
            // 0. For example, AtendWeb id 3 with no unit gives
            // "?idatendWebConf=3&iducConf=0&iduc=0".
            int idUcLogada = VariaveisAmbiente.UCLogada != null ? VariaveisAmbiente.UCLogada.Uc.CodigoUc : 0;

            string query = $"?idatendWebConf={idAtendwebConf}&iducConf={idUcLogada}&iduc={idUcLogada}";

            return query;
        }

        public async Task<bool> GetEnergiaReativa()
        {
            try
            {
                // The protocol request is awaited and completes before the check, and its result
                // is not used here.
                await new ProtocoloController().GetProtocolo(false);
                // The result is the server's answer to whether the unit has kvarh readings.
                return await RequisicaoUtils.GetAsync<bool>("UcConsumidor/GetUcPossuiLeituraKvarh" + montaParamsEnergiaReativa(), false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
