/*
 * Keeps the push token in the stored parameters under PUSH_TOKEN and tells the server when the
 * token changes.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.PushNotificationService))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    public class PushNotificationService : IPushNotificationService
    {
        public string GetDeviceToken()
        {
            ParameterHandler parameters = new ParameterHandler();
            return parameters.ReadParameter("PUSH_TOKEN");
        }

        public void SetarToken(string token)
        {
            ParameterHandler parameters = new ParameterHandler();
            parameters.WriteParameter("PUSH_TOKEN", token);
        }
        public async void AtualizarToken(string token)
        {
            string currentToken = GetDeviceToken();
            // With "A" stored and "B" received, AlterarToken("A", "B") runs first; a first token
            // (nothing stored) or an unchanged token is only saved.
            if (!String.IsNullOrEmpty(currentToken) && currentToken != token)
            {
                PushController pushController = new PushController();
                await pushController.AlterarToken(currentToken, token);
            }
            // Reached in both branches, after the awaited server call has completed.
            SetarToken(token);
        }
    }
}
