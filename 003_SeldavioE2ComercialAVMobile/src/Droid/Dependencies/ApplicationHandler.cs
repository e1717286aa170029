/*
 * Registers an Android implementation of IApplicationHandler with the Xamarin.Forms dependency
 * service, so shared code can end the app process or change the action bar icon. SetActionBarIcon
 * turns an avatar name into a fixed integer resource id and applies it to the action bar of
 * MainActivity.CurrentContext.
 */
using System;
using Android.App;
using Android.OS;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.ApplicationHandler))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    public class ApplicationHandler : IApplicationHandler
    {
        public void CloseApp()
        {
            // Ends the app by killing the current process by its own pid rather than finishing
            // activities.
            Process.KillProcess(Process.MyPid());
        }

        public void SetActionBarIcon(string avatar)
        {
            try
            {
                var intId = 0;
                // Unmatched names, including null, fall to the default, which gives the same id as
                // "IconeAplicacao".
                switch (avatar)
                {
                    case "ImgAvatarResidencia":
                        intId = 2131165499;
                        break;
                    case "ImgAvatarPraia":
                        intId = 2131165498;
                        break;
                    case "ImgAvatarComercio":
                        intId = 2131165496;
                        break;
                    case "ImgAvatarIndustria":
                        intId = 2131165497;
                        break;
                    case "ImgAvartarSitio":
                        intId = 2131165495;
                        break;
                    case "IconeAplicacao":
                        intId = 2131165493;
                        break;
                    default:
                        intId = 2131165493;
                        break;
                }

                (MainActivity.CurrentContext as MainActivity).ActionBar.SetIcon(intId);
            }
            catch (Exception ex)
            {
                // Any failure, including a null ActionBar target when CurrentContext is not a
                // MainActivity, is rethrown with only the inner message text kept.
                throw new Exception("Não é possível alterar o icone.\n" + ex.Message);
            }
        }
    }
}
