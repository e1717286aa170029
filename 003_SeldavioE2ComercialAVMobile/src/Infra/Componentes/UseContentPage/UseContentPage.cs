/*
 * ContentPage base for screens. It sets padding, background, title and back button label, and
 * raises PageOnAppearing before the base appearing logic. It also wraps alert and yes/no dialogs
 * and checks Android runtime permissions. GetPermissionAsync returns true only when the permission
 * is already granted. Otherwise it may explain why the permission is needed, starts the system
 * request and returns false, so callers must check again after the user answers.
 */
using Plugin.CurrentActivity;
using System;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage
{
    /// <summary>
    /// Classe que representa uma página padrão com o botão voltar customizado
    /// somente para Android
    /// </summary>
    public class UseContentPage: ContentPage
    {
        public bool FixPortrait { get; set; }

        public event EventHandler PageOnAppearing;

        public UseContentPage(TipoTitulo tpTitulo)
        {
            FixPortrait = false;
            Padding = 10;
            BackgroundColor = VariaveisTheme.BackgroundViewColor;
            
            // The title follows the same rules as UseCarouselPage: no logged-in UC gives a fixed
            // fallback, and other types leave Title unset.
            SetTipoTitle(tpTitulo);

            NavigationPage.SetBackButtonTitle(this, "Voltar");
        }

        protected override void OnAppearing()
        {
            if (PageOnAppearing != null)
                PageOnAppearing(this, EventArgs.Empty); 

            base.OnAppearing();
        }

        public void SetTipoTitle(TipoTitulo tpTitulo)
        {
            switch (tpTitulo)
            {
                case TipoTitulo.ApelidoUC:
                    if (VariaveisAmbiente.UCLogada != null)
                        Title = string.Format("{0}", VariaveisAmbiente.UCLogada.Login.Apelido);
                    else 
                        Title = "Sem UC";
                    break;
                case TipoTitulo.NomeCoop:
                    Title = "COOPERATIVA-D";
                    break;
            }
        }
        
        public void UseMsgAlert(string msg)
        {
            DisplayAlert("ATENÇÃO", msg, "OK");
        }

        public async Task<bool> UseMsgAlertAsync(string msg)
        {
            await this.DisplayAlert("ATENÇÃO", msg, "OK");
            return true;
        }

        public void UseMsgError(Exception ex)
        {
            DisplayAlert("ATENÇÃO", ex.Message, "Ok");
        }

        public async Task<bool> UseMsgErrorAsync(Exception ex)
        {
            await DisplayAlert("ATENÇÃO", ex.Message, "Ok");
            return true;
        }

        public async Task<bool> UseMsgPergunta(string msg)
        {
            return await this.DisplayAlert("PERGUNTA", msg, "SIM", "NÃO");
        }

        /// <summary>
        /// Each helper passes a fixed Android permission name and an explanation that is shown only
        /// when Android asks for a rationale.
        /// </summary>
        public async Task<bool> GetPermissionExternalStorageAsync()
        {
            return await this.GetPermissionAsync("android.permission.WRITE_EXTERNAL_STORAGE", "O acesso aos diretórios é necessário para gerar o PDF.");
        }

        public async Task<bool> GetPermissionLocationAsync()
        {
            return await this.GetPermissionAsync("android.permission.ACCESS_FINE_LOCATION", "O acesso a localização é necessário para verificar os postos de atendimento próximos.");
        }

        public async Task<bool> GetPermissionAsync(string permissao, string descricaoNecessidade)
        {
            // The check uses the application context of the current activity and compares the
            // result against Granted.
            if (ContextCompat.CheckSelfPermission(CrossCurrentActivity.Current.AppContext, permissao) != Permission.Granted)
            {
                //NÃO TEM PERMISSÃO
                if (ActivityCompat.ShouldShowRequestPermissionRationale(CrossCurrentActivity.Current.Activity, permissao))
                {
                    // Android asks for a rationale after the user has denied the permission
                    // before; this alert is awaited, so it is dismissed before the system prompt
                    // appears.
                    await this.DisplayAlert("Permissão de acesso", descricaoNecessidade, "OK");
                }

                // Request code 1 is used for every permission, and the answer arrives later in the
                // activity's permission callback, not in this method.
                ActivityCompat.RequestPermissions(CrossCurrentActivity.Current.Activity, new[] { permissao }, 1);

                // Returns false even if the user grants the permission right away, because the
                // request does not wait for the answer.
                return false;
            }

            //JÁ TEM PERMISSÃO
            return true;
        }

    }
}
