using System;

namespace DorlaRix
{
    /// <summary>The thumbnail size LargeThumbNailView shows.</summary>
    public enum ThumbNailSize
    {
        /// <summary>
        /// Declaration order fixes the values: Large is 0, Medium 1, Small 2.
        /// </summary>
        Large,
        Medium,
        Small
    }

    /// <summary>A thumbnail control is about to page through its PDF's images.</summary>
    public delegate void UpdateThumbNailEventHandler(object sender, EventArgs e);

    /// <summary>LargeThumbNailView passes on a thumbnail's UpdateThumbNailEvent.</summary>
    public delegate void UpdateThumbNailViewEventHandler(object sender, EventArgs e);

    public delegate void PopupCalendarLoadedEventHandler(object sender, EventArgs e);

    public delegate void PopupCalendarClosedEventHandler(object sender, EventArgs e);
}
