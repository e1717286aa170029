using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.ViewPageIndicator
{
    /// <summary>
    /// A class containing information about the event that is raised when a new Page is scrolled.
    /// </summary>
    public class PageScrolledEventArgs : EventArgs
    {
        /// <summary>
        /// The position of the currently active Page.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Value from {0, 1} indicating the next Page's visibility as a percentage.
        /// 
        /// If the user is dragging towards the Page on the right, the value ranges from 0 to 1 
        /// If the user is dragging towards the Page on the left, the value ranges from 1 to 0
        /// </summary>
        public float PositionOffset { get; set; }

        /// <summary>
        /// Value indicating the next Page's visiblity in pixels
        /// </summary>
        public int PositionOffsetPixels { get; set; }
    }
}
