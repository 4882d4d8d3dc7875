/*
 * Extends the Syncfusion map marker so each pin also carries listing, country, industry and
 * annual-return display values.
 */
using Syncfusion.Maui.Maps;

namespace QuabeTo.Apps.Investor.Views;

public class CustomMarker : MapMarker
{
    public int ListingID { get; set; }
    public string MapMarkerImageFileName { get; set; }
    public string CountryName { get; set; }
    public string CountryFlagFileName { get; set; }
    public string IndustryTypeMapMarkerImageFileName { get; set; }
    public string AnnualReturnLabel { get; set; }

    public CustomMarker()
    {
        // Default pin image, kept until a caller assigns another file name.
        this.MapMarkerImageFileName = "ic_map_pin.png";
    }
}
