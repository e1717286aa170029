/*
 * Button subclass that applies theme colors and, on Android, a height request chosen by device
 * idiom: 40 on phones and 50 otherwise. The disabled look comes from a trigger. When IsEnabled
 * turns false, the background switches to DisabledBackgroundColor, and the trigger restores the
 * normal color when the button is enabled again.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton
{
    public class UseButton: Xamarin.Forms.Button
    {
        private Trigger triggerCor;
        private Color disabledBackgroundColor;
        public Color DisabledBackgroundColor
        {
            get { return disabledBackgroundColor; }
            set
            {
                disabledBackgroundColor = value;
                // The previous trigger is removed before a new one is added, so repeated sets
                // leave a single trigger and the latest color wins.
                if (triggerCor != null)
                    this.Triggers.Remove(triggerCor);

                triggerCor = new Trigger(typeof(UseButton)) { Property = Button.IsEnabledProperty, Value = false };
                triggerCor.Setters.Add(new Setter() { Property = Button.BackgroundColorProperty, Value = disabledBackgroundColor });

                this.Triggers.Add(triggerCor);

            }
        }

        public UseButton()
        {
            if (Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone)
            {
                //CELULAR
                if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                {
                    HeightRequest = 40;
                }
            }
            else
            {
                if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                {
                    HeightRequest = 50;
                }
            }

            // Assigned through the property so that the disabled trigger is installed during
            // construction.
            DisabledBackgroundColor = VariaveisTheme.DisabledBackgroundColor;

            BackgroundColor = VariaveisTheme.CorBotaoPadrao;
            TextColor = VariaveisTheme.CorBotaoTexto;
        }
    }
}
