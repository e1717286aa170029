// Stand-in for Acr.UserDialogs, which no registry serves: only the members the app calls.
// Alerts hand on to Xamarin.Forms' Page.DisplayAlert of the page on screen, so the host receives
// them as Xamarin.Forms alert requests. The loading message has no Xamarin.Forms counterpart: the
// host reads UserDialogs.LoadingText (the title of the loading dialog on screen, null when none).
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
        bool IsShowing { get; }
        void Show();
        void Hide();
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// The title of the loading dialog that is showing, or null when none is.
        /// </summary>
        public static string LoadingText { get; private set; }

        /// <summary>
        /// Creates the loading dialog and shows it.
        /// </summary>
        public IProgressDialog Loading(string title)
        {
            var dialog = new ProgressDialog(title);
            dialog.Show();
            return dialog;
        }

        public void Alert(string message, string title, string okText)
        {
            Device.BeginInvokeOnMainThread(() => PaginaVisivel().DisplayAlert(title, message, okText));
        }

        /// <summary>
        /// Completes when the user closes the alert.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = "OK")
        {
            return Device.InvokeOnMainThreadAsync(() => PaginaVisivel().DisplayAlert(title, message, okText));
        }

        /// <summary>
        /// The page on screen: the topmost modal page, else the main page, followed down through
        /// its detail and current pages.
        /// </summary>
        private static Page PaginaVisivel()
        {
            Page pagina = Application.Current.MainPage;
            pagina = pagina.Navigation.ModalStack.LastOrDefault() ?? pagina;
            while (true)
            {
                if (pagina is FlyoutPage flyout)
                    pagina = flyout.Detail;
                else if (pagina is IPageContainer<Page> container && container.CurrentPage != null)
                    pagina = container.CurrentPage;
                else
                    return pagina;
            }
        }

        private class ProgressDialog : IProgressDialog
        {
            private readonly string title;

            public ProgressDialog(string title)
            {
                this.title = title;
            }

            public bool IsShowing { get; private set; }

            public void Show()
            {
                IsShowing = true;
                LoadingText = title;
            }

            public void Hide()
            {
                IsShowing = false;
                LoadingText = null;
            }

            public void Dispose()
            {
                if (IsShowing)
                    Hide();
            }
        }
    }
}
