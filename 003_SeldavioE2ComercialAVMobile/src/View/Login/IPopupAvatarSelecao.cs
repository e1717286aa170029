/*
 * Callback contract through which an avatar popup hands back its modification as an untyped
 * object.
 */
using System;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Login
{
    public interface IPopupAvatarSelecao
    {
        void SalvarModifPopup(Object obj);
    }
}
