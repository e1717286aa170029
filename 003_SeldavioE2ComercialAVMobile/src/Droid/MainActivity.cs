/*
 * Hosts the Xamarin.Forms app on Android: OnCreate creates the notification channel and
 * initialises the platform plugins, and only on the first creation in the process sets up the
 * XLabs resolver and the application infrastructure. If any step inside the try throws, the app is
 * not loaded; an alert is shown and the app is then closed. Otherwise it clears posted
 * notifications, reads the push origin and codes from the launch intent extras, initialises
 * Firebase and loads App with them.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Plugin.CurrentActivity;
using Plugin.Toasts;
using Rg.Plugins.Popup;
using XLabs.Platform.Device;
using XLabs.Ioc;
using System;
using Acr.UserDialogs;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Firebase;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid
{
    [Activity(Label = "MILATOR MOBI",
              Icon = "@drawable/IconeAplicacao",
              MainLauncher = false,
              ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
              LaunchMode = LaunchMode.Standard,
              HardwareAccelerated = true,
              AllowTaskReparenting = true,
              AllowEmbedded = true,
              Theme = "@style/Theme.Seldavio")]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        #region Properties 

        /// <summary>
        /// Channel id used by CreateNotificationChannel; on Android 8 and later a notification must
        /// name an existing channel.
        /// </summary>
        public static readonly string CHANNEL_ID = "default_notification_channel";
        /// <summary>
        /// Holds the most recently created MainActivity instance and is reassigned on each
        /// OnCreate.
        /// </summary>
        public static Context CurrentContext;

        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            CreateNotificationChannel();
            this.ActionBar.SetIcon(Resource.Mipmap.ic_launcher);
            CurrentContext = this;
            CrossCurrentActivity.Current.Init(this.Application);

            try
            {
                global::Xamarin.Forms.Forms.Init(this, bundle);
                ToastNotificatorImplementation.Init(this);
                Popup.Init(this, bundle);

                // The resolver may already be set when the activity is recreated in the same
                // process; setting it twice is avoided, and so is starting the infrastructure again
                // (AutoMapper's Mapper.Initialize throws when it is called a second time).
                var primeiraCriacao = Resolver.IsSet == false;
                if (primeiraCriacao)
                    SetIoc();

                Xamarin.FormsMaps.Init(this, bundle);
                UserDialogs.Init(this);
                if (primeiraCriacao)
                    new ApplicationController().IniciarInfraAplicacao();

            }
            catch (Exception e)
            {
                // The return skips loading the app, and HandleInitException shows the error before
                // closing it.
                HandleInitException(e);
                return;
            }

            var notificationManager = GetSystemService(NotificationService) as Android.App.NotificationManager;
            // Removes every notification this app has posted, since the app is now open.
            notificationManager.CancelAll();

            // Defaults used when no extras arrive: no push origin and no codes.
            var push = NotificacoesPushOrigem.SemNotificacao;
            int? codigoOrigem = null;
            int? codigoUc = null;
            if (this.Intent.Extras != null)
            {
                // Extras arrive as strings, and a missing Origem becomes -1 before the cast to the
                // enum. Example: Origem "2" with no CodigoOrigem gives origin 2 and codigoOrigem
                // 0, which becomes null below.
                push = (NotificacoesPushOrigem)Int32.Parse(this.Intent.Extras.GetString("Origem", "-1"));
                codigoOrigem = Int32.Parse(this.Intent.Extras.GetString("CodigoOrigem", "0"));
                // Zero marks an absent code, which is passed on as null.
                if (codigoOrigem == 0)
                {
                    codigoOrigem = null;
                }
                codigoUc = Int32.Parse(this.Intent.Extras.GetString("CodigoUc", "0"));
                if (codigoUc == 0)
                {
                    codigoUc = null;
                }
            }

            Firebase.FirebaseApp.InitializeApp(this);
            LoadApplication(new App(push, codigoOrigem, codigoUc));
        }

        /// <summary>
        /// OnCreate returns right after calling this method; CloseApp runs only once the awaited
        /// alert has completed.
        /// </summary>
        private async void HandleInitException(Exception e)
        {
            await Infra.Utils.AlertUtils.AlertAsync(e);
            new Dependencies.ApplicationHandler().CloseApp();
        }


        /// <summary>
        /// IDevice resolves to the Android device, and the container registers itself as
        /// IDependencyContainer so that it can be resolved back through the resolver.
        /// </summary>
        private void SetIoc()
        {
            var resolverContainer = new SimpleContainer();
            resolverContainer
                     .Register<IDevice>(t => AndroidDevice.CurrentDevice)
                     .Register<IDependencyContainer>(t => resolverContainer);
            Resolver.SetResolver(resolverContainer.GetResolver());
        }

        private void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            var channel = new NotificationChannel(CHANNEL_ID,
                                                  "FCM Notifications",
                                                  NotificationImportance.Default)
            {
                Description = "Notificações do app"
            };

            var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            // Creating a channel whose id already exists adds no second channel, so repeating this
            // on each OnCreate still leaves one channel.
            notificationManager.CreateNotificationChannel(channel);
        }
    }
}
