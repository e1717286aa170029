/*
 * Registers or cancels this device's push registration for a Uc on the server. Both public methods
 * read the device token from the platform push service and skip the request when there is none.
 * Otherwise they build a RegistrarUcDTO with the Uc code, the push OS value mapped from Device.OS
 * and the device id, then post it to the matching ConfiguracaoUcPush endpoint.
 */
using System;
using System.Threading.Tasks;
using TinyIoC;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class EquipamentoController
    {
        /// <summary>
        /// Only Android, iOS and WinPhone map to a push value. Any other platform throws, which
        /// happens in both public methods after the token check and before any request is sent.
        /// </summary>
        private SistemaOperacionalUcPush OSXamarinToOSPushEnum(TargetPlatform _os)
        {
            switch (_os)
            {
                case TargetPlatform.Android:
                    return SistemaOperacionalUcPush.Android;
                case TargetPlatform.iOS:
                    return SistemaOperacionalUcPush.iOS;
                case TargetPlatform.WinPhone:
                    return SistemaOperacionalUcPush.WindowsPhone;
                default:
                    throw new Exception("Sistema operacional não suportado.");
            }
        }

        public async Task<bool> CancelarRegistroUc(int _idUc)
        {
            string token = DependencyService.Get<IPushNotificationService>().GetDeviceToken();

            // With no token there is nothing to register, so the request is skipped and true is
            // still returned. The return value therefore does not tell a skipped call from a sent
            // one.
            if (string.IsNullOrEmpty(token))
                return true;

            RegistrarUcDTO obj = new RegistrarUcDTO()
            {
                CodigoUc = _idUc,
                SistemaOperacional = OSXamarinToOSPushEnum(Device.OS),
                Token = token,
                Dispositivo = new Utils().GetIdDispositivo()
            };

            // The string response is discarded, so true only means PostAsync finished without
            // throwing.
            await RequisicaoUtils.PostAsync<string, RegistrarUcDTO>("ConfiguracaoUcPush/CancelarRegistroUc", obj, false);

            return true;
        }

        public async Task<bool> RegistrarUc(int _idUc)
        {
            string token = DependencyService.Get<IPushNotificationService>().GetDeviceToken();

            if (string.IsNullOrEmpty(token))
                return true;

            RegistrarUcDTO obj = new RegistrarUcDTO()
            {
                CodigoUc = _idUc,
                SistemaOperacional = OSXamarinToOSPushEnum(Device.OS),
                Token = token,
                Dispositivo = new Utils().GetIdDispositivo()
            };

            // Same payload as CancelarRegistroUc; only the endpoint differs.
            await RequisicaoUtils.PostAsync<string, RegistrarUcDTO>("ConfiguracaoUcPush/RegistrarUc", obj, false);

            return true;
        }
    }
}
