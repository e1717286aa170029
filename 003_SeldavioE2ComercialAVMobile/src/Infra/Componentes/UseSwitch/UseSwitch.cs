/*
 * A Switch that shows a chosen background colour while it is disabled, through a trigger on
 * IsEnabled being false. Assigning DisabledBackgroundColor rebuilds that trigger. The constructor
 * seeds the colour from VariaveisTheme, so every instance starts with the trigger in place.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSwitch
{
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;

    using Xamarin.Forms;

    public class UseSwitch : Switch
    {
        private Trigger triggerCor;

        private Color disabledBackgroundColor;
        public Color DisabledBackgroundColor
        {
            get
            {
                return this.disabledBackgroundColor;
            }

            set
            {
                this.disabledBackgroundColor = value;

                if (this.triggerCor != null)
                {
                    // The old trigger is removed first, so repeated assignments leave one trigger
                    // rather than several competing ones.
                    this.Triggers.Remove(this.triggerCor);
                }

                // The Setter holds the colour as it is now, so a new colour needs a new trigger.
                this.triggerCor = new Trigger(typeof(UseSwitch)) { Property = IsEnabledProperty, Value = false };
                this.triggerCor.Setters.Add(new Setter() { Property = BackgroundColorProperty, Value = disabledBackgroundColor });
                this.Triggers.Add(this.triggerCor);
            }
        }

        public UseSwitch()
        {
            this.DisabledBackgroundColor = VariaveisTheme.DisabledBackgroundColor;
        }
    }
}
