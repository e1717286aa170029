// Stand-in for Toasts.Forms.Plugin (namespace Plugin.Toasts), which no registry serves: only the
// members the app calls. Xamarin.Forms has no toast, so a toast is handed to the host through the
// static event ToastNotificatorImplementation.Notified (type, title, description), which the host
// subscribes to in order to show it.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public enum ToastNotificationType
    {
        Info,
        Success,
        Warning,
        Error,
        Custom
    }

    public interface IToastNotificator
    {
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true);
    }

    public class ToastNotificatorImplementation : IToastNotificator
    {
        /// <summary>
        /// Raised for each toast, with its type, title and description.
        /// </summary>
        public static event Action<ToastNotificationType, string, string> Notified;

        /// <summary>
        /// Shows the toast; the result tells whether the user tapped it, which the host does not
        /// offer.
        /// </summary>
        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true)
        {
            Notified?.Invoke(type, title, description);
            return Task.FromResult(false);
        }
    }
}
