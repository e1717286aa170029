/*
 * Toast kinds, numbered implicitly from 0 to 4, with Info first and Custom last.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public enum ToastType
    {
        Info,
        Success,
        Warning,
        Error,
        Custom
    }
}
