/*
 * Registers and removes this device's push token on a push server, per consumer unit, using an
 * identifier built from the unit code. RegistrarTodos and CancelarTodos get logins from
 * LoginController, call Registrar or CancelarRegistro for each unit, and save the PushConfigurado
 * flag through SalvarLogin. The per-unit methods read the device token from
 * IPushNotificationService via DependencyService. Each one builds a DTO with identifier, token and
 * mapped platform, posts it to the push server, and then updates the local record through
 * EquipamentoController. AlterarToken re-sends every configured unit when the token changes, and
 * GetNotificacoes reads a page of the notification history.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class PushController
    {
        /// <summary>
        /// Unit 42 gives "AV_UC_42". Registration, removal, token change and history lookup all
        /// build the identifier here, so they must keep using the same format.
        /// </summary>
        public string GetIdentificador(int _idUc)
        {
            return "AV_UC_" + _idUc.ToString();
        }

        /// <summary>
        /// Only iOS and Android are mapped. Any other platform throws, which aborts Registrar,
        /// CancelarRegistro or AlterarToken before anything is posted.
        /// </summary>
        public EnumSistemaOperacional OSXamarinToOSPushEnum(TargetPlatform _os)
        {
            switch (_os)
            {
                case TargetPlatform.iOS:
                    return EnumSistemaOperacional.IOS;
                case TargetPlatform.Android:
                    return EnumSistemaOperacional.Android;
                default:
                    throw new Exception("Sistema operacional não suportado.");
            }
        }

        public async Task CancelarTodos()
        {
            LoginController loginController = new LoginController();
            List<Logins> logins = loginController.GetListaLoginsComPush();

            // The registration is cancelled before the flag is cleared and saved. An exception
            // from CancelarRegistro stops the loop, so that login and the later ones stay flagged
            // as configured.
            foreach (Logins login in logins)
            {
                await CancelarRegistro(login.CodigoUc);
                login.PushConfigurado = false;
                await loginController.SalvarLogin(login);
            }
        }

        public async Task<bool> CancelarRegistro(int _idUc)
        {
            string token = DependencyService.Get<IPushNotificationService>().GetDeviceToken();
            // With no device token there is nothing to remove, so this reports success without
            // posting and without touching the local equipment record.
            if (string.IsNullOrEmpty(token)) return true;

            RemoverTokenEquipamentoDTO dto = new RemoverTokenEquipamentoDTO()
            {
                Identificador = GetIdentificador(_idUc),
                Token = token,
                SistemaOperacional = OSXamarinToOSPushEnum(Device.OS)
            };

            // The server removal is awaited before the local record is changed. If the post
            // throws, CancelarRegistroUc is not reached and the method does not return.
            await RequisicaoServidorPushUtils.PostAsync<string, RemoverTokenEquipamentoDTO>("/Equipamento/Remover", dto, null);
            await new EquipamentoController().CancelarRegistroUc(_idUc);
            return true;
        }

        /// <summary>
        /// Only logins not yet configured are registered, so calling this again skips the ones
        /// already done. A login is marked configured only when its registration was sent.
        /// </summary>
        public async Task RegistrarTodos()
        {
            LoginController loginController = new LoginController();
            List<Logins> logins = loginController.GetListaLoginsSemPushConfigurado();

            foreach (Logins login in logins)
            {
                // Registrar returns false when there is no device token, so that login is saved as
                // unconfigured and is picked up again on the next call.
                login.PushConfigurado = await Registrar(login.CodigoUc);
                await loginController.SalvarLogin(login);
            }
        }

        /// <summary>
        /// With no device token yet this returns false without registering, so the login stays
        /// unconfigured and is registered once a token exists.
        /// </summary>
        public async Task<bool> Registrar(int _idUc)
        {
            string token = DependencyService.Get<IPushNotificationService>().GetDeviceToken();
            if (string.IsNullOrEmpty(token)) return false;

            InserirEquipamentoDTO dto = new InserirEquipamentoDTO()
            {
                Identificador = GetIdentificador(_idUc),
                Token = token,
                SistemaOperacional = OSXamarinToOSPushEnum(Device.OS)
            };

            // The local registration in EquipamentoController runs only after the post completes
            // without throwing.
            await RequisicaoServidorPushUtils.PostAsync<string, InserirEquipamentoDTO>("/Equipamento/Inserir", dto, null);
            await new EquipamentoController().RegistrarUc(_idUc);
            return true;
        }

        /// <summary>
        /// Sends the old and new token for each login registered with push, posting to the same
        /// endpoint used for insertion.
        /// </summary>
        public async Task<bool> AlterarToken(string tokenAtual, string novoToken)
        {
            LoginController loginController = new LoginController();
            List<Logins> logins = loginController.GetListaLoginsComPush();

            // The new token comes from the caller, not from the device service. Each configured
            // login gets its own post, all with the same old and new token.
            foreach (Logins login in logins)
            {
                AlterarTokenEquipamentoDTO dto = new AlterarTokenEquipamentoDTO()
                {
                    Identificador = GetIdentificador(login.CodigoUc),
                    Token = novoToken,
                    SistemaOperacional = OSXamarinToOSPushEnum(Device.OS),
                    TokenAntigo = tokenAtual
                };

                await RequisicaoServidorPushUtils.PostAsync<string, AlterarTokenEquipamentoDTO>("/Equipamento/Inserir", dto, null);
            }

            // The result is always true once the loop ends; failures surface only as exceptions.
            return true;
        }

        public async Task<List<NotificacoesPushMobileDTO>> GetNotificacoes(int idUc, int limite, int pagina)
        {
            string identificador = GetIdentificador(idUc);
            // limite fills tamanho and pagina fills pagina. For example, GetNotificacoes(7, 20, 1)
            // requests "?identificador=AV_UC_7&pagina=1&tamanho=20".
            return await RequisicaoServidorPushUtils.GetAsync<List<NotificacoesPushMobileDTO>>(string.Format("/PushNotification/ListarHistorico?identificador={0}&pagina={1}&tamanho={2}", identificador, pagina, limite));
        }
    }
}
