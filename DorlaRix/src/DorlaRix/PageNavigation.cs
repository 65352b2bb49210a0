namespace DorlaRix
{
    /// <summary>Items a PageNavigator shows per page; the value is the count.</summary>
    public enum ItemsPerPage
    {
        Ten = 10,
        TwentyFive = 25,
        Fifty = 50,
        Hundred = 100
    }

    /// <summary>
    /// First and Last jump straight to page 1 and TotalPages; Previous and Next move by one.
    /// </summary>
    public enum PageNavigationDirection
    {
        First,
        Previous,
        Next,
        Last
    }

    public delegate void ItemsPerPageChangedEventHandler(object sender, ItemsPerPageChangedEventArgs e);

    public delegate void PageNavigationChangedEventHandler(object sender, PageNavigationChangedEventArgs e);
}
