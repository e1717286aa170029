using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.ViewPageIndicator
{
    /// <summary>
    /// A class containing information about the reselected tab
    /// </summary>
    public class TabReselectedEventArgs : EventArgs
    {
        /// <summary>
        /// The position(index) of the reselected tab
        /// </summary>
        public int Position { get; set; }
    }
}
