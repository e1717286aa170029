/*
 * Keeps the locally stored login records, keyed by consumer unit code, and registers new accounts.
 * Every repository call resolves IAplicLogins from TinyIoC and passes
 * VariaveisAmbiente.DadosAmbiente. SalvarLogin inserts or updates a record and, when push
 * preference is new or changed, syncs push registration through PushController before saving
 * again. EfetuaCadastro validates the form data, then uses
 * VariaveisAmbiente.Authorization.TipoLogin to post either an e-mail account or a UC account; the
 * UC path saves each returned login and UC locally. Most failures are rethrown wrapped in a
 * Portuguese prefix followed by the inner message.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class LoginController
    {
        /// <summary>
        /// Maps the view model to the persisted Logins entity with AutoMapper and delegates to the
        /// entity overload, so both entry points share the upsert and push logic.
        /// </summary>
        public async Task<bool> SalvarLogin(LoginsModel login)
        {
            try
            {
                var loginDb = Mapper.Map<LoginsModel, Logins>(login);

                return await SalvarLogin(loginDb);                    
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upserts by CodigoUc, then syncs push only when needed. Example: stored ReceberPush 0,
        /// incoming 1 gives Alterar, then Registrar, whose result goes into PushConfigurado, then a
        /// second Alterar. Returns true or throws.
        /// </summary>
        public async Task<bool> SalvarLogin(Logins login)
        {
            try
            {
                var aplicLogin = TinyIoCContainer.Current.Resolve<IAplicLogins>();
                // The lookup runs before the write, so loginIncluir keeps the previous state that
                // the push check below compares against.
                var loginIncluir = aplicLogin.RecuperarPorId(VariaveisAmbiente.DadosAmbiente, login.CodigoUc);
                if (loginIncluir == null)
                    aplicLogin.Inserir(VariaveisAmbiente.DadosAmbiente, login);
                else
                    aplicLogin.Alterar(VariaveisAmbiente.DadosAmbiente, login);

                try
                {
                    if (loginIncluir == null ||                        
                        loginIncluir.ReceberPush != login.ReceberPush)
                    {

                        PushController pushController = new PushController();
                        // Only the value 1 means push enabled; any other value cancels the
                        // registration and marks it unconfigured.
                        if (login.ReceberPush == 1)
                        {
                            login.PushConfigurado = await pushController.Registrar(login.CodigoUc);
                        }
                        else
                        {
                            await pushController.CancelarRegistro(login.CodigoUc);
                            login.PushConfigurado = false;
                        }

                        // This second save persists the PushConfigurado just set; the first save
                        // stored the record as it arrived.
                        aplicLogin.Alterar(VariaveisAmbiente.DadosAmbiente, login);
                    }
                }
                catch (Exception err)
                {
                    // This message is wrapped again by the outer catch, so callers see the
                    // save-login prefix, then this one, then the original message.
                    throw new Exception("Não foi possível atualizar os dados no servidor.\n" + err.Message);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao salvar dados do login.\n" + ex.Message);
            }
        }
        public LoginsModel RecuperarLogin(int idUc)
        {
            try
            {                
                return Mapper.Map<Logins, LoginsModel>(TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, idUc));
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar dados do login.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Same lookup as RecuperarLogin but returns the repository entity without mapping.
        /// </summary>
        public Logins RecuperarLoginBase(int idUc)
        {
            try
            {
                return TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, idUc);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar dados do login.\n" + ex.Message);
            }
        }

        public List<Logins>  RecuperarLogins()
        {
            try
            {
                return TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarTodos(VariaveisAmbiente.DadosAmbiente);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar logins.\n" + ex.Message);
            }
                
        }

        /// <summary>
        /// Fixed list of avatar image keys; the first one is also the default that EfetuaCadastroUC
        /// assigns when no avatar is chosen.
        /// </summary>
        public List<string> GetListaAvatares()
        {
            var result = new List<string>();
            result.Add("ImgAvatarResidencia");
            result.Add("ImgAvatarComercio");
            result.Add("ImgAvatarIndustria");
            result.Add("ImgAvatarPraia");
            result.Add("ImgAvartarSitio");

            return result;
        }

        /// <summary>
        /// Maps the view model to the entity before delegating removal to the repository.
        /// </summary>
        public void RemoverLogin(LoginsModel _login)
        {
            try
            {
                TinyIoCContainer.Current.Resolve<IAplicLogins>().Remover(VariaveisAmbiente.DadosAmbiente, Mapper.Map<LoginsModel, Logins>(_login));
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao remover login.\n" + ex.Message);
            }
        }

        public void RemoverLogin(Logins _login)
        {
            try
            {
                TinyIoCContainer.Current.Resolve<IAplicLogins>().Remover(VariaveisAmbiente.DadosAmbiente, _login);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao remover login.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Removes by UC id through ExcluirUc instead of by a full entity.
        /// </summary>
        public void RemoverLoginUC(int _idUc)
        {
            try
            {
                TinyIoCContainer.Current.Resolve<IAplicLogins>().ExcluirUc(VariaveisAmbiente.DadosAmbiente, _idUc);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao remover login.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Throws on the first failing rule, in this order: UC code and digit depending on login
        /// type, name, CPF/CNPJ length, e-mail present, valid and confirmed, password present and
        /// confirmed. E-mail-based login requires neither UC code nor digit.
        /// </summary>
        public void ValidaDadosCadastro(DadosCadastroDTO dadosCadastro)
        {
            //em processo de cadastramento não tem como está logado, então pego o tipo de login da configuração
            var tipoLogin = VariaveisAmbiente.Authorization.TipoLogin;

            if (tipoLogin == TipoLogin.UCDigitoeSenha)
            {
                if (!dadosCadastro.CodigoUc.HasValue)
                    throw new Exception("É obrigatório informar o código da UC.");
                if (!dadosCadastro.Digito.HasValue)
                    throw new Exception("É obrigatório informar o dígito.");

            }
            else if (tipoLogin == TipoLogin.UCeSenha)
            {
                if (!dadosCadastro.CodigoUc.HasValue)
                    throw new Exception("É obrigatório informar o código da UC.");
            }
            if (String.IsNullOrEmpty(dadosCadastro.Nome))
                throw new Exception("É obrigatório informar o nome.");

            // A null or empty document becomes "" so later steps receive a non-null value.
            // TipoPessoa 1 requires 11 characters and any other type 14; for example TipoPessoa 2
            // with an 11-character value fails.
            if (String.IsNullOrEmpty(dadosCadastro.Cnpj))
                dadosCadastro.Cnpj = "";
            else if (dadosCadastro.TipoPessoa == 1)
            {
                //pessoa física
                if (dadosCadastro.Cnpj.Length != 11)
                    throw new Exception("O CPF deve contér 11 caracteres.");
            }
            else
            {
                //pessoa jurídica
                if (dadosCadastro.Cnpj.Length != 14)
                    throw new Exception("O CNPJ deve contér 14 caracteres.");
            }
            if (String.IsNullOrEmpty(dadosCadastro.Email))
                throw new Exception("É obrigatório informar o e-mail.");

            if (!new ValidacoesUtil().ValidarEmail(dadosCadastro.Email))
                throw new Exception("E-mail informado não é válido.");

            // Equals here is case-sensitive, so e-mails differing only in letter case are
            // rejected.
            if (!dadosCadastro.Email.Equals(dadosCadastro.ConfEmail))
                throw new Exception("Os e-mails não conferem.");

            if (String.IsNullOrEmpty(dadosCadastro.Senha))
                throw new Exception("É obrigatório informar a senha.");

            if (!dadosCadastro.Senha.Equals(dadosCadastro.ConfSenha))
                throw new Exception("As senhas não conferem.");
        }

        /// <summary>
        /// Faz a inclusão do login e-mail
        /// </summary>
        /// <param name="dadosCadastro"></param>
        /// <returns></returns>
        private async Task<bool> EfetuaCadastroEmail(DadosCadastroDTO dadosCadastro)
        {
            try
            {                
                // The password is encrypted before sending, and the account starts awaiting
                // confirmation with no last UC. The server response is discarded; success means
                // only that the post did not throw.
                LoginsEmail login = new LoginsEmail
                {
                    UltimaUcLogada = null,
                    Senha = CriptografiaE2.Criptografar(dadosCadastro.Senha),
                    DataHora = DateTime.Now,
                    DataNasctoCadastro = dadosCadastro.Data,
                    CpfCnpj = dadosCadastro.Cnpj,
                    Email = dadosCadastro.Email,
                    Nome = dadosCadastro.Nome,
                    Situacao = SituacaoLoginsEmail.AguardandoConfirmacao
                };

                await RequisicaoUtils.PostAsync<LoginsEmail, LoginsEmail>("LoginsEmail/PostRegistroConta", login, false);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        /// <summary>
        /// Faz a inclusão do login UC
        /// </summary>
        /// <param name="dadosCadastro"></param>
        /// <returns></returns>
        private async Task<bool> EfetuaCadastroUC(DadosCadastroDTO dadosCadastro)
        {
            try
            {                
                // Under UCeSenha the digit is not validated, so a missing digit is sent as 0.
                LoginsModel login = new LoginsModel()
                {
                    CodigoUc = (dadosCadastro.CodigoUc) ?? 0,
                    Digito = (dadosCadastro.Digito) ?? 0,
                    Cnpj = dadosCadastro.Cnpj,
                    Email = dadosCadastro.Email,
                    Nome = dadosCadastro.Nome,
                    Senha = CriptografiaE2.Criptografar(dadosCadastro.Senha)
                };

                // TipoPessoa 1 stores Data as birth date; any other type stores it as registration
                // date.
                if (dadosCadastro.TipoPessoa == 1)
                    login.DataNascto = dadosCadastro.Data;
                else
                    login.DataCadastro = dadosCadastro.Data;


                // The server answers with login/UC pairs; each pair is saved locally below.
                var loginsUcs = await RequisicaoUtils.PostAsync<List<InserirLoginUcDto>, LoginsModel>("Logins/PostRegistroConta", login, false);


                UCController ucController = new UCController();

                foreach (var loginUC in loginsUcs)
                {
                    // Without an Apelido the nickname falls back to the UC code as text; without
                    // an Avatar the first avatar key is used.
                    loginUC.Login.Apelido = (String.IsNullOrEmpty(dadosCadastro.Apelido))?loginUC.Uc.CodigoUc.ToString() :dadosCadastro.Apelido;
                    loginUC.Login.Avatar = (String.IsNullOrEmpty(dadosCadastro.Avatar)) ? "ImgAvatarResidencia" : dadosCadastro.Avatar;

                    // SalvarLogin is awaited before SalvarUc; if it throws, the loop stops and
                    // pairs already saved stay saved.
                    await SalvarLogin(loginUC.Login);
                    ucController.SalvarUc(loginUC.Uc);  
                }
              

                return true;
            }
            catch(Exception r)
            {
                throw r;
            }
        }


        /// <summary>
        /// Faz a inclusão do login
        /// </summary>
        /// <param name="dadosCadastro"></param>
        /// <returns></returns>
        public async Task<bool> EfetuaCadastro(DadosCadastroDTO dadosCadastro)
        {
            try { 
                // Validation runs first so neither endpoint receives invalid data; validation and
                // dispatch both read the same TipoLogin.
                ValidaDadosCadastro(dadosCadastro);

                if (VariaveisAmbiente.Authorization.TipoLogin == TipoLogin.EmailESenha)
                    return await EfetuaCadastroEmail(dadosCadastro);
                else
                    return await EfetuaCadastroUC(dadosCadastro);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// retorna lista de logins do usuario que estão com Receber Push como ativo
        /// </summary>
        /// <returns></returns>
        public List<Logins> GetListaLoginsComPush()
        {
            // Loads every stored login and filters in memory.
            return TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarTodos(VariaveisAmbiente.DadosAmbiente).Where(p => p.ReceberPush == 1).ToList();
        }

        /// <summary>
        /// retorna lista de logins do usuario que estão com Receber Push ativo, porém não estão configurados
        /// </summary>
        /// <returns></returns>
        public List<Logins> GetListaLoginsSemPushConfigurado()
        {
            // Since SalvarLogin stores Registrar's result in PushConfigurado, these are logins
            // with push requested whose registration returned false or was not recorded.
            return TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarTodos(VariaveisAmbiente.DadosAmbiente).Where(p => p.ReceberPush == 1 && !p.PushConfigurado).ToList();
        }
    }
}
