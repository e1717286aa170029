/*
 * Image that, unless built with tapAvailable false, turns taps into its own Clicked event; it also
 * carries a free Tag object and a ResizeEnable flag that starts false.
 */
using System;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage
{
    public class UseImage : Image
    {
        public bool ResizeEnable { get; set; }

        public event EventHandler Clicked;
        public object Tag { get; set; }
        /// <summary>
        /// With tapAvailable false, no recognizer is attached and Clicked never fires.
        /// </summary>
        public UseImage(bool tapAvailable = true)
        {
            ResizeEnable = false;

            if (tapAvailable)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += tapGesture_Tapped;
                this.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        /// <summary>
        /// Raises Clicked with the image itself as sender and empty arguments; with no subscribers,
        /// the tap is ignored.
        /// </summary>
        private void tapGesture_Tapped(object sender, EventArgs e)
        {
            if (this.Clicked != null)
            {
                this.Clicked(this, EventArgs.Empty);
            }
        }
    }
}
