/*
 * Editor with theme colors and the same disabled-background trigger mechanism as the other input
 * components, plus a public way to request a new layout measurement. Setting
 * DisabledBackgroundColor swaps in a fresh trigger that paints the background while IsEnabled is
 * false.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor
{
    public class UseEditor : Xamarin.Forms.Editor
    {
        private Trigger triggerCor;
        public Color TextColor;

        public int MaxLength = 255;
        public string PlaceHolder { get; set; }

        private Color disabledBackgroundColor;

        public Color PlaceHolderTextColor { get; set; }

        public Color DisabledBackgroundColor
        {
            get
            {
                return disabledBackgroundColor;
            }
            set
            {
                disabledBackgroundColor = value;

                // Removing the previous trigger keeps only one disabled-color setter in Triggers
                // across repeated assignments.
                if (triggerCor != null)
                    Triggers.Remove(triggerCor);

                triggerCor = new Trigger(typeof(UseEditor))
                {
                    Property = VisualElement.IsEnabledProperty,
                    Value = false
                };

                triggerCor.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = disabledBackgroundColor });
                Triggers.Add(triggerCor);
            }
        }

        public UseEditor()
        {
            this.DisabledBackgroundColor = VariaveisTheme.DisabledBackgroundColor;
            this.TextColor = VariaveisTheme.CorEntryTexto;
            this.BackgroundColor = VariaveisTheme.CorEntryFundo;
            this.PlaceHolderTextColor = VariaveisTheme.CorEntryPlaceHolder;
        }

        /// <summary>
        /// InvalidateMeasure is protected on VisualElement; this wrapper lets outside code ask the
        /// editor to be measured again, for example after its content changes size.
        /// </summary>
        public void InvalidateLayout()
        {
            InvalidateMeasure();
        }
    }
}
