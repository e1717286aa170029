/*
 * Label with theme text color, word wrapping, a tap-driven Clicked event and a TipoLabel preset
 * that adjusts alignment and font. Both constructors attach the same tap recognizer, and Clicked
 * fires only while the label is enabled.
 */
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel
{
    public class UseLabel : Label
    {
        public string HTMLText { get; set; }

        public event EventHandler Clicked;
        public object Tag;

        private TipoLabel tipoLabel;

        public TipoLabel TipoLabel
        {
            get
            {
                return this.tipoLabel;
            }
            // Each branch sets only its own properties and nothing is reset, so changing from
            // Title to FieldLabel keeps the bold font.
            set
            {
                this.tipoLabel = value;

                if (value == TipoLabel.FieldLabel)
                {
                    // FieldLabel text sits against the end edge, vertically centered, in the
                    // platform's small named font size.
                    this.XAlign = TextAlignment.End;
                    this.YAlign = TextAlignment.Center;
                    this.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                }
                else if (value == TipoLabel.Title)
                {
                    this.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    this.FontAttributes = FontAttributes.Bold;
                }
                else
                {
                    this.YAlign = TextAlignment.Center;
                }
            }
        }
        public UseLabel()
        {
            this.YAlign = TextAlignment.Center;
            this.TextColor = VariaveisTheme.CorLabelTexto;
            this.LineBreakMode = LineBreakMode.WordWrap;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += tapGesture_Tapped;
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }
        public UseLabel(TipoLabel _tpLabel)
        {
            // Unlike the parameterless constructor, vertical centering here comes only from the
            // preset, so a Title label keeps the label's initial vertical alignment.
            this.TipoLabel = _tpLabel;
            this.TextColor = VariaveisTheme.CorLabelTexto;
            this.LineBreakMode = LineBreakMode.WordWrap;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += tapGesture_Tapped;
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Public, so other code can call it to simulate a tap; it passes the label, not the
        /// recognizer, as sender.
        /// </summary>
        public void tapGesture_Tapped(object sender, EventArgs e)
        {

            if (this.Clicked != null && this.IsEnabled)
            {
                this.Clicked(this, EventArgs.Empty);
            }
        }
    }
}
