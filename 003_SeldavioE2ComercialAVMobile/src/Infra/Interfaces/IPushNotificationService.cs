/*
 * Platform contract that returns the device's push notification token as a string.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    public interface IPushNotificationService
    {
        string GetDeviceToken();
    }
}
