// Stand-in for Rg.Plugins.Popup, which no registry serves: only the members the app calls.
// A popup is a Xamarin.Forms modal page: push and pop hand on to the modal navigation.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        /// <summary>
        /// Shows the popup over the current page.
        /// </summary>
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return sender.PushModalAsync(page, animate);
        }

        /// <summary>
        /// Removes the topmost popup.
        /// </summary>
        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            return sender.PopModalAsync(animate);
        }
    }
}
