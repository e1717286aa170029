/*
 * Wraps Acr.UserDialogs and the Plugin.Toasts notifier in static helpers for one loading dialog,
 * modal alerts and timed toasts. The loading dialog is a single static handle shared across the
 * app. ShowLoading replaces it, HideLoading closes and releases it, and isLoadingVisible reads it,
 * so a second ShowLoading closes the first dialog instead of stacking a new one. The toast
 * notifier is resolved from DependencyService on first use and cached for later calls.
 */
using Acr.UserDialogs;
using Plugin.Toasts;
using System; 
using System.Threading.Tasks; 
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class AlertUtils
    {
		static IToastNotificator notificator;
		/// <summary>
		/// Null whenever no loading dialog is open, which is what makes isLoadingVisible report
		/// false.
		/// </summary>
		static IProgressDialog dialogLoading;

		public static void ShowLoading(string _text)
		{ 
            // A dialog still showing is closed first, so it is not left on screen unreferenced.
            HideLoading();
            dialogLoading = UserDialogs.Instance.Loading(_text);
            if (!dialogLoading.IsShowing)
			{
				dialogLoading.Show();
			}
		}

        public static void HideLoading()
		{
            if(dialogLoading != null)
			{
                // Hide, Dispose and null run in this order, so the released dialog is never
                // touched again and a repeated HideLoading does nothing.
                dialogLoading.Hide();
				dialogLoading.Dispose();
				dialogLoading = null;
			} 
        }

        public static bool isLoadingVisible(){
            if (dialogLoading == null) return false;
            else{
                return (dialogLoading.IsShowing);
            }
        }

        public static void Alert(string _text, string _titulo = "ATENÇÃO")
        {
            UserDialogs.Instance.Alert(_text, _titulo, "OK");
		}

        public static void Alert(Exception ex)
        {
            Alert(ex.Message, "ATENÇÃO");
        }

        public static async Task<bool> AlertAsync(string _text, string _titulo = "ATENÇÃO")
		{ 
            await UserDialogs.Instance.AlertAsync(message: _text, title: _titulo);
			// Always true, returned only after the user dismisses the alert, so callers can await
			// it to pause until then.
			return true;
		}

        public static async Task<bool> AlertAsync(Exception ex)
        {
            return await AlertAsync(ex.Message, "ATENÇÃO");
        }

        /// <summary>
        /// As async void, callers cannot await the toast or catch its failures. tempo is the
        /// display time in seconds, 3 by default.
        /// </summary>
        public static async void ShowToast(string texto, ToastType tipo = ToastType.Info, int tempo = 3)
		{
			if (notificator == null)
			{
				notificator = DependencyService.Get<IToastNotificator>();
			}

			// Info stays as the fallback for any ToastType value outside the five cases below.
			ToastNotificationType tipoToast = ToastNotificationType.Info;
			switch (tipo)
			{
				case ToastType.Info:
					tipoToast = ToastNotificationType.Info;
					break;
				case ToastType.Success:
					tipoToast = ToastNotificationType.Success;
					break;
				case ToastType.Warning:
					tipoToast = ToastNotificationType.Warning;
					break;
				case ToastType.Error:
					tipoToast = ToastNotificationType.Error;
					break;
				case ToastType.Custom:
					tipoToast = ToastNotificationType.Custom;
					break;
			}

			await notificator.Notify(tipoToast, "ATENÇÃO", texto, TimeSpan.FromSeconds(tempo),null,true);
		}

        public static void ShowToastErro(string texto)
        {
            if (notificator == null)
            {
                notificator = DependencyService.Get<IToastNotificator>();
            }
            // The notification is posted to the main thread, so this overload can be called from
            // background work. Error toasts stay 5 seconds.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await notificator.Notify(ToastNotificationType.Error, "ERRO" , texto, TimeSpan.FromSeconds(5), null, true);
            });

        }

        public static void ShowToastErro(System.Exception e)
        {
            if (notificator == null)
            {
                notificator = DependencyService.Get<IToastNotificator>();
            }
            Device.BeginInvokeOnMainThread(async () =>
            {
                await notificator.Notify(ToastNotificationType.Error, "ERRO", e.Message, TimeSpan.FromSeconds(5), null, true);
            });

        }
    }
}
