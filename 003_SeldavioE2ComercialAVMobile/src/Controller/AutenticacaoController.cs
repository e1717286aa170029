/*
 * Handles customer login against the remote API and keeps the result both in local storage and in
 * the shared VariaveisAmbiente.Authorization. The login type comes from the server through
 * BuscaTipoLogin. It decides which fields ValidaInformacoesLogin requires and how
 * ExecutaAutenticacao names the saved logins, so it has to be loaded before those run.
 * ExecutaAutenticacao stores each returned login and UC locally, then fills Authorization through
 * AtualizaDadosAutenticacao, which can also rebuild it from a stored UC. Login state itself is
 * held in two "S"/"N" parameters kept through ParameterHandler.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TinyIoC;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class AutenticacaoController
    {
        /// <summary>
        /// Parameter key whose value "S" marks a logged-in user. ExecutaAutenticacao and
        /// ApplicationController write "S", and Logout writes "N".
        /// </summary>
        public static string PARAMETER_KEY_USU_LOGADO = "UsuarioLogado";
        /// <summary>
        /// Key for the "S"/"N" setting written by ExigeFazerLogin and read by IsExigeFazerLogin.
        /// </summary>
        public static string PARAMETER_KEY_EXIGE_LOGIN = "ExigirLogin";

        /// <summary>
        /// Asks the server for the configured login type, casts the integer answer to TipoLogin and
        /// stores it in Authorization. It returns true on success; otherwise the request's
        /// exception propagates to the caller.
        /// </summary>
        public async Task<bool> BuscaTipoLogin()
        {

            try
            {
                var resposta = await RequisicaoUtils.GetAsync<int>("Logins/GetTipoLogin", false);
                VariaveisAmbiente.Authorization.TipoLogin = (TipoLogin)resposta;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Checks only the fields the current TipoLogin needs, in a fixed order, and throws on the
        /// first missing one, so the message names a single field. For example, UCeDigito with
        /// neither UC nor digit reports only the UC. A login type with no case here passes with no
        /// check. UC and digit are nullable, so 0 counts as filled, while strings must be non-null
        /// and non-empty.
        /// </summary>
        public void ValidaInformacoesLogin(InfoLogin loginDto)
        {
            var tipoLogin = VariaveisAmbiente.Authorization.TipoLogin;
            
            switch (tipoLogin)
            {
                case TipoLogin.UC:
                    if (!loginDto.UC.HasValue)
                    {
                        throw new Exception("É necessário informar a UC.");
                    }
                    break;
                case TipoLogin.UCeDigito:
                    if (!loginDto.UC.HasValue)
                    {
                        throw new Exception("É necessário informar a UC.");
                    }
                    if (!loginDto.Digito.HasValue)
                    {
                        throw new Exception("É necessário informar o dígito.");
                    }
                    break;
                case TipoLogin.UCeSenha:
                    if (!loginDto.UC.HasValue)
                    {
                        throw new Exception("É necessário informar a UC.");
                    }
                    if (string.IsNullOrEmpty(loginDto.Senha))
                    {
                        throw new Exception("É necessário informar a senha.");
                    }
                    break;
                case TipoLogin.UCDigitoeSenha:
                    if (!loginDto.UC.HasValue)
                    {
                        throw new Exception("É necessário informar a UC.");
                    }
                    if (!loginDto.Digito.HasValue)
                    {
                        throw new Exception("É necessário informar o dígito.");
                    }
                    if (string.IsNullOrEmpty(loginDto.Senha))
                    {
                        throw new Exception("É necessário informar a senha.");
                    }
                    break;
                case TipoLogin.UCDigitoeCPFCNPJ:
                    if (!loginDto.UC.HasValue)
                    {
                        throw new Exception("É necessário informar a UC.");
                    }
                    if (!loginDto.Digito.HasValue)
                    {
                        throw new Exception("É necessário informar o dígito.");
                    }
                    if (string.IsNullOrEmpty(loginDto.CpfCnpj))
                    {
                        throw new Exception("É necessário informar o CPF/CNPJ.");
                    }
                    break;
                case TipoLogin.UCeCPFCNPJ:
                    if (!loginDto.UC.HasValue)
                    {
                        throw new Exception("É necessário informar a UC.");
                    }
                    if (string.IsNullOrEmpty(loginDto.CpfCnpj))
                    {
                        throw new Exception("É necessário informar o CPF/CNPJ.");
                    }
                    break;
                case TipoLogin.EmailESenha:
                    if (string.IsNullOrEmpty(loginDto.Email))
                    {
                        throw new Exception("É necessário informar o e-mail.");
                    }
                    // The format check runs after the emptiness test, so an empty address reports
                    // that it must be informed rather than that it is invalid.
                    if (!new ValidacoesUtil().ValidarEmail(loginDto.Email))
                    {
                        throw new Exception("E-mail informado não é válido.");
                    }
                    if (string.IsNullOrEmpty(loginDto.Senha))
                    {
                        throw new Exception("É necessário informar a senha.");
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the query string for the validation call with all five fields every time. A null
        /// UC or digit formats as empty text, and the text fields are percent-escaped with null
        /// treated as empty. For example, UC 123, digit 4, password "a b" and no CPF/CNPJ or e-mail
        /// give "?uc=123&amp;digito=4&amp;senha=a%20b&amp;cpfCnpj=&amp;email=".
        /// </summary>
        private string MontaParametrosUrlLogin(InfoLogin loginDto)
        {
            var url = string.Format("?uc={0}&digito={1}&senha={2}&cpfCnpj={3}&email={4}",
                loginDto.UC,
                loginDto.Digito,
                Uri.EscapeDataString(loginDto.Senha ?? ""),
                Uri.EscapeDataString(loginDto.CpfCnpj ?? ""),
                Uri.EscapeDataString(loginDto.Email ?? ""))
                ;
            return url;
        }

        /// <summary>
        /// Validates the credentials on the server, which returns one entry per UC reachable with
        /// them; an empty list is rejected with an error. Each entry's login and UC are saved
        /// locally. The first entry, reread from local storage, is returned mapped to
        /// InserirLoginUcDtoModel, so AutoMapper mappings must already be registered.
        /// </summary>
        public async Task<InserirLoginUcDtoModel> ExecutaAutenticacao(InfoLogin loginDto)
        {
            try
            {
                var listaUcLogin = await RequisicaoUtils.GetAsync<System.Collections.Generic.List<InserirLoginUcDto>>($"Logins/GetValidaLoginMobile{MontaParametrosUrlLogin(loginDto)}", false);
                if (listaUcLogin.Count == 0)
                {
                    throw new Exception("Nenhuma UC para este login.");
                }

                var ucController = new UCController();
                var loginController = new LoginController();
                foreach (var loginUc in listaUcLogin)
                {
                    // For UC-based logins, the user's chosen avatar is applied and the nickname
                    // falls back to the UC code when blank, so UC 123 with no nickname gets "123".
                    // E-mail logins get the fixed residence avatar and the UC code as nickname.
                    if (VariaveisAmbiente.Authorization.TipoLogin != TipoLogin.EmailESenha)
                    {
                        loginUc.Login.Avatar = loginDto.Avatar;
                        loginUc.Login.Apelido = string.IsNullOrEmpty(loginDto.Apelido) ? loginUc.Login.CodigoUc.ToString() : loginDto.Apelido;
                    }
                    else
                    {
                        loginUc.Login.Avatar = "ImgAvatarResidencia";
                        loginUc.Login.Apelido = loginUc.Login.CodigoUc.ToString();
                    }
                    var loginSalvo = loginController.RecuperarLogin(loginUc.Login.CodigoUc);
                    // A login not yet stored is saved with ReceberPush = 1 and the new avatar and
                    // nickname. An existing login keeps its stored fields and only takes the
                    // server's CodigoLogin, so local settings survive a new login.
                    if (loginSalvo == null)
                    {
                        loginUc.Login.ReceberPush = 1;
                        await loginController.SalvarLogin(loginUc.Login);
                    }
                    else
                    {
                        loginSalvo.CodigoLogin = loginUc.Login.CodigoLogin;
                        await loginController.SalvarLogin(loginSalvo);
                    }
                    ucController.SalvarUc(loginUc.Uc);
                }

                var loginUcBase = listaUcLogin.First();
                // Replaces the first entry's login with the locally stored version, so the
                // returned model reflects what SalvarLogin kept rather than the raw server data.
                loginUcBase.Login = AutoMapper.Mapper.Map<LoginsModel, Logins>(loginController.RecuperarLogin(loginUcBase.Login.CodigoUc));

                // Only UC-based logins set a last UC and fill Authorization here. The digit and
                // consumer code are copied from the first entry into loginDto beforehand, because
                // AtualizaDadosAutenticacao reads CodigoConsumidor.Value from it.
                if (VariaveisAmbiente.Authorization.TipoLogin != TipoLogin.EmailESenha)
                {
                    ucController.SetaUltimaUCLogada(loginUcBase.Uc.CodigoUc);

                    loginDto.Digito = loginUcBase.Login.Digito;
                    loginDto.CodigoConsumidor = loginUcBase.Uc.CodigoConsumidor;
                    await AtualizaDadosAutenticacao(loginDto);
                }

                // Written for every login type, and only after all saves have succeeded.
                new ParameterHandler().WriteParameter(PARAMETER_KEY_USU_LOGADO, "S");
                return AutoMapper.Mapper.Map<InserirLoginUcDto, InserirLoginUcDtoModel>(loginUcBase);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only when the stored value equals "S" exactly; "N" or any other text counts as
        /// logged out.
        /// </summary>
        public bool IsUsuarioLogado()
        {
            var paramHandler = new ParameterHandler();
            return paramHandler.ReadParameter(PARAMETER_KEY_USU_LOGADO).Equals("S");
        }

        /// <summary>
        /// Marks the user as logged out, clears the stored last UC to an empty string, and replaces
        /// the in-memory UC and Authorization. Anything BuscaTipoLogin or AtualizaDadosAutenticacao
        /// stored there is discarded.
        /// </summary>
        public void Logout()
        {
            var paramHandler = new ParameterHandler();
            paramHandler.WriteParameter(PARAMETER_KEY_USU_LOGADO, "N");
            paramHandler.WriteParameter(UCController.PARAMETER_KEY_ULT_UC, "");
            VariaveisAmbiente.UCLogada = null;
            VariaveisAmbiente.Authorization = new Model.Authorization();
        }

        public bool IsExigeFazerLogin()
        {
            var paramHandler = new ParameterHandler();
            return paramHandler.ReadParameter(PARAMETER_KEY_EXIGE_LOGIN).Equals("S");
        }

        /// <summary>
        /// Stores "S" when exigir is true and "N" otherwise.
        /// </summary>
        public void ExigeFazerLogin(bool exigir)
        {
            var paramHandler = new ParameterHandler();
            paramHandler.WriteParameter(PARAMETER_KEY_EXIGE_LOGIN, exigir ? "S" : "N");
        }

        /// <summary>
        /// Fills Authorization from one of two sources. With loginDto, it copies the typed
        /// credentials, and loginDto.CodigoConsumidor must have a value or .Value throws. With
        /// loginDto null, codigoUC must be given: the login type is first refreshed from the
        /// server, then the stored login and UC with that code supply the credentials and the
        /// consumer code.
        /// </summary>
        public async Task<bool> AtualizaDadosAutenticacao(InfoLogin loginDto, int? codigoUC = null)
        {
            try
            {
                if(loginDto != null)
                {
                    VariaveisAmbiente.Authorization.IdUC = loginDto.UC;
                    VariaveisAmbiente.Authorization.Digito = loginDto.Digito;
                    VariaveisAmbiente.Authorization.Senha = loginDto.Senha;
                    VariaveisAmbiente.Authorization.Email = loginDto.Email;
                    VariaveisAmbiente.Authorization.CPFCNPJ = loginDto.CpfCnpj;
                    VariaveisAmbiente.Authorization.CodigoConsumidor = loginDto.CodigoConsumidor.Value;
                }
                else
                {
                    await BuscaTipoLogin();
                    // Both records are looked up by the same code. The login supplies UC, digit,
                    // password, e-mail and CNPJ; the UC supplies only the consumer code.
                    var login = TinyIoCContainer.Current.Resolve<IAplicLogins>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, codigoUC.Value);
                    var uc = TinyIoCContainer.Current.Resolve<IAplicUc>().RecuperarPorId(VariaveisAmbiente.DadosAmbiente, codigoUC.Value);
                    VariaveisAmbiente.Authorization.IdUC = login.CodigoUc;
                    VariaveisAmbiente.Authorization.Digito = login.Digito;
                    VariaveisAmbiente.Authorization.Senha = login.Senha;
                    VariaveisAmbiente.Authorization.Email = login.Email;
                    VariaveisAmbiente.Authorization.CPFCNPJ = login.Cnpj;
                    VariaveisAmbiente.Authorization.CodigoConsumidor = uc.CodigoConsumidor;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only for the three login types that carry a password: EmailESenha, UCDigitoeSenha
        /// and UCeSenha.
        /// </summary>
        public bool PermiteCadastrarUCAgencia()
        {
            var tipo = VariaveisAmbiente.Authorization.TipoLogin;
            return (tipo == TipoLogin.EmailESenha || tipo == TipoLogin.UCDigitoeSenha || tipo == TipoLogin.UCeSenha);
        }

    }
}
