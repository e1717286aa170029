/*
 * Entry with theme colors and a field-type preset that fixes its maximum length, an input pattern
 * in ValidInput and the on-screen keyboard. Assigning TipoCampo runs a switch that overwrites all
 * three values, so whichever of TipoCampo and MaxLength is set last wins. NextComponent and
 * NextFocus chain focus to a following view, and each assignment of NextComponent raises
 * NextComponentChanged. The disabled background color works through a single replaceable trigger
 * on IsEnabled being false.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry
{
    public class UseEntry : Entry
    {
        /// <summary>
        /// The trigger installed by DisabledBackgroundColor, kept so a later assignment can remove
        /// it before adding its replacement.
        /// </summary>
        private Trigger triggerCor;
        public object Tag { get; set; }
        public int MaxLength { get; set; }
        /// <summary>
        /// Regular expression text for accepted input, filled by the TipoCampo setter; the Default
        /// and Email presets leave it empty.
        /// </summary>
        public string ValidInput { get; set; }
        public NamedSize FontSize { get; set; }
        public Color BorderColor { get; set; }
        public Color PlaceHolderTextColor { get; set; }

        public Color disabledBackgroundColor;
        private Xamarin.Forms.View nextComponent;
        private TipoCampo tipoCampo;

        public Color DisabledBackgroundColor
        {
            get
            {
                return disabledBackgroundColor;
            }
            set
            {
                disabledBackgroundColor = value;

                // Without this removal, each assignment would leave another disabled-color trigger
                // attached.
                if (triggerCor != null)
                    Triggers.Remove(triggerCor);

                triggerCor = new Trigger(typeof(UseEntry))
                {
                    Property = VisualElement.IsEnabledProperty,
                    Value = false
                };

                triggerCor.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = disabledBackgroundColor });
                Triggers.Add(triggerCor);
            }
        }

        public UseEntry()
        {
            this.PlaceHolderTextColor = VariaveisTheme.CorEntryPlaceHolder;
            this.FontSize = NamedSize.Medium;
            this.BorderColor = VariaveisTheme.CorEntryBorda;
            this.DisabledBackgroundColor = VariaveisTheme.DisabledBackgroundColor;
            this.TextColor = VariaveisTheme.CorEntryTexto;
            this.BackgroundColor = VariaveisTheme.CorEntryFundo;
            this.VerticalOptions = LayoutOptions.Start;
            // Runs last so MaxLength, ValidInput and Keyboard start filled in; the Default preset
            // gives MaxLength int.MaxValue and the default keyboard.
            this.TipoCampo = TipoCampo.Default;
        }

        public Xamarin.Forms.View NextComponent
        {
            get
            {
                return nextComponent;
            }
            set
            {
                nextComponent = value;
                // Raised on every assignment, including a repeat of the same view or null, with
                // the entry as sender.
                NextComponentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler NextComponentChanged;

        public TipoCampo TipoCampo
        {
            get
            {
                return tipoCampo;
            }
            set
            {
                // Each case rewrites MaxLength, ValidInput and Keyboard together, so a MaxLength
                // set before TipoCampo is replaced; set MaxLength afterwards to override a preset.
                tipoCampo = value;
                switch (tipoCampo)
                {
                    case TipoCampo.DDD:
                        this.MaxLength = 2;
                        this.ValidInput = "^[0-9]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.TelefoneComDDD:
                        this.MaxLength = 14;
                        // Digits and hyphens only, with at least one character because of the +:
                        // "1234-5678" matches, while "1234 5678" and the empty string do not.
                        this.ValidInput = "^[0-9\\-]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.Telefone:
                        this.MaxLength = 10;
                        this.ValidInput = "^[0-9\\-]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.CEP:
                        this.MaxLength = 9;
                        this.ValidInput = "^[0-9\\-]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.CPF:
                        this.MaxLength = 14;
                        this.ValidInput = "^[0-9\\-\\.]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.CNPJ:
                        this.MaxLength = 18;
                        // Adds the slash to the allowed characters, so a value mixing digits,
                        // dots, hyphens and slashes matches, while any letter or space fails.
                        this.ValidInput = "^[0-9\\-\\./]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.RG:
                        this.MaxLength = 10;
                        this.ValidInput = "^[0-9\\-\\.]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.Default:
                        this.MaxLength = int.MaxValue;
                        this.ValidInput = "";
                        this.Keyboard = Keyboard.Default;
                        break;
                    case TipoCampo.DefaultApenasNumero:
                        // Uses the same digits-only pattern as DDD, but with room for nine
                        // characters.
                        this.MaxLength = 9;
                        this.ValidInput = "^[0-9]+$";
                        this.Keyboard = Keyboard.Numeric;
                        break;
                    case TipoCampo.Email:
                        this.MaxLength = 60;
                        this.ValidInput = "";
                        this.Keyboard = Keyboard.Email;
                        break;
                    // Any value not listed above falls back to the Default settings.
                    default:
                        this.MaxLength = int.MaxValue;
                        this.ValidInput = "";
                        this.Keyboard = Keyboard.Default;
                        break;
                }
            }
        }
        public void NextFocus()
        {

            // With no next view set, leaving focus here ends the chain instead of moving it on.
            if (NextComponent != null)
                this.NextComponent.Focus();
            else
                this.Unfocus();
        }
    }
}
