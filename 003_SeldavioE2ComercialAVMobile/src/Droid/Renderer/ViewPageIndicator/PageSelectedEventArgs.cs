using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.ViewPageIndicator
{
    /// <summary>
    /// A class containing information about the selected Page
    /// </summary>
    public class PageSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// The position of the selected Page
        /// </summary>
        public int Position { get; set; }
    }
}
