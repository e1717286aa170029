/*
 * Master-detail page with alert and yes/no dialog helpers built on DisplayAlert, each using a
 * fixed title string.
 */
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseMasterDetailPage
{
    public class UseMasterDetailPage : Xamarin.Forms.MasterDetailPage
    {
        public UseMasterDetailPage() : base()
        {
        }

        /// <summary>
        /// The returned task is not awaited, so this returns at once while the alert is still
        /// showing.
        /// </summary>
        public void UseMsgAlert(string msg)
        {
            DisplayAlert("ATENÇÃO", msg, "OK");
        }

        /// <summary>
        /// Completes only after the user dismisses the alert, and always yields true.
        /// </summary>
        public async Task<bool> UseMsgAlertAsync(string msg)
        {
            await DisplayAlert("ATENÇÃO", msg, "OK");
            return true;
        }
        public void UseMsgError(System.Exception ex)
        {
            // Shows only the exception's message; a null exception throws before any alert
            // appears.
            DisplayAlert("ATENÇÃO", ex.Message, "Ok");
        }

        public async Task<bool> UseMsgErrorAsync(System.Exception ex)
        {
            await DisplayAlert("ATENÇÃO", ex.Message, "Ok");
            return true;
        }

        /// <summary>
        /// Função que exibe mensagem para resultado binario na aplicação
        /// </summary>
        /// <param name="msg">Mensagem para o usuário</param>
        /// <returns>Resposta boleana</returns>
        public async Task<bool> UseMsgPergunta(string msg)
        {
            // Yields true when the "SIM" (accept) button is pressed and false for "NÃO".
            return await DisplayAlert("PERGUNTA", msg, "SIM", "NÃO");
        }

        public async Task<bool> UseMsgPergunta(string msg, string ok, string cancel)
        {
            return await DisplayAlert("PERGUNTA", msg, ok, cancel);
        }
    }
}
