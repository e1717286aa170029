/*
 * Extends the platform date picker with theme defaults: a start-aligned fixed width, theme colors,
 * a day/month/year display format and a raised upper date bound. Its one piece of behavior is the
 * disabled-color property, which keeps a single style trigger that repaints the background while
 * the control is disabled.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseDatePicker
{
    public class UseDatePicker : Xamarin.Forms.DatePicker
    {
        /// <summary>
        /// Holds the trigger installed by DisabledBackgroundColor, so the next assignment can
        /// remove it instead of stacking a second one.
        /// </summary>
        private Trigger triggerCor;
        public string PlaceHolder { get; set; }

        public Color disabledBackgroundColor;

        public NamedSize FontSize { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public Color PlaceHolderTextColor { get; set; }
        public bool CustomSize { get; set; }
        public Color DisabledBackgroundColor
        {
            get
            {
                return disabledBackgroundColor;
            }
            set
            {
                disabledBackgroundColor = value;

                // Removing the old trigger first keeps at most one disabled-color trigger
                // attached, even when the color is assigned repeatedly.
                if (triggerCor != null)
                    Triggers.Remove(triggerCor);

                // The trigger applies its setter only while IsEnabled equals false.
                triggerCor = new Trigger(typeof(UseDatePicker))
                {
                    Property = VisualElement.IsEnabledProperty,
                    Value = false
                };

                triggerCor.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = disabledBackgroundColor });
                Triggers.Add(triggerCor);
            }
        }

        public UseDatePicker()
        {
            if (!CustomSize)
            {
                this.WidthRequest = 160;
                this.VerticalOptions = LayoutOptions.Start;
                this.HorizontalOptions = LayoutOptions.Start;
            }

            this.PlaceHolderTextColor = VariaveisTheme.CorEntryPlaceHolder;
            this.FontSize = NamedSize.Medium;
            this.BorderColor = VariaveisTheme.CorEntryBorda;
            this.DisabledBackgroundColor = VariaveisTheme.DisabledBackgroundColor;
            this.TextColor = VariaveisTheme.CorEntryTexto;
            this.BackgroundColor = VariaveisTheme.CorEntryFundo;
            // Two-digit day, two-digit month and four-digit year, separated by slashes.
            this.Format = "dd/MM/yyyy";
            this.MaximumDate = new DateTime(2900, 1, 1);
        }
    }
}
