using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.ViewPageIndicator
{
    /// <summary>
    /// A class containing information about the new scroll state
    /// </summary>
    public class PageScrollStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new state of the pager
        /// </summary>
        public int State { get; set; }
    }
}
