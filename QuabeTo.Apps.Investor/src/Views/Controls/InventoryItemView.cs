namespace QuabeTo.Apps.Investor.Views.Controls;

/// <summary>
/// A listing's row in InventoryListingPage's list: the view that the page's row template (InventoryItemTemplate)
/// builds, shown for the listing that is this view's BindingContext.
/// </summary>
public class InventoryItemView : ContentView
{
    public InventoryItemView()
    {
        Content = ((ViewCell)new InventoryListingPage.InventoryItemTemplate().LoadDataTemplate()).View;
    }
}
