/*
 * Receives Firebase messages and turns each one into a title, a body and a dictionary of extra
 * data. It then posts a local notification that reopens MainActivity and passes that data as
 * intent extras. It also saves refreshed push tokens through PushNotificationService, which
 * reports a changed token to the server.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Support.V4.App;
using Android.Util;
using Firebase.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Controller;


namespace Seldavio.E2.Comercial.AV.Mobile.Droid.PushNotification
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";
        public override void OnMessageReceived(RemoteMessage message)
        {
            IDictionary<string, string> dataPayload = message.Data;
            RemoteMessage.Notification notification = message.GetNotification();

            string notificationMessage, title;
            Dictionary<string, string> payload = new Dictionary<string, string>();

            // A data payload takes precedence over the notification block. It must carry Mensagem,
            // Titulo, DadosAdicionais, Origem and CodigoOrigem, or the indexer throws
            // KeyNotFoundException.
            if (dataPayload != null && dataPayload.Count > 0)
            {
                notificationMessage = dataPayload["Mensagem"];
                title = dataPayload["Titulo"];
                // DadosAdicionais must be a JSON object with string values; the Add calls below
                // throw if it already contains Origem or CodigoOrigem.
                payload = JsonConvert.DeserializeObject<Dictionary<string, string>>(dataPayload["DadosAdicionais"]);
                payload.Add("Origem", dataPayload["Origem"]);
                payload.Add("CodigoOrigem", dataPayload["CodigoOrigem"]);
            }
            else if (notification != null)
            {
                notificationMessage = message.GetNotification().Body;
                title = message.GetNotification().Title;
            }
            else
            {
                // When neither source is present, the title and the body fall back to the same
                // default text and the payload stays empty.
                notificationMessage = "Nova notificação";
                title = "Nova notificação";
            }

            SendNotification(title, notificationMessage, payload);
        }

        private void SendNotification(string title, string messageBody, IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(MainActivity));
            // ClearTop drops any activities above an existing MainActivity, so that instance
            // receives the intent.
            intent.AddFlags(ActivityFlags.ClearTop);

            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }

            // The current millisecond (0 to 999) serves as both the PendingIntent request code and
            // the notification id, so notifications posted in different milliseconds do not
            // replace each other.
            int notificationId = DateTime.Now.Millisecond;
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.OneShot);
            var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.logo_app);

            // Turns literal backslash-n sequences in the received text into real line breaks.
            messageBody = messageBody.Replace("\\n", "\n");

            NotificationCompat.Builder builder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.push_icon)
                .SetLargeIcon(bitmap)
                .SetTicker(title)
                .SetContentTitle(title)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            // A body with more than one line gets an inbox style that shows one entry per segment;
            // for example, "a\nb" becomes two lines.
            if (messageBody.Contains("\n"))
            {
                var inboxStyle = new NotificationCompat.InboxStyle();
                inboxStyle.SetBigContentTitle(title);

                var lines = messageBody.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                foreach (var line in lines)
                    inboxStyle.AddLine(line);

                builder.SetStyle(inboxStyle);
            }

            var notificationManager = NotificationManagerCompat.From(this);
            notificationManager.Notify(notificationId, builder.Build());
        }

        public override void OnNewToken(string token)
        {
            Log.Debug(TAG, "Refreshed token: " + token);
            // AtualizarToken is async void, so this call can return before the token has been
            // saved.
            new Dependencies.PushNotificationService().AtualizarToken(token);
            base.OnNewToken(token);
        }
    }
}
