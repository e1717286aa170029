/*
 * Internal platform hook that closes the app and sets the action bar icon.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    internal interface IApplicationHandler
    {
        void CloseApp();

        void SetActionBarIcon(string avatar);
    }
}
